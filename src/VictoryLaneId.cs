using System;

/// <summary>
/// Type-safe string id for victory lane setups. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class VictoryLaneId : BaseIdType<string, VictoryLaneId>
{
    // Serialization constructor
    public VictoryLaneId() {}

    private VictoryLaneId(string val) : base(val) {}
}
