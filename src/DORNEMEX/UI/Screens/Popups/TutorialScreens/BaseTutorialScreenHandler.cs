/*
 * Runs a paged tutorial popup. The handler reads the page count from the screen at init, shows
 * page 0 when transitioning on, and advances one page per accept press. After the last page it
 * hides the current page by sending -1 and returns HA_ACCEPT_NO_ANIM. The screen name is the
 * BaseTutorialScreen type name, an underscore and the given screen_name.
 */
using DORNEMEX.UI.MachUI;
using System.Collections;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using System.Collections.Generic;
using System.Linq;

namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
    public class BaseTutorialReturn : HandlerReturn
    {
        public bool accept;
        public BaseTutorialReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class BaseTutorialScreenHandler : AMachScreenHandler<BaseTutorialReturn>
    {
        public const string CAR_PURCHASE = "CarPurchase";
        public const string CAR_PARTS = "CarParts";
        public const string INCENTIVES = "Incentives";
        public const string AWARD_MOMENTUM = "Momentum";
        public const string MESSAGES = "Messages";

        /// <summary>
        /// Index of the page on screen; it is never assigned before use, so it starts at 0 and the
        /// first page shown is index 0.
        /// </summary>
        int m_screen_count;
        /// <summary>
        /// Page count taken from the screen in mach_init, so it stays 0 until init has run.
        /// </summary>
        int MAX_SCREEN_COUNT;

        public BaseTutorialScreenHandler(string screen_name, HandlerAction action_to_enter) : base(typeof(BaseTutorialScreen).ToString() + "_" + screen_name, action_to_enter)
        {
        }

        protected override void mach_init()
        {
            base.mach_init();

            //  gets the display menu count from BaseTutorialScreen (m_displays.Length) in order to verify how many elements it has.
            // So it can know when the tutorial is finished.
            MAX_SCREEN_COUNT = this.m_screen.GetValue<int>("GetDisplayCount");
        }

        //================================================

        protected override IEnumerator mach_transition_on()
        {
            // Sets animation to slide up menu at the first page
            yield return base.mach_transition_on();

            yield return m_screen.DoAction("SetDisplay", m_screen_count);
        }

        //================================================

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (!should_exit)
            {
                if (m_input_state.ACCEPT_BTN)
                {
                    // Worked example with 3 pages: presses move the count from 0 to 1 and then 2,
                    // showing those pages; the third press makes it 3, which is not below 3, so
                    // the tutorial closes.
                    m_screen_count++;

                    if (m_screen_count < MAX_SCREEN_COUNT)
                    {
                        play_sound(HandlerAction.HA_ACCEPT);
                        // The unpresent sound plays before the page swap animation and the present
                        // sound after it, so the two sounds bracket the change.
                        DORNEMEXAudio.PlayUISound(UISound.PopupUnpresent);
                        yield return m_screen.DoAction("SetDisplay", m_screen_count);
                        DORNEMEXAudio.PlayUISound(UISound.PopupPresent);

                    }
                    else
                    {
                        // Passing -1 makes the screen animate the current page off without showing
                        // a new one, before the return value is set.
                        yield return m_screen.DoAction("SetDisplay", -1);
                        SetReturnValue(new BaseTutorialReturn(HandlerAction.HA_ACCEPT_NO_ANIM));
                        should_exit = true;
                    }
                }

                // Waits one frame between input checks, including after the exit case, so the loop
                // ends on the next pass.
                yield return null;
            }

            yield break;
        }

        //===========================================

        public override BaseTutorialReturn GetExitValue()
        {
            return new BaseTutorialReturn(HandlerAction.HA_EXIT);
        }
    }
}
