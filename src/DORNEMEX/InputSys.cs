using System.Collections.Generic;
using DORNEMEX.Input;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The game's input system: each player's controls over the engine's keyboard and the devices
    /// the players are given. The one keyboard serves every player's menu buttons and counts as
    /// player 0's device. Debug keys answer only in development builds.
    /// </summary>
    public class InputSys
    {
        public const int MAX_PLAYERS = 4;

        /// <summary>
        /// One player's controls: the menu buttons read from the keyboard (mapped in
        /// MachUIInputState) and the devices associated with the player.
        /// </summary>
        public class ControlsPerPlayer : IPlayerControls
        {
            private readonly InputSys m_input_sys;
            private readonly int m_player_idx;
            private readonly List<IMGIInputDevice> m_devices = new List<IMGIInputDevice>();
            private readonly GameControllerState m_controller_state = new GameControllerState();
            private int m_controller_state_frame = -1;

            public ControlsPerPlayer(InputSys input_sys, int player_idx)
            {
                m_input_sys = input_sys;
                m_player_idx = player_idx;
            }

            /// <summary>
            /// True on the frame one of the control's keys goes down, unless this frame's hits
            /// were cleared.
            /// </summary>
            public bool ButtonHit(GameDigitalControlType control)
            {
                return KeyHit(MachUIInputState.KeysFor(control));
            }

            public bool KeyHit(KeyCode[] keys)
            {
                if (m_input_sys.hits_cleared())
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
            /// The keyboard is shared, so a press taken by one player is gone for all of them
            /// for the rest of the frame.
            /// </summary>
            public void ClearButtonHits()
            {
                m_input_sys.clear_hits();
            }

            /// <summary>
            /// This frame's hits of the mapped controls.
            /// </summary>
            public IGameControllerState GetGameControllerState()
            {
                if (m_controller_state_frame != Time.frameCount)
                {
                    m_controller_state_frame = Time.frameCount;
                    foreach (GameDigitalControlType control in MachUIInputState.MappedControls())
                    {
                        m_controller_state.SetButton(control, ButtonHit(control));
                    }
                }
                return m_controller_state;
            }

            public void AssociateDevice(IMGIInputDevice device)
            {
                if (!m_devices.Contains(device))
                {
                    m_devices.Add(device);
                }
            }

            public void ClearAssociatedDevices(bool clear_button_hits)
            {
                m_devices.Clear();
                if (clear_button_hits)
                {
                    ClearButtonHits();
                }
            }

            public bool OwnsDevice(IMGIInputDevice device)
            {
                return m_devices.Contains(device);
            }

            /// <summary>
            /// Player 0 always has the keyboard; the others need an associated device.
            /// </summary>
            public bool HasPrimaryDevice()
            {
                return m_player_idx == 0 || m_devices.Count > 0;
            }

            /// <summary>
            /// The first associated device, or null when the player has only the keyboard.
            /// </summary>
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
        private readonly List<IMGIInputDevice> m_devices = new List<IMGIInputDevice>();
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
                m_players[i] = new ControlsPerPlayer(this, i);
            }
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

        /// <summary>
        /// A device the platform's controller manager found; it can then be given to a player.
        /// </summary>
        public void AddDevice(IMGIInputDevice device)
        {
            if (!m_devices.Contains(device))
            {
                m_devices.Add(device);
            }
        }

        public void RemoveDevice(IMGIInputDevice device)
        {
            m_devices.Remove(device);
            ClearDeviceAssociations(device);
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
                if (player.OwnsDevice(device))
                {
                    player.ClearAssociatedDevices(false);
                }
            }
        }

        /// <summary>
        /// The first known device whose button went down this frame, or null.
        /// </summary>
        public IMGIInputDevice FindDevicePressingButton(ControllerDigitalControlType button)
        {
            return m_devices.Find(d => d.ButtonHit(button));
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
