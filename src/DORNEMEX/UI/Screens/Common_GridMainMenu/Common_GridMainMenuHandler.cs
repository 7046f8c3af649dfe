/*
 * Drives the main menu as a coroutine that polls input once per frame until the user accepts an
 * entry. mach_init hides the news story and, if the streaming install is still running, hides the
 * entries that need it; m_waiting_for_install carries that state into mach_update, which restores
 * the entries when the install completes. The selected entry is read back from the screen as a
 * string payload and parsed into the return enum. The quit and reset prompts run as nested popup
 * screens through MachUIWindowManager.DoScreen, and the menu loop waits for each one to close.
 */
using System;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_GridMainMenu
{
    /// <summary>
    /// The main menu. The arrows move over the grid, accept picks the selected entry (the return's
    /// selection), cancel asks whether to quit the game and ALT1 on a career in progress asks
    /// whether to reset it. While a streaming install runs, the entries that need the whole game
    /// stay disabled; they come back once it is done.
    /// </summary>
    public class Common_GridMainMenuHandler : AMachScreenHandler<Common_GridMainMenuReturn>
    {
        /// <summary>
        /// A story the news boxes show.
        /// </summary>
        public struct news_item
        {
            public string news_title;
            public string news_credit;
            public Sprite news_pic;
        }

        /// <summary>
        /// Set in mach_init and cleared the first frame the install reports complete, so
        /// "StreamingInstallFinished" is sent at most once.
        /// </summary>
        private bool m_waiting_for_install;

        public Common_GridMainMenuHandler(HandlerAction action_to_enter)
            : base(typeof(Common_GridMainMenu).ToString(), action_to_enter)
        {
        }

        private static bool install_is_complete()
        {
            return PlatformProxy.platformFeatures.GetStreamingInstall().IsInstallComplete();
        }

        /// <summary>
        /// Career progress is read under the CAREER mode, as the screen reads it.
        /// </summary>
        private static bool career_in_progress()
        {
            // The mode is set back to MAIN_MENU, not to whatever mode was current before the call,
            // so this is only correct while the menu runs in MAIN_MENU.
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            bool in_progress = GSProxy.gameState.GetCareerProgress().IsCareerInProgress();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
            return in_progress;
        }

        private Common_GridMainMenuReturn.ReturnValue get_selection()
        {
            string payload = m_screen.GetValue<string>("GetSelectedPayload");
            // The payload must match a ReturnValue member name exactly; for example "CAREER"
            // parses to CAREER, while any other text makes Enum.Parse throw.
            return (Common_GridMainMenuReturn.ReturnValue)Enum.Parse(typeof(Common_GridMainMenuReturn.ReturnValue), payload);
        }

        protected override void mach_init()
        {
            // The menu has no news source, so no story is shown.
            m_screen.DoImmediateAction("ShowNewsIcon", false);

            m_waiting_for_install = !install_is_complete();
            if (m_waiting_for_install)
            {
                m_screen.DoImmediateAction("HideForStreamingInstall");
            }
        }

        private IEnumerator ask_to_reset_career()
        {
            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_PRESENT, "Reset Career",
                "All of your career progress will be lost. Are you sure you want to start a new career?",
                "Reset Career", "Cancel");
            // The menu coroutine waits here until the popup closes.
            yield return MachUIWindowManager.DoScreen(popup);

            if (popup.GetReturnValue().Accepted())
            {
                // The career button is cleared only after the reset has finished.
                yield return GSProxy.ResetCareerData();
                m_screen.DoImmediateAction("ClearCareerButton");
            }
        }

        private IEnumerator ask_to_quit()
        {
            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_PRESENT, "Quit Game",
                "Are you sure you want to quit?", "Quit", "Cancel");
            yield return MachUIWindowManager.DoScreen(popup);

            if (popup.GetReturnValue().Accepted())
            {
                Application.Quit();
            }
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                if (m_waiting_for_install && install_is_complete())
                {
                    m_waiting_for_install = false;
                    m_screen.DoImmediateAction("StreamingInstallFinished");
                }

                if (m_input_state.ACCEPT_BTN)
                {
                    // Input is cleared before yielding so the same press is not handled again on
                    // the next frame.
                    ClearInput();
                    Common_GridMainMenuReturn ret = new Common_GridMainMenuReturn(HandlerAction.HA_ACCEPT);
                    // The selection is read before "OnInteract" runs, and the return value is set
                    // only after that action finishes, so the handler exits after it.
                    ret.selection = get_selection();
                    yield return m_screen.DoAction("OnInteract");
                    SetReturnValue(ret);
                    should_exit = true;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    // Declining the prompt leaves the loop running, so the menu stays open.
                    yield return ask_to_quit();
                }
                else if (m_input_state.ALT1_BTN)
                {
                    ClearInput();
                    // The && stops the check early, so the game mode is switched only when the
                    // CAREER entry is selected; ALT1 on any other entry does nothing.
                    if (get_selection() == Common_GridMainMenuReturn.ReturnValue.CAREER && career_in_progress())
                    {
                        yield return ask_to_reset_career();
                    }
                }
                else if (m_input_state.UP)
                {
                    // Directions are not cleared the way buttons are; the selection moves one step
                    // for each frame in which the input state reports a direction.
                    m_screen.DoImmediateAction("SelectUp");
                    yield return null;
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                    yield return null;
                }
                else if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                    yield return null;
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                    yield return null;
                }
                else
                {
                    yield return null;
                }
            }
        }

        public override Common_GridMainMenuReturn GetExitValue()
        {
            Common_GridMainMenuReturn ret = new Common_GridMainMenuReturn(HandlerAction.HA_EXIT);
            // A forced exit reports NONE because nothing was chosen.
            ret.selection = Common_GridMainMenuReturn.ReturnValue.NONE;
            return ret;
        }
    }
}
