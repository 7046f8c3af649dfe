using System;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.UI.Screens.Options_AgeVerification
{
    /// <summary>
    /// The age verification tab: the player picks a birth date (it starts on today, which never
    /// passes) and accepts it. The age is verified only when AgeGate finds the player 21 or over;
    /// the answer is kept in the player's settings and saved at once, and a popup with a single
    /// answer tells the player.
    /// </summary>
    public class Options_AgeVerificationHandler : AMachScreenHandler<HandlerReturn>
    {
        private const string TAB_NAME = "Age Verification";

        private bool m_popup_is_up;

        public Options_AgeVerificationHandler() : base(typeof(Options_AgeVerification).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override string get_tab_name()
        {
            return TAB_NAME;
        }

        protected override bool subscreen_popup_is_up()
        {
            return m_popup_is_up;
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT || m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction(m_input_state.LEFT ? "SelectLeft" : "SelectRight");
                    // A new month or year can change how many days there are.
                    yield return m_screen.DoAction("SetDayList");
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return verify_age();
                }
                yield return null;
            }
        }

        public override HandlerReturn GetExitValue()
        {
            return new HandlerReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// The birth date picked; a day past the end of the month counts as its last day.
        /// </summary>
        private DateTime get_birthday()
        {
            int year = m_screen.GetValue<int>("GetYear");
            int month = m_screen.GetValue<int>("GetMonth");
            int day = Math.Min(m_screen.GetValue<int>("GetDay"), DateTime.DaysInMonth(year, month));
            return new DateTime(year, month, day);
        }

        private IEnumerator verify_age()
        {
            bool verified = AgeGate.IsValidAge(get_birthday());
            GSProxy.playerState.GetSettingsData().playerAgeIsVerified = verified;
            yield return MemCardSystem.Save();

            MachPopupHandler popup;
            if (verified)
            {
                popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, "Age Verified", "Thank you for verifying your age.", "Okay", string.Empty, true);
            }
            else
            {
                popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Age Not Verified",
                    string.Format("You must be {0} or older.", AgeGate.GetValidAge()), "Okay", string.Empty, true);
            }

            m_popup_is_up = true;
            yield return MachUIWindowManager.DoScreen(popup);
            m_popup_is_up = false;
        }
    }
}
