/*
 * Runs the sponsor selection screen for the current league. At init it asks the career progress
 * for the season's event count and the available sponsors, and sends both to the screen by
 * message. The update coroutine then reads input once per frame until an exit is chosen. When the
 * player continues on their own team, accepting first plays the card interaction and a
 * confirmation popup, and only a confirmed popup ends the screen with the selected SponsorId.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_SponsorSelection
{
    /// <summary>
    /// The accept flag and selectedSponsor are filled in only on the accept path, and stay at their
    /// defaults for back and exit.
    /// </summary>
    public class Career_SponsorSelectionReturn : HandlerReturn
    {
        public bool accept;
        public SponsorId selectedSponsor;

        public Career_SponsorSelectionReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Career_SponsorSelectionHandler : AMachScreenHandler<Career_SponsorSelectionReturn>{

        bool m_should_exit = false;
        /// <summary>
        /// When this is set, accepting needs a popup confirmation instead of ending the screen at
        /// once.
        /// </summary>
        bool m_is_continuing = false;

        #region Popup Constants

        const string POPUP_TITLE = "Continue Team Confirmation";
        const string ACCEPT_TEXT = "Accept";
        const string CANCEL_TEXT = "Cancel";
        const string MESSAGE_TEXT = "Do you wish race next season on your own team?";

        #endregion

        public Career_SponsorSelectionHandler(bool is_continuing) : base(typeof(Career_SponsorSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_is_continuing = is_continuing;
        }

        /// <summary>
        /// Both screen messages are sent before base.mach_init runs.
        /// </summary>
        protected override void mach_init()
        {
            LeagueType cur_series = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
            set_season_count(cur_series);
            init_sponsor_list(cur_series);

            base.mach_init();
        }

        protected override IEnumerator mach_update()
        {
            // Only one input branch acts per frame, in the order cancel, accept, left, right, and
            // each pass ends with a one-frame yield.
            while (!m_should_exit)
            {
                if(m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_SponsorSelectionReturn(HandlerAction.HA_BACK_ALT));
                    m_should_exit = true;
                }
                else if(m_input_state.ACCEPT_BTN)
                {
                    // Without the continuing flag, accept_value is true and the screen ends at
                    // once. With it, the popup's answer replaces the value.
                    bool accept_value = !m_is_continuing;
                    if(m_is_continuing)
                    {
                        //Continue to race next season full-time on player's team?
                        DORNEMEXAudio.PlayUISound(UISound.Action);
                        yield return m_screen.DoAction("OnInteract");
                        MachPopupHandler popupHandler = new MachPopupHandler(HandlerAction.HA_ACCEPT, POPUP_TITLE,
                            MESSAGE_TEXT, ACCEPT_TEXT, CANCEL_TEXT, true);
                        yield return MachUIWindowManager.DoScreen(popupHandler);
                        accept_value = popupHandler.GetReturnValue().Accepted();
                    }

                    // If the popup is declined, m_should_exit stays false and the loop carries on,
                    // so the player stays on this screen.
                    if(accept_value)
                    {
                        Career_SponsorSelectionReturn returnValue = new Career_SponsorSelectionReturn(HandlerAction.HA_ACCEPT);
                        returnValue.selectedSponsor = m_screen.GetValue<SponsorId>("GetSelectedPayload");
                        returnValue.accept = true;
                        SetReturnValue(returnValue);

                        m_should_exit = true;
                    }
                }
                else if(m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if(m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }

                yield return null;
            }
        }

        public override Career_SponsorSelectionReturn GetExitValue()
        {
            return new Career_SponsorSelectionReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Each available sponsor is paired with the league, in the order the career progress
        /// returns them.
        /// </summary>
        void init_sponsor_list(LeagueType series)
        {
            var career_progress = get_career_progress();
            var sponsor_list = career_progress.GetAvailableSponsors(series);

            var display = new List<SponsorDisplayInfo>();
            for(var i = 0; i < sponsor_list.Count; i++)
            {
                display.Add(new SponsorDisplayInfo(sponsor_list[i], series));
            }
            m_screen.DoImmediateAction("CreateDisplay", display);
        }

        void set_season_count(LeagueType series)
        {
            // The season length shown is the number of events in this league's current season
            // info.
            ISeasonInfo season_info = get_career_progress().GetSeasonProgressByLeague(series).GetSeasonInfo();
            m_screen.DoImmediateAction("SetSeasonLength", season_info.seasonEventList.Count);
        }

        ICareerProgress get_career_progress()
        {
            var career_progress = GSProxy.gameState.GetCareerProgress();
            return career_progress;
        }
    }
}
