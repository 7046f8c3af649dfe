/*
 * Asks one player to press a button and binds that controller to them. The popup shows "PLAYER n"
 * with a single accept prompt. Each frame, until the player's controls have a primary device, it
 * takes any device pressing the south button when no disconnected controller is pending and the
 * device is free or the platform is PC. Cancel stops the wait early. Afterwards it sets the
 * controller monitor's player count and returns accept or back. A cancel rolls the count back and
 * drops the devices of any player other than the first.
 */
using System.Collections;
using DORNEMEX.Input;
using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.MachPopup
{
    /// <summary>
    /// The accept flag is set to the opposite of a cancel, matching the HA_ACCEPT or HA_BACK
    /// action.
    /// </summary>
    public class MachPopup_ControllerAssignmentReturn : HandlerReturn
    {
        public bool accept;
        public MachPopup_ControllerAssignmentReturn(HandlerAction action_to_exit) : base(action_to_exit) { }
    }

    public class MachPopup_ControllerAssignmentHandler : AMachScreenHandler<MachPopup_ControllerAssignmentReturn>
    {
        /// <summary>
        /// The constructor replaces both the title and the message, so these initial strings are
        /// not what gets displayed.
        /// </summary>
        private string m_title = "Save Changes";
        private string m_message = "Would you like to save your changes?";

        private PopupButtonState m_accept_state;
        /// <summary>
        /// Only the accept button can become visible; the cancel and third options are always
        /// hidden on this popup.
        /// </summary>
        private PopupButtonState m_cancel_state = PopupButtonState.HIDE;
        private PopupButtonState m_option3_state = PopupButtonState.HIDE;

        private string m_accept_text = "Accept";
        private string m_cancel_text = "Cancel";
        private string m_option3_text = "Cancel";

        private int m_player_idx;

        public MachPopup_ControllerAssignmentHandler(HandlerAction action_to_enter, int player_idx) : base(typeof(MachPopup).ToString(), action_to_enter)
        {
            m_player_idx = player_idx;
            
            // The zero-based index is shown one-based, so player_idx 1 displays "PLAYER 2" and
            // "Player 2: Please press ..." with the accept button's tag.
            int ui_player_idx = player_idx + 1;
            m_title = "PLAYER " + ui_player_idx;
            m_message = string.Format("Player {0}: Please press {1} to continue.",
                                              ui_player_idx,
                                              MachStyleSupplier.GetButtonTag(GameDigitalControlType.UI_ACCEPT));
        }

        private bool is_device_available(IMGIInputDevice d)
        {
            // On PC a device qualifies even when another player already owns it. Elsewhere it must
            // be unowned.
            return !InputSys.Global().AnyPlayerOwnsDevice(d) || PlatformProxy.platformFeatures.GetPlatformType().isPC;
        }

        protected override void mach_init()
        {
            // The display is set once with the accept prompt shown and is not refreshed while
            // waiting.
            refresh_screen(true);
        }

        protected override IEnumerator mach_update()
        {
            bool cancel_requested = false;

            IPlayerControls pc = InputSys.Global().GetPlayerControls(m_player_idx);

            // If the player already has a primary device, the loop body never runs and the popup
            // returns accept at once.
            while (!pc.HasPrimaryDevice())
            {
                if (m_input_state.CANCEL_BTN)
                {
                    cancel_requested = true;
                    break;
                }
                else
                {
                    // If this device is too be assigned to the given player.
                    var controller_mon = PlatformProxy.platformUserFeatures.GetDisconnectedControllerMonitor();
                    // A device is only claimed while the monitor reports -1 instead of a player
                    // index.
                    if(controller_mon.GetDisconnectedControllerPlayerIdx() == -1)
                    {
                        IMGIInputDevice device = InputSys.Global().FindDevicePressingButton(ControllerDigitalControlType.SOUTH);

                        if (device != null)
                        {
                            if (is_device_available(device))
                            {
                                // Clearing the device's existing associations first keeps it from
                                // being bound to two players, which matters on PC where owned
                                // devices are accepted.
                                InputSys.Global().ClearDeviceAssociations(device);
                                pc.AssociateDevice(device);
                            }
                        }
                    }
                }

                yield return null;
            }

            // Clearing hits discards the press that claimed the device, so the next screen does
            // not read it as input.
            pc.ClearButtonHits();
            
            var controller_monitor = PlatformProxy.platformUserFeatures.GetDisconnectedControllerMonitor();
            // The count becomes the index plus one, for example 3 players after assigning
            // player_idx 2.
            controller_monitor.SetNumberPlayers(m_player_idx + 1);

            var ret_val = new MachPopup_ControllerAssignmentReturn(cancel_requested ? HandlerAction.HA_BACK : HandlerAction.HA_ACCEPT);
            ret_val.accept = !cancel_requested;

            if (cancel_requested)
            {
                // A cancel lowers the count to the index but never below 1: player_idx 0 gives 1,
                // and player_idx 2 gives 2.
                controller_monitor.SetNumberPlayers(Mathf.Max(1, m_player_idx));

                // Player 0 keeps its devices on cancel; any other player has all associations
                // cleared.
                if (m_player_idx != 0)
                {
                    InputSys.Global().GetPlayerControls(m_player_idx).ClearAssociatedDevices(true);
                }
            }

            SetReturnValue(ret_val);
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return base.mach_transition_off();
        }
         
        /// <summary>
        /// The exit result leaves accept at its default instead of setting it from input.
        /// </summary>
        public override MachPopup_ControllerAssignmentReturn GetExitValue()
        {
            var val = new MachPopup_ControllerAssignmentReturn(HandlerAction.HA_EXIT);
            return val;
        }

        // Private Methods
        private void refresh_screen(bool show_accept)
        {
            // show_accept maps to VALUE or HIDE, and both icon flags are passed as false.
            m_accept_state = show_accept ? PopupButtonState.VALUE : PopupButtonState.HIDE;
            PopupDisplayParams paramsMessage = new PopupDisplayParams(
                m_title,
                m_message,
                m_accept_state,
                m_accept_text,
                m_cancel_state,
                m_cancel_text,
                m_option3_state,
                m_option3_text, false, false);
            m_screen.DoImmediateAction("SetDisplay", paramsMessage);
        }
    }
}
