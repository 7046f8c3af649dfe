using System;

/// <summary>
/// Type-safe string id for showcase events. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class ShowcaseId : BaseIdType<string, ShowcaseId>
{
    // Serialization constructor
    public ShowcaseId() {}

    private ShowcaseId(string val) : base(val) {}
}
