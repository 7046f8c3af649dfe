/*
 * Serializable win, race and miles-raced totals with no game-year field in them.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    public class GameYearAgnosticStats
    {
        public int   wins;
        public int   races;
        public float miles_raced;
    }
}
