using System;

/// <summary>
/// Type-safe string id for incentives. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class IncentiveId : BaseIdType<string, IncentiveId>
{
    // Serialization constructor
    public IncentiveId() {}

    private IncentiveId(string val) : base(val) {}
}
