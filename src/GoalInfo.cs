using System;
using UnityEngine;

/// <summary>
/// Editor-authored incentive goal: what is measured and the position to reach.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Goal Info.asset", menuName = "DORNEMEX/Career/Incentives/Goal Info")]
public class GoalInfo : ScriptableObject, IGoalInfo
{
    [SerializeField]
    private GoalId      _id;

    [SerializeField]
    private GoalType    _type;

    [SerializeField]
    private string      _goal_name;

    /// <summary>
    /// Position to reach or beat; positions count from 1.
    /// </summary>
    [SerializeField]
    private int         _position;

    public GoalId id { get { return _id; } }
    public GoalType type { get { return _type; } }
    public string goalName { get { return _goal_name; } }
    public int position { get { return _position; } }
}
