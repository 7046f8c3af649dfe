using System;

/// <summary>
/// Type-safe string id for seasons. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class SeasonId : BaseIdType<string, SeasonId>
{
    // Serialization constructor
    public SeasonId() {}

    private SeasonId(string val) : base(val) {}
}
