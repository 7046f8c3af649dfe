using DORNEMEX.Input;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// The menu buttons that went down this frame for the player the menus listen to. The window
    /// manager fills it once a frame for the screen on top; a tab root hands its own on to the
    /// tab that is shown.
    /// </summary>
    public class MachUIInputState
    {
        public bool UP;
        public bool DOWN;
        public bool LEFT;
        public bool RIGHT;
        public bool ACCEPT_BTN;
        public bool CANCEL_BTN;
        public bool ALT1_BTN;
        public bool ALT2_BTN;
        public bool LEFT_BUMPER;
        public bool RIGHT_BUMPER;
        public bool START;

        /// <summary>
        /// The tab bumpers have no game control of their own; on the keyboard they are Q and E.
        /// </summary>
        private static readonly KeyCode[] LEFT_BUMPER_KEYS = { KeyCode.Q };
        private static readonly KeyCode[] RIGHT_BUMPER_KEYS = { KeyCode.E };

        /// <summary>
        /// Takes this frame's hits from the player's controls; nothing while the UI is disabled.
        /// </summary>
        public void Read(InputSys.ControlsPerPlayer controls)
        {
            if (!InputSys.Global().IsUIEnabled())
            {
                Clear();
                return;
            }
            UP = controls.ButtonHit(GameDigitalControlType.UI_UP);
            DOWN = controls.ButtonHit(GameDigitalControlType.UI_DOWN);
            LEFT = controls.ButtonHit(GameDigitalControlType.UI_LEFT);
            RIGHT = controls.ButtonHit(GameDigitalControlType.UI_RIGHT);
            ACCEPT_BTN = controls.ButtonHit(GameDigitalControlType.UI_ACCEPT);
            CANCEL_BTN = controls.ButtonHit(GameDigitalControlType.UI_CANCEL);
            ALT1_BTN = controls.ButtonHit(GameDigitalControlType.UI_ALT_1);
            ALT2_BTN = controls.ButtonHit(GameDigitalControlType.UI_ALT_2);
            START = controls.ButtonHit(GameDigitalControlType.UI_START);
            LEFT_BUMPER = controls.KeyHit(LEFT_BUMPER_KEYS);
            RIGHT_BUMPER = controls.KeyHit(RIGHT_BUMPER_KEYS);
        }

        public void CopyFrom(MachUIInputState other)
        {
            UP = other.UP;
            DOWN = other.DOWN;
            LEFT = other.LEFT;
            RIGHT = other.RIGHT;
            ACCEPT_BTN = other.ACCEPT_BTN;
            CANCEL_BTN = other.CANCEL_BTN;
            ALT1_BTN = other.ALT1_BTN;
            ALT2_BTN = other.ALT2_BTN;
            START = other.START;
            LEFT_BUMPER = other.LEFT_BUMPER;
            RIGHT_BUMPER = other.RIGHT_BUMPER;
        }

        public void Clear()
        {
            UP = DOWN = LEFT = RIGHT = false;
            ACCEPT_BTN = CANCEL_BTN = ALT1_BTN = ALT2_BTN = START = false;
            LEFT_BUMPER = RIGHT_BUMPER = false;
        }
    }
}
