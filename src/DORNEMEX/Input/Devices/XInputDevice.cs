/*
 * Polls one XInput pad slot through the native library at most once per engine frame, keeping this
 * read's snapshot and the one before it. Every public query calls read first, so the first query
 * of a frame advances the snapshots and later queries in that frame reuse them. Hit and raw-press
 * checks compare the two snapshots, and GetGameControllerState fills one shared state object from
 * the same per-control queries.
 */
using DORNEMEX.Platform.PC;
using UnityEngine;

namespace DORNEMEX.Input.Devices
{
    /// <summary>
    /// An XInput pad, read through the native XInput library once a frame. A pad is connected
    /// while the library answers for its index. The pad's buttons map to the game's controls as
    /// their prompts show them (A accepts, B cancels, X and Y are the extra buttons, the shoulders
    /// are the bumpers, back is help); the left stick steers and moves sliders, the triggers are gas and brake and the
    /// right stick turns and zooms.
    /// </summary>
    public class XInputDevice : IMGIInputDevice, IVirtualPCController
    {
        /// <summary>
        /// The native call's return code when the slot answers; any other code counts as
        /// disconnected.
        /// </summary>
        private const int ERROR_SUCCESS = 0;
        /// <summary>
        /// Largest positive stick reading; dividing by it gives about -1 to 1, e.g. 16384 gives
        /// about 0.5.
        /// </summary>
        private const float STICK_MAX = 32767.0f;
        /// <summary>
        /// Largest trigger reading; dividing by it gives 0 to 1, e.g. 128 gives about 0.5.
        /// </summary>
        private const float TRIGGER_MAX = 255.0f;

        private readonly int m_index;
        /// <summary>
        /// Frame of the last native read; -1 never matches a frame count, so the first query always
        /// reads.
        /// </summary>
        private int m_read_frame = -1;
        private bool m_connected = false;
        private XInputImport.XInputGamepad m_pad;
        /// <summary>
        /// The snapshot from the previous read, which may be several frames old if the device went
        /// unqueried.
        /// </summary>
        private XInputImport.XInputGamepad m_prev_pad;
        private readonly GameControllerState m_state = new GameControllerState();

        public XInputDevice(int index)
        {
            m_index = index;
        }

        /// <summary>
        /// The pad's mapping is fixed.
        /// </summary>
        public void LoadMappings()
        {
        }

        /// <summary>
        /// The slot index counts from 0 but the name counts from 1, e.g. index 0 gives "XInput
        /// Controller 1".
        /// </summary>
        public string GetName() { return "XInput Controller " + (m_index + 1); }

        public bool IsConnected()
        {
            read();
            return m_connected;
        }

        public bool IsWheel() { return false; }

        public bool GetButton(GameDigitalControlType c)
        {
            read();
            return is_down(m_pad, c);
        }

        public bool GetButtonHit(GameDigitalControlType c)
        {
            read();
            // A hit is down in this snapshot and up in the previous one, so holding the button
            // reports it only once.
            return is_down(m_pad, c) && !is_down(m_prev_pad, c);
        }

        public float GetAnalog(GameAnalogControlType c)
        {
            read();
            switch (c)
            {
                case GameAnalogControlType.STEER:
                case GameAnalogControlType.UI_HORIZONTAL:
                    // No dead zone is applied here, so the raw stick position passes straight
                    // through.
                    return m_pad.sThumbLX / STICK_MAX;
                case GameAnalogControlType.GAS:
                    // The right trigger is gas and the left is brake.
                    return m_pad.bRightTrigger / TRIGGER_MAX;
                case GameAnalogControlType.BRAKE:
                    return m_pad.bLeftTrigger / TRIGGER_MAX;
                case GameAnalogControlType.UI_ROTATE_LEFT_RIGHT:
                    return m_pad.sThumbRX / STICK_MAX;
                case GameAnalogControlType.UI_ZOOM_IN_OUT:
                    return m_pad.sThumbRY / STICK_MAX;
                default:
                    // Controls with no pad axis read 0.
                    return 0.0f;
            }
        }

        public bool IsPressingButton(ControllerDigitalControlType c)
        {
            read();
            XInputImport.ButtonMask b = raw_mask(c);
            return m_pad.IsButtonPressed(b) && !m_prev_pad.IsButtonPressed(b);
        }

