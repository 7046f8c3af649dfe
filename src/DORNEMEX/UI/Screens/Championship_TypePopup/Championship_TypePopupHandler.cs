/*
 * Holds the data types for the season type popup and the handler that runs it. On transition on,
 * the handler packs the league and starting season into a Championship_TypeInit and sends it to
 * the screen, which builds its list before the base transition plays. It then polls input once per
 * frame: up and down move the selection, cancel returns BACK, and accept returns SEASON_SELECTED
 * along with the SeasonId read through "GetSelectedPayload".
 */
using System.Collections;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Championship_TypePopup
{
    /// <summary>
    /// The popup's result. season_selection is only filled in when selection is SEASON_SELECTED.
    /// </summary>
    public class Championship_TypePopupReturn : HandlerReturn
    {
        public enum ReturnValue
        {
           BACK,
           SEASON_SELECTED
        }

        public ReturnValue selection;
        public SeasonId season_selection;

        public Championship_TypePopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
        { }

    }

    /// <summary>
    /// Bundles league and season into one object, because DoAction carries a single typed argument.
    /// </summary>
    public class Championship_TypeInit
    {
        public LeagueType league_selection;
        public SeasonId season_selection;

        public Championship_TypeInit(LeagueType league, SeasonId season)
        {
            league_selection = league;
            season_selection = season;
        }
    }

    [MachHandlerInfo]
    public class Championship_TypePopupHandler : AMachScreenHandler<Championship_TypePopupReturn>
    {
		/// <summary>
		/// If this season is not in m_league_type, the screen starts on the league's first season
		/// instead.
		/// </summary>
		private SeasonId m_starting_season;
        private LeagueType m_league_type;

		public Championship_TypePopupHandler(LeagueType league, SeasonId starting_season) :
				base(typeof(Championship_TypePopup).ToString(), HandlerAction.HA_PRESENT)
		{
            m_league_type = league;
            m_starting_season = starting_season;
		}

        protected override bool m_uses_screen_history_system
        {
            get
            {
                // Returning false keeps this popup out of the screen history system.
                return false;
            }
        }

        protected override IEnumerator mach_transition_on()
        {
            // The list, logo and track rows are built before the popup transitions in.
            yield return m_screen.DoAction<Championship_TypeInit>("SetSeasonCards", new Championship_TypeInit(m_league_type, m_starting_season));
            yield return base.mach_transition_on();
        }

        protected override IEnumerator mach_update()
        {
            bool m_should_exit = false;

            while (!m_should_exit)
            {
                // At most one input is handled per frame, in priority order: up, down, cancel,
                // accept.
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    Championship_TypePopupReturn result = new Championship_TypePopupReturn(HandlerAction.HA_BACK);
                    result.selection = Championship_TypePopupReturn.ReturnValue.BACK;
                    SetReturnValue(result);
                    m_should_exit = true;
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    Championship_TypePopupReturn result = new Championship_TypePopupReturn(HandlerAction.HA_ACCEPT);
                    result.selection = Championship_TypePopupReturn.ReturnValue.SEASON_SELECTED;
                    result.season_selection = m_screen.GetValue<SeasonId>("GetSelectedPayload");
                    SetReturnValue(result);
                    m_should_exit = true;
                }
                // Yields every pass, so an exit takes effect on the following frame.
                yield return null;
            }
        }

		public override Championship_TypePopupReturn GetExitValue()
		{
		    // An exit leaves selection at its default value, BACK.
		    return new Championship_TypePopupReturn(HandlerAction.HA_EXIT);
		}
    }
}
