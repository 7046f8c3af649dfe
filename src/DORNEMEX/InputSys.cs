using System.Collections.Generic;
using DORNEMEX.Input;
using DORNEMEX.Input.Devices;
using DORNEMEX.Platform.PC;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The game's input system: each local player's controls, read through the devices the
    /// player is given. Player 0 starts with the keyboard. Debug keys answer only in development
    /// builds.
    /// </summary>
    public class InputSys
    {
        public const int MAX_PLAYERS = 4;

        /// <summary>
        /// One player's controls: the associated devices (the primary one first) read together.
        /// </summary>
        public class ControlsPerPlayer : IPlayerControls
        {
            private readonly InputSys m_input_sys;
            private readonly List<IMGIInputDevice> m_devices = new List<IMGIInputDevice>();
            private readonly GameControllerState m_no_device_state = new GameControllerState();

            public ControlsPerPlayer(InputSys input_sys)
            {
                m_input_sys = input_sys;
            }

            /// <summary>
            /// True on the frame the control went down on one of the player's devices, unless
            /// this frame's hits were cleared.
            /// </summary>
            public bool ButtonHit(GameDigitalControlType control)
            {
                return !m_input_sys.hits_cleared() && m_devices.Exists(d => d.IsConnected() && d.GetButtonHit(control));
            }

            /// <summary>
            /// True on the frame one of the keys went down, for a player who has the keyboard.
            /// </summary>
            public bool KeyHit(KeyCode[] keys)
            {
                if (m_input_sys.hits_cleared() || !m_devices.Exists(d => d is KeyboardDevice))
                {
                    return false;
                }
                foreach (KeyCode key in keys)
                {
                    if (UnityEngine.Input.GetKeyDown(key))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// A press taken by one screen is gone for every player for the rest of the frame
            /// (the keyboard may serve more than one).
            /// </summary>
            public void ClearButtonHits()
            {
                m_input_sys.clear_hits();
            }

            /// <summary>
            /// The primary device's controls of this frame; all off without a device.
            /// </summary>
            public IGameControllerState GetGameControllerState()
            {
                return m_devices.Count > 0 ? m_devices[0].GetGameControllerState() : m_no_device_state;
            }

            public void AssociateDevice(IMGIInputDevice device)
            {
                if (!m_devices.Contains(device))
                {
                    m_devices.Add(device);
                }
            }

            public void ClearAssociatedDevices(bool include_primary)
            {
                if (include_primary || m_devices.Count == 0)
                {
                    m_devices.Clear();
                }
                else
                {
                    m_devices.RemoveRange(1, m_devices.Count - 1);
                }
            }

            public void RemoveDevice(IMGIInputDevice device)
            {
                m_devices.Remove(device);
            }

            public bool OwnsDevice(IMGIInputDevice device)
            {
                return m_devices.Contains(device);
            }

            public bool HasPrimaryDevice()
            {
                return m_devices.Count > 0;
            }

            public IMGIInputDevice GetPrimaryDevice()
            {
                return m_devices.Count > 0 ? m_devices[0] : null;
            }

            public bool HasWheel()
            {
                return m_devices.Exists(d => d.IsWheel());
            }
        }

        private static InputSys s_global;

        private readonly ControlsPerPlayer[] m_players = new ControlsPerPlayer[MAX_PLAYERS];
        private readonly List<IMGIInputDevice> m_own_devices = new List<IMGIInputDevice>();
        private bool m_ui_enabled = true;
        private int m_hits_cleared_frame = -1;

        public static InputSys Global()
        {
            if (s_global == null)
            {
                s_global = new InputSys();
            }

            return s_global;
        }

        private InputSys()
        {
            for (int i = 0; i < MAX_PLAYERS; ++i)
            {
                m_players[i] = new ControlsPerPlayer(this);
            }
            List<IMGIInputDevice> devices = get_devices();
            m_players[0].AssociateDevice(devices[0]);
        }

        public ControlsPerPlayer GetPlayerControls(int player_idx)
        {
            return m_players[player_idx];
        }

        /// <summary>
        /// While the UI is disabled (a screen fade), menus read no input.
        /// </summary>
        public void SetUIEnabled(bool enabled)
        {
            m_ui_enabled = enabled;
        }

        public bool IsUIEnabled()
        {
            return m_ui_enabled;
        }

        public bool AnyPlayerOwnsDevice(IMGIInputDevice device)
        {
            foreach (ControlsPerPlayer player in m_players)
            {
                if (player.OwnsDevice(device))
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearDeviceAssociations(IMGIInputDevice device)
        {
            foreach (ControlsPerPlayer player in m_players)
            {
                player.RemoveDevice(device);
            }
        }

        /// <summary>
        /// The first connected device whose own button went down this frame, or null.
        /// </summary>
        public IMGIInputDevice FindDevicePressingButton(ControllerDigitalControlType button)
        {
            return get_devices().Find(d => d.IsConnected() && d.IsPressingButton(button));
        }

        private static KeyCode to_unity_key(DORNEMEXKeyCode key)
        {
            switch (key)
            {
                case DORNEMEXKeyCode.A: return KeyCode.A;
                case DORNEMEXKeyCode.L: return KeyCode.L;
                case DORNEMEXKeyCode.N: return KeyCode.N;
                case DORNEMEXKeyCode.S: return KeyCode.S;
                case DORNEMEXKeyCode.LEFT_SHIFT: return KeyCode.LeftShift;
                case DORNEMEXKeyCode.RIGHT_SHIFT: return KeyCode.RightShift;
            }

            return KeyCode.None;
        }

        /// <summary>
        /// True on the frame a debug key goes down.
        /// </summary>
        public bool Debug_GetKeyDown(DORNEMEXKeyCode key)
        {
            return UnityEngine.Debug.isDebugBuild && UnityEngine.Input.GetKeyDown(to_unity_key(key));
        }

        public bool Debug_GetKeyHit(DORNEMEXKeyCode key)
        {
            return Debug_GetKeyDown(key);
        }

        /// <summary>
        /// The PC controller manager's devices (the keyboard first) once the platform has them;
        /// before that, or on a platform without one, a keyboard of the input system's own.
        /// </summary>
        private List<IMGIInputDevice> get_devices()
        {
            if (PlatformProxy.isInstantiated)
            {
                IPCPlatformFeatures pc = PlatformProxy.platformFeatures as IPCPlatformFeatures;
                if (pc != null && pc.GetPCControllerManager().GetDevices().Count > 0)
                {
                    return pc.GetPCControllerManager().GetDevices();
                }
            }
            if (m_own_devices.Count == 0)
            {
                m_own_devices.Add(new KeyboardDevice());
            }
            return m_own_devices;
        }

        private bool hits_cleared()
        {
            return m_hits_cleared_frame == Time.frameCount;
        }

        private void clear_hits()
        {
            m_hits_cleared_frame = Time.frameCount;
        }
    }
}
