/*
 * Runs the series selection popup. On transition on it sends the preselected league to the screen,
 * and only then runs the base transition. After that it polls input once per frame: left and right
 * move the selection, and cancel or accept ends the loop with a
 * Championship_SeriesSelectionPopupReturn. On accept, the chosen league is read back from the
 * screen through "GetSelectedPayload".
 */
using System.Collections;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Championship_SeriesSelectionPopup
{
    /// <summary>
    /// The result of the popup. league_selection is only filled in when selection is
    /// SEASON_SELECTED.
    /// </summary>
    public class Championship_SeriesSelectionPopupReturn : HandlerReturn
    {
        public enum ReturnValue
        {
           BACK,
           SEASON_SELECTED
        }

        public ReturnValue selection;
        public LeagueType league_selection;

        public Championship_SeriesSelectionPopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
        { }

    }

    [MachHandlerInfo]
    public class Championship_SeriesSelectionPopupHandler : AMachScreenHandler<Championship_SeriesSelectionPopupReturn>
    {
		/// <summary>
		/// MAX stands for "no preselection", in which case the screen highlights its first card.
		/// </summary>
		private LeagueType m_selected_league_type = LeagueType.MAX;

		public Championship_SeriesSelectionPopupHandler(LeagueType selected_league_type) :
				base(typeof(Championship_SeriesSelectionPopup).ToString(), HandlerAction.HA_PRESENT)
		{
            m_selected_league_type = selected_league_type;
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
            // The cards must exist before the base transition runs, so the list is already filled
            // when the popup appears.
            yield return m_screen.DoAction<LeagueType>("SetSeasonCards", m_selected_league_type);
            yield return base.mach_transition_on();
        }

        protected override IEnumerator mach_update()
        {
            bool m_should_exit = false;

            while (!m_should_exit)
            {
                // The else-if chain handles at most one input per frame, in priority order: left,
                // right, cancel, accept.
                if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    Championship_SeriesSelectionPopupReturn result = new Championship_SeriesSelectionPopupReturn(HandlerAction.HA_BACK);
                    result.selection = Championship_SeriesSelectionPopupReturn.ReturnValue.BACK;
                    SetReturnValue(result);
                    m_should_exit = true;
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    Championship_SeriesSelectionPopupReturn result = new Championship_SeriesSelectionPopupReturn(HandlerAction.HA_ACCEPT);
                    result.selection = Championship_SeriesSelectionPopupReturn.ReturnValue.SEASON_SELECTED;
                    result.league_selection = m_screen.GetValue<LeagueType>("GetSelectedPayload");
                    SetReturnValue(result);
                    m_should_exit = true;
                }
                // Yields once per pass, including the pass that sets the exit flag, so the loop
                // ends on the next frame.
                yield return null;
            }
        }

        public override Championship_SeriesSelectionPopupReturn GetExitValue()
        {
            // On an exit, selection keeps its default value, which is the first enum member, BACK.
            return new Championship_SeriesSelectionPopupReturn(HandlerAction.HA_EXIT);
        }
    }
}
