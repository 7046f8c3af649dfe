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

        /// <summary>
        /// Whether the race met the goal. A finish goal needs the finish (0-based) at or ahead of
        /// the goal's place (counting from 1); a qualifying goal needs the race's qualifying goal
        /// beaten (the race takes it from the incentive); a stage goal needs stage points worth at
        /// least a stage finish in that place (10 for a stage win down to 1 for 10th).
        /// </summary>
        private static bool goal_met(IGoalInfo goal, PlayerRaceResult player_result, int actual_finish)
        {
            switch (goal.type)
            {
                case GoalType.GT_FINISH_POSITION:
                    return actual_finish >= 0 && actual_finish < goal.position;
                case GoalType.GT_QUALIFY_POSITION:
                    return player_result.JustBeatQualifyGoal;
                case GoalType.GT_STAGE_POSITION:
                    {
                        IStageResultHandler stage_results = DORNEMEX.GameState.GSProxy.gameState.GetStageResultHandler();
                        ParticipantId player_id = DORNEMEX.GameState.GSProxy.gameState.GetSeasonProgress().GetPlayerParticipantId();
                        int points_needed = STAGE_POINTS_FOR_WIN + 1 - goal.position;
                        return stage_results != null && points_needed > 0 && stage_results.FindTotalAccruedStagePoints(player_id) >= points_needed;
                    }
                default:
                    return false;
            }
        }

        private const int STAGE_POINTS_FOR_WIN = 10;

        /// <summary>
        /// Counts a race run under the incentive: each goal records whether the race met it. The
        /// incentive ends as a success once every goal has been met in its number of races, and as
        /// a failure once a goal can no longer be met in the races left, or when its races are run.
        /// </summary>
        public void UpdateIncentive(PlayerRaceResult player_result, int actual_finish)
        {
            if (complete)
            {
                return;
            }

            ++racesCompleted;
            int races_left = races - racesCompleted;
            bool all_met = true;
            bool any_lost = false;
            for (int i = 0; i < goals.Count; ++i)
            {
                IncentiveGoal goal = goals[i];
                bool met = goal_met(goal.goal, player_result, actual_finish);

                bool[] history = new bool[goal.performanceHistory.Length + 1];
                Array.Copy(goal.performanceHistory, history, goal.performanceHistory.Length);
                history[history.Length - 1] = met;
                goal.performanceHistory = history;
                if (met)
                {
                    ++goal.successes;
                }

                all_met &= goal.successes >= goal.races;
                any_lost |= goal.successes + races_left < goal.races;
            }

            success = all_met;
            complete = all_met || any_lost || races_left <= 0;
        }
    }
}
