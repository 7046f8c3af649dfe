using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor-authored incentive: goals to meet within a number of races.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Incentive.asset", menuName = "DORNEMEX/Career/Incentives/Incentive")]
public class IncentiveInfo : ScriptableObject, IIncentiveInfo
{
    [SerializeField]
    private IncentiveId         _id;

    [SerializeField]
    private int                 _races;

    [SerializeField]
    private List<IncentiveGoal> _goals;

    public IncentiveId id { get { return _id; } }
    public int races { get { return _races; } }

    /// <summary>
    /// Returns the serialized list itself; copy the goals before keeping progress in them.
    /// </summary>
    public List<IncentiveGoal> goals { get { return _goals; } }
}
