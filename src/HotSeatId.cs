using System;

/// <summary>
/// Type-safe string id for hot seat offers. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class HotSeatId : BaseIdType<string, HotSeatId>
{
    // Serialization constructor
    public HotSeatId() {}

    private HotSeatId(string val) : base(val) {}
}
