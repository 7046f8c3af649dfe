using System;

/// <summary>
/// Type-safe string id for incentive goals. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class GoalId : BaseIdType<string, GoalId>
{
    // Serialization constructor
    public GoalId() {}

    private GoalId(string val) : base(val) {}
}
