/*
 * Runs the wheel setup popup as a per-frame coroutine loop. Left and right input ask the screen to
 * step the steering range down or up, and cancel exits with a back result. Accept copies the
 * screen's current steering range into player 0's settings, waits for the memory card save, and
 * then exits with an accepted result.
 */
using System.Collections;

using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using static DORNEMEX.GameState.Settings;
using DORNEMEX.UI;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.UI.Screens.Popups.Intro_WheelSetup
{
    public class Intro_WheelSetupHandler : AMachScreenHandler<Intro_WheelSetupReturn>
    {
        public Intro_WheelSetupHandler(HandlerAction action_to_enter) : base(typeof(Intro_WheelSetup).ToString(), action_to_enter)
        {
        }

        protected override void mach_init()
        {
            base.mach_init();
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                if (m_input_state.ACCEPT_BTN)
                {
                    // Only the settings at player index 0 are written, whichever player pressed
                    // accept.
                    PerPlayerSettings settings = GSProxy.playerState.GetPerPlayerSettingsData(0);
                    settings.steeringRange = m_screen.GetValue<int>("GetSteeringRange");
                    // The save coroutine is awaited before the return value is set, so the popup
                    // does not close until saving has finished.
                    yield return MemCardSystem.Save();
                    var ret_val = new Intro_WheelSetupReturn(HandlerAction.HA_ACCEPT);
                    ret_val.accept = true;
                    SetReturnValue(ret_val);
                    should_exit = true;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    var ret_val = new Intro_WheelSetupReturn(HandlerAction.HA_BACK);
                    SetReturnValue(ret_val);
                    should_exit = true;
                }
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("Decrement");
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("Increment");
                }
                // Every pass yields once, so input is polled once per frame, including the final
                // pass after accept or cancel.
                yield return null;
            }
            yield break;
        }

        public override Intro_WheelSetupReturn GetExitValue()
        {
            // The exit result never sets accept, so callers can tell it apart from a real accept
            // by the action and the flag.
            var val = new Intro_WheelSetupReturn(HandlerAction.HA_EXIT);
            return val;
        }
    }
}
