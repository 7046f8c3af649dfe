// Stands in for the native physics engine's spotter: it watches the player's car in the plain race
// and queues the calls a spotter makes, which the game takes one at a time
// (PhysDLL.SpotterGrabNextPhrase). The plain race has no side-by-side racing, so only the flag,
// lap count, best lap and finish calls are made. The numbers are the game's SpotterPhraseID values.
using System.Collections.Generic;
using PhysType;

namespace PhysicsSDK
{
    internal static class Spotter
    {
        public const int NONE = 0;
        public const int GREEN_FLAG = 15;
        public const int YELLOW_FLAG = 16;
        public const int BEST_LAP = 31;
        public const int LAST_LAP = 32;
        public const int TWO_TO_GO = 33;
        public const int FIVE_TO_GO = 34;
        public const int TEN_TO_GO = 35;
        public const int HALF_WAY = 37;
        public const int WON = 38;
        public const int TOP_FIVE = 39;
        public const int TOP_TEN = 40;
        public const int TOP_TWENTY = 41;
        public const int BAD_FINISH = 42;
        public const int DONE_QUALIFY = 43;
        public const int QUALIFY_LAP = 44;

        /// <summary>
        /// A race shorter than this has no half-way call.
        /// </summary>
        public const int HALF_WAY_MIN_LAPS = 10;

        static readonly Queue<int> s_queue = new Queue<int>();

        public static void Clear()
        {
            s_queue.Clear();
        }

        public static void Say(int phrase)
        {
            s_queue.Enqueue(phrase);
        }

        /// <summary>
        /// The oldest call not yet taken; NONE when there is none.
        /// </summary>
        public static int Next()
        {
            return s_queue.Count > 0 ? s_queue.Dequeue() : NONE;
        }

        /// <summary>
        /// A session starts: the green flag of a race, the player's qualifying lap.
        /// </summary>
        public static void OnContestStart(RaceMode rm, bool player_on_track)
        {
            if (rm == RaceMode.RM_RACE)
            {
                Say(GREEN_FLAG);
            }
            else if (rm == RaceMode.RM_QUALIFY && player_on_track)
            {
                Say(QUALIFY_LAP);
            }
        }

        /// <summary>
        /// The player's car has crossed the line, laps laps done of a contest of contest_laps;
        /// best_before is its fastest lap before this one (0 for none).
        /// </summary>
        public static void OnPlayerLap(RaceMode rm, int laps, int contest_laps, float lap_time, float best_before)
        {
            if (rm == RaceMode.RM_QUALIFY)
            {
                Say(DONE_QUALIFY);
                return;
            }
            if (rm == RaceMode.RM_PRACTICE)
            {
                if (best_before > 0f && lap_time < best_before)
                {
                    Say(BEST_LAP);
                }
                return;
            }
            if (rm != RaceMode.RM_RACE)
            {
                return;
            }
            switch (contest_laps - laps)
            {
                case 10: Say(TEN_TO_GO); break;
                case 5: Say(FIVE_TO_GO); break;
                case 2: Say(TWO_TO_GO); break;
                case 1: Say(LAST_LAP); break;
            }
            if (contest_laps >= HALF_WAY_MIN_LAPS && laps == contest_laps / 2)
            {
                Say(HALF_WAY);
            }
        }

        /// <summary>
        /// The player's car took the checkered flag in place (0 the winner).
        /// </summary>
        public static void OnPlayerFinish(int place)
        {
            Say(place == 0 ? WON : place < 5 ? TOP_FIVE : place < 10 ? TOP_TEN : place < 20 ? TOP_TWENTY : BAD_FINISH);
        }
    }
}
