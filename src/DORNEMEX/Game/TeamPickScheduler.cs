using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// Decides when the player is offered another team pick (a contract slot for next season)
    /// and when a special invite is made. Picks come after the events of each league's team pick
    /// schedule; how many the player may hold grows with reputation.
    /// </summary>
    public class TeamPickScheduler
    {
        /// <summary>
        /// Every player may hold one pick; reputation of at least REPUTATION_FOR_SECOND_PICK
        /// allows a second and REPUTATION_FOR_THIRD_PICK a third.
        /// </summary>
        private const int BASE_TEAM_PICKS = 1;
        private const int REPUTATION_FOR_SECOND_PICK = 1;
        private const int REPUTATION_FOR_THIRD_PICK = 3;

        /// <summary>
        /// A special invite is made once the player holds this many picks.
        /// </summary>
        private const int PICKS_FOR_SPECIAL_INVITE = 2;

        private LeagueBundle<IEventList> m_team_pick_schedules;

        public TeamPickScheduler(LeagueBundle<IEventList> team_pick_schedules)
        {
            m_team_pick_schedules = team_pick_schedules;
        }

        private int calc_max_team_picks(int reputation)
        {
            int max_picks = BASE_TEAM_PICKS;
            if (reputation >= REPUTATION_FOR_SECOND_PICK)
            {
                ++max_picks;
            }
            if (reputation >= REPUTATION_FOR_THIRD_PICK)
            {
                ++max_picks;
            }

            return max_picks;
        }

        private bool is_team_pick_event(LeagueType league, IEventInfo event_info)
        {
            IEventList schedule = m_team_pick_schedules.GetByLeague(league);
            return schedule != null && event_info != null && schedule.ContainsId(event_info.id);
        }

        /// <summary>
        /// A pick is added after a scheduled event the player finished in their own ride (not a
        /// hot seat), while the player holds fewer picks than reputation allows.
        /// </summary>
        public bool ShouldAddTeamPickSlot(LeagueType league, IEventInfo event_info, int num_cur_contracts, int reputation, bool player_finished, bool is_driving_hot_seat_car)
        {
            if (!player_finished || is_driving_hot_seat_car)
            {
                return false;
            }

            return is_team_pick_event(league, event_info) && num_cur_contracts < calc_max_team_picks(reputation);
        }

        /// <summary>
        /// The schedule is left out: true while the player holds fewer picks than reputation
        /// allows.
        /// </summary>
        public bool ShouldAddTeamPickSlotIgnoringSchedule(int num_cur_contracts, int reputation)
        {
            return num_cur_contracts < calc_max_team_picks(reputation);
        }

        /// <summary>
        /// One special invite at a time, once the player holds enough picks.
        /// </summary>
        public bool ShouldTriggerSpecialInvite(int num_cur_contracts, bool has_invite)
        {
            return !has_invite && num_cur_contracts >= PICKS_FOR_SPECIAL_INVITE;
        }
    }
}
