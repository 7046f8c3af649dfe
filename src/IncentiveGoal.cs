using System;

/// <summary>
/// One goal of an incentive: meet the goal in a number of races. In the data only goal and races
/// are set; successes and performanceHistory (one entry per race run, true where the goal was met)
/// are the progress of an incentive being played.
/// </summary>
[Serializable]
public class IncentiveGoal
{
    public GoalInfo goal;
    public int races;
    public int successes;
    public bool[] performanceHistory;
}
