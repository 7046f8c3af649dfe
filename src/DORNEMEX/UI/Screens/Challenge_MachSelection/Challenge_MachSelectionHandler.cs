using System.Collections;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.UI.Screens.Challenge_MachSelection
{
    /// <summary>
    /// The challenge list of the current pack. It opens on the scenario manager's current
    /// scenario (the first of a pack just chosen, the one just raced, or one picked outside).
    /// After a race that completed its scenario for the first time, the check mark and the pack's
    /// progress animate in, and a standard pack tells of the paint scheme the challenge unlocks.
    /// Accept races the selected challenge (RACE), cancel goes back to the packs (NONE).
    /// </summary>
    [MachHandlerInfo]
    public class Challenge_MachSelectionHandler : AMachScreenHandler<Challenge_MachSelectionReturn>
    {
        private const string PRE_RACE_FADE = "PreRace_Fade";

        private RaceResultsHandler m_race_return;
        private int m_outside_selected_scenario;
        private bool m_show_new_completion;

        /// <param name="race_return">The results of the race just run when it completed its
        /// scenario, else null.</param>
        /// <param name="outside_selected_scenario">The scenario picked outside challenges (its race
        /// has run), or -1.</param>
        public Challenge_MachSelectionHandler(RaceResultsHandler race_return, int outside_selected_scenario) :
            base(typeof(Challenge_MachSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_race_return = race_return;
            m_outside_selected_scenario = outside_selected_scenario;
        }

        protected override void mach_init()
        {
            IScenarioManager sm = GSProxy.gameState.GetScenarioManager();
            int scenario_idx = m_outside_selected_scenario >= 0 ? m_outside_selected_scenario : sm.GetCurrentScenarioIdx();
            select_scenario(scenario_idx);

            // Only a first completion is told; the card is put back as it was before it.
            m_show_new_completion = m_race_return != null && m_race_return.HasCompletedScenario();
            if (m_show_new_completion)
            {
                m_screen.DoImmediateAction("ClearCheckMark");
            }

            update_play_button();
        }

        /// <summary>
        /// The list starts on its first challenge; it is stepped down to the scenario, as far as
        /// the pack goes.
        /// </summary>
        private void select_scenario(int scenario_idx)
        {
            int count = GSProxy.gameState.GetScenarioManager().GetCurrentPack().GetNumberOfScenarios();
            for (int i = 0; i < count && m_screen.GetValue<int>("GetSelectedPayload") < scenario_idx; ++i)
            {
                m_screen.DoImmediateAction("SelectDown");
            }
        }

        private void update_play_button()
        {
            IScenarioManager sm = GSProxy.gameState.GetScenarioManager();
            int scenario_idx = m_screen.GetValue<int>("GetSelectedPayload");
            bool is_completed = sm.IsScenarioCompleted(sm.GetCurrentPack().id, scenario_idx);
            m_screen.DoImmediateAction(is_completed ? "ShowReplayButton" : "ShowPlayButton");
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

            if (m_show_new_completion)
            {
                yield return m_screen.DoAction("ShowCheckMark");
                yield return show_unlock();
            }

            yield return m_screen.DoAction<bool>("ShowPopOutBar", true);
        }

        /// <summary>
        /// A standard pack's challenge unlocks the paint scheme at its index in the unlock list;
        /// challenges past the list's end unlock nothing to tell of.
        /// </summary>
        private IEnumerator show_unlock()
        {
            int unlock_idx = m_screen.GetValue<int>("ShowPopupAboutUnlock");
            if (unlock_idx < 0 || !m_screen.GetValue<bool>("ShouldDoUnlocks"))
            {
                yield break;
            }

            ChallengeUnlockList unlocks = BaseSingleton<GameDataManager>.Instance.challengeUnlocks;
            if (unlock_idx >= unlocks.GetTotalLocks())
            {
                yield break;
            }

            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_PRESENT, "Paint Scheme Unlocked",
                unlocks.GetUnlockPaintJobName(unlock_idx) + " is now available for your car.", "Continue", string.Empty);
            yield return MachUIWindowManager.DoScreen(popup);

            yield return m_screen.DoAction("PutLockBack");
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (!should_exit)
            {
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                    update_play_button();
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                    update_play_button();
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");

                    GSProxy.gameState.GetScenarioManager().SetCurrentScenario(m_screen.GetValue<int>("GetSelectedPayload"));

                    Challenge_MachSelectionReturn result = new Challenge_MachSelectionReturn(HandlerAction.HA_ACCEPT);
                    result.next_state = Challenge_MachSelectionReturn.STATE.RACE;
                    SetReturnValue(result);
                    // The list goes at once; the race loads behind the fader.
                    m_trans_off_waits_for_next_screen = false;
                    should_exit = true;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    Challenge_MachSelectionReturn result = new Challenge_MachSelectionReturn(HandlerAction.HA_BACK);
                    result.next_state = Challenge_MachSelectionReturn.STATE.NONE;
                    SetReturnValue(result);
                    should_exit = true;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Going to a race, the screen fades to the pre-race fader and stays until it covers the
        /// screen; the race entry takes the fader off.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            bool to_race = GetReturnValue() != null && GetReturnValue().next_state == Challenge_MachSelectionReturn.STATE.RACE;
            MUI_ScreenFader fader = UI_Attach.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
            if (to_race)
            {
                fader.PushFader(PRE_RACE_FADE);
            }

            yield return base.mach_transition_off();

            if (to_race)
            {
                while (!fader.IsFadedIn())
                {
                    yield return null;
                }
            }
        }

        public override Challenge_MachSelectionReturn GetExitValue()
        {
            return new Challenge_MachSelectionReturn(HandlerAction.HA_EXIT);
        }
    }
}
