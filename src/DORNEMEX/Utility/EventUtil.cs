using DORNEMEX.GameState;
using DORNEMEX.Types;

namespace DORNEMEX.Utility
{
    /// <summary>
    /// Event helpers: whether an event is unlocked, and the prize money and fans a finish earns.
    /// Finish positions are 0-based; a negative one means the player did not finish.
    /// </summary>
    public static class EventUtil
    {
        private const string UNLOCK_CATEGORY = "Event";

        /// <summary>
        /// Fans a win brings in each league; lower places bring fewer, down to none past the
        /// FAN_FIELD_SIZE-th place.
        /// </summary>
        private const int CUP_WIN_FANS = 5000;
        private const int XFINITY_WIN_FANS = 2000;
        private const int TRUCK_WIN_FANS = 1000;
        private const int OTHER_WIN_FANS = 500;
        private const int FAN_FIELD_SIZE = 40;

        /// <summary>
        /// An event with no unlock key is always open; one with a key needs that unlock. An event
        /// the league data does not hold is locked.
        /// </summary>
        public static bool IsEventUnlocked(EventId event_id)
        {
            IEventInfo event_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetEventInfoFromAnyLeagueByEventId(event_id);
            if (event_info == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(event_info.unlockKey))
            {
                return true;
            }

            return DLCUnlockManager.Instance.IsUnlocked(UNLOCK_CATEGORY, event_info.unlockKey);
        }

        /// <summary>
        /// The event's purse shared out by the payout schedule. A car that did not finish is paid
        /// as the last of the field.
        /// </summary>
        public static int GetPayoutBasedOnFinishPosition(IEventInfo event_info, int finish, int field_size)
        {
            int finish_idx = (finish < 0 || finish >= field_size) ? field_size - 1 : finish;
            PayoutSchedule payout_schedule = GSProxy.gameState.GetGameDataProvider().payoutSchedule;
            return payout_schedule.GetPayout(event_info.winningsValue, finish_idx);
        }

        /// <summary>
        /// The winner gets the league's full fan count, each place behind one fortieth less; a
        /// car that did not finish gains none. For example a truck 10th place gives
        /// 1000 * 30 / 40 = 750.
        /// </summary>
        public static int CalculateFansEarned(LeagueType league, int finish)
        {
            if (finish < 0 || finish >= FAN_FIELD_SIZE)
            {
                return 0;
            }

            return get_win_fans(league) * (FAN_FIELD_SIZE - finish) / FAN_FIELD_SIZE;
        }

        private static int get_win_fans(LeagueType league)
        {
            switch (league)
            {
                case LeagueType.CUP:
                    return CUP_WIN_FANS;
                case LeagueType.XFINITY:
                    return XFINITY_WIN_FANS;
                case LeagueType.TRUCK:
                    return TRUCK_WIN_FANS;
                default:
                    return OTHER_WIN_FANS;
            }
        }
    }
}
