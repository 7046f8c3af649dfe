/*
 * Serializable per-track statistics: race, win and top-ten counts, rating, badges, fastest lap,
 * and five PerDifficultyData slots, each filled by the constructor.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    public class TrackRecord
    {
        public int  races;
        public int  mp_races;
        public int  wins;
        public int  mp_wins;
        public int  top_tens;
        public int  rating;
        public int  win_badge_count;
        public float fastest_lap;
        public PerDifficultyData[] per_difficulty;

        public TrackRecord()
        {
            // Five slots, each filled right away, so per-difficulty entries are never null after
            // construction.
            per_difficulty = new PerDifficultyData[5];

            for(int i=0; i<per_difficulty.Length; i++)
            {
                per_difficulty[i] = new PerDifficultyData();
            }
        }

        public TrackRecord Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same per_difficulty array and
            // its entries.
            return (TrackRecord)this.MemberwiseClone();
        }

        public int HighestWinLevelRecorded()
        {
            // Scans from the highest index down. Example: wins at indices 1 and 3 give 3; no wins
            // anywhere gives -1.
            for(int i=per_difficulty.Length-1; i>=0; --i)
            {
                if(per_difficulty[i].wins > 0)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
