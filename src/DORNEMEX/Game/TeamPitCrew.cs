/*
 * Serializable holder for a pit crew's speed and accuracy, each kept as a skill value and a level.
 * The constructor assigns all four; the empty one leaves them at zero.
 */
using System;
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    [Serializable]
    public class TeamPitCrew
    {
        public int speedSkill;
        public int speedLevel;
        public int accuracySkill;
        public int accuracyLevel;

        public TeamPitCrew() {}

        public TeamPitCrew( 
                int _speed, 
                int speed_level, 
                int _accuracy, 
                int accuracy_level )
        {
            speedSkill = _speed;
            speedLevel = speed_level;
            accuracySkill = _accuracy;
            accuracyLevel = accuracy_level;
        }
    }
}