        public IGameControllerState GetGameControllerState()
        {
            // Clearing first zeroes any slots beyond the enum's MAX, which the loops below never
            // set.
            m_state.Clear();
            for (int i = 0; i < (int)GameDigitalControlType.MAX; ++i)
            {
                // Each call runs read, but only the first in a frame reaches the native library.
                m_state.SetButton((GameDigitalControlType)i, GetButton((GameDigitalControlType)i));
            }
            for (int i = 0; i < (int)GameAnalogControlType.MAX; ++i)
            {
                m_state.SetAnalog((GameAnalogControlType)i, GetAnalog((GameAnalogControlType)i));
            }
            // The same object comes back each call, so a caller holding it sees it overwritten on
            // the next call.
            return m_state;
        }

        private void read()
        {
            if (m_read_frame == Time.frameCount)
            {
                return;
            }
            m_read_frame = Time.frameCount;
            // Keep the old snapshot before overwriting, so the edge checks compare against it.
            m_prev_pad = m_pad;
            XInputImport.XInputState s = new XInputImport.XInputState();
            m_connected = XInputImport.GetState(m_index, ref s) == ERROR_SUCCESS;
            // On failure the pad is zeroed, so a disconnected pad reads every button up and every
            // axis 0.
            m_pad = m_connected ? s.Gamepad : new XInputImport.XInputGamepad();
        }

        private static bool is_down(XInputImport.XInputGamepad pad, GameDigitalControlType c)
        {
            switch (c)
            {
                // Accept and skip animation share A, so one press counts for both.
                case GameDigitalControlType.UI_ACCEPT:
                case GameDigitalControlType.UI_SKIP_ANIMATION:
                    return pad.IsButtonPressed(XInputImport.ButtonMask.A);
                case GameDigitalControlType.UI_CANCEL: return pad.IsButtonPressed(XInputImport.ButtonMask.B);
                case GameDigitalControlType.UI_ALT_1: return pad.IsButtonPressed(XInputImport.ButtonMask.X);
                case GameDigitalControlType.UI_ALT_2: return pad.IsButtonPressed(XInputImport.ButtonMask.Y);
                case GameDigitalControlType.UI_UP: return pad.IsButtonPressed(XInputImport.ButtonMask.DPAD_UP);
                case GameDigitalControlType.UI_DOWN: return pad.IsButtonPressed(XInputImport.ButtonMask.DPAD_DOWN);
                case GameDigitalControlType.UI_LEFT: return pad.IsButtonPressed(XInputImport.ButtonMask.DPAD_LEFT);
                case GameDigitalControlType.UI_RIGHT: return pad.IsButtonPressed(XInputImport.ButtonMask.DPAD_RIGHT);
                case GameDigitalControlType.UI_LEFT_BUMPER: return pad.IsButtonPressed(XInputImport.ButtonMask.LEFT_SHOULDER);
                case GameDigitalControlType.UI_RIGHT_BUMPER: return pad.IsButtonPressed(XInputImport.ButtonMask.RIGHT_SHOULDER);
                case GameDigitalControlType.UI_START: return pad.IsButtonPressed(XInputImport.ButtonMask.START);
                case GameDigitalControlType.HELP: return pad.IsButtonPressed(XInputImport.ButtonMask.BACK);
                default: return false;
            }
        }

        private static XInputImport.ButtonMask raw_mask(ControllerDigitalControlType c)
        {
            switch (c)
            {
                case ControllerDigitalControlType.SOUTH: return XInputImport.ButtonMask.A;
                case ControllerDigitalControlType.EAST: return XInputImport.ButtonMask.B;
                case ControllerDigitalControlType.WEST: return XInputImport.ButtonMask.X;
                case ControllerDigitalControlType.NORTH: return XInputImport.ButtonMask.Y;
                case ControllerDigitalControlType.DPAD_UP: return XInputImport.ButtonMask.DPAD_UP;
                case ControllerDigitalControlType.DPAD_DOWN: return XInputImport.ButtonMask.DPAD_DOWN;
                case ControllerDigitalControlType.DPAD_LEFT: return XInputImport.ButtonMask.DPAD_LEFT;
                case ControllerDigitalControlType.DPAD_RIGHT: return XInputImport.ButtonMask.DPAD_RIGHT;
                case ControllerDigitalControlType.START: return XInputImport.ButtonMask.START;
                // SELECT, and any other value, maps to BACK.
                default: return XInputImport.ButtonMask.BACK;
            }
        }
    }
}
