/*
 * Serializable per-difficulty results: wins, best finish place and practice and qualifying goal
 * flags. It starts with zero wins, a best finish of -1 and both goals false.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    public class PerDifficultyData
    {
        public int  wins;
        public int  best_finish_place;
        public bool practice_goal_beaten;
        public bool qualify_goal_beaten;

        public PerDifficultyData()
        {
            wins = 0;
            best_finish_place = -1;
            practice_goal_beaten = false;
            qualify_goal_beaten  = false;
        }
    }
}
