using System;
using System.Collections.Generic;

namespace DORNEMEX.Game
{
    /// <summary>
    /// An incentive contract as the player plays it: goals to meet over a number of races, and
    /// the payout for meeting them. The goals are the player's own copies, so their progress
    /// never touches the incentive data.
    /// </summary>
    [Serializable]
    public class Incentive
    {
        public IncentiveId id;
        public int races;
        public int racesCompleted;
        public List<IncentiveGoal> goals;
        public int payout;
        /// <summary>
        /// Set when every goal has been met in its number of races.
        /// </summary>
        public bool success;
        /// <summary>
        /// Set when the incentive is over, met or not.
        /// </summary>
        public bool complete;

        /// <summary>
        /// A goal never asks for more races than the incentive has, so a short incentive (the
        /// intro's single race) stays winnable.
        /// </summary>
        public Incentive(IIncentiveInfo info, int race_count, int _payout)
        {
            id = info.id;
            races = race_count;
            racesCompleted = 0;
            payout = _payout;
            success = false;
            complete = false;

            goals = new List<IncentiveGoal>(info.goals.Count);
            for (int i = 0; i < info.goals.Count; ++i)
            {
                IncentiveGoal goal = info.goals[i];
                goals.Add(new IncentiveGoal()
                {
                    goal = goal.goal,
                    races = Math.Min(goal.races, race_count),
                    successes = 0,
                    performanceHistory = new bool[0]
                });
            }
        }
    }
}
