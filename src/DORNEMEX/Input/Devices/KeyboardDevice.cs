using System;
using System.Collections.Generic;
using DORNEMEX.Platform.PC;
using UnityEngine;

namespace DORNEMEX.Input.Devices
{
    /// <summary>
    /// The keyboard as a controller. Its keys map to the game's controls (a key may drive several)
    /// and to a pad's buttons. LoadMappings reads the mapping from the text resource MAPPING_PATH,
    /// one "CONTROL=Key" a line (GameDigitalControlType and KeyCode names); without it the
    /// default mapping is used: Return accepts (and skips animations), Escape cancels, the arrows
    /// move, X and Y are the two extra buttons, Q and E the bumpers (tabs), Space is start and H
    /// help.
    /// </summary>
    public class KeyboardDevice : IMGIInputDevice, IVirtualPCController
    {
        public const string MAPPING_PATH = "Input/KeyboardMappings";

        private static readonly KeyValuePair<GameDigitalControlType, KeyCode>[] DEFAULT_MAPPINGS =
        {
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_ACCEPT, KeyCode.Return),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_SKIP_ANIMATION, KeyCode.Return),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_CANCEL, KeyCode.Escape),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_UP, KeyCode.UpArrow),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_DOWN, KeyCode.DownArrow),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_LEFT, KeyCode.LeftArrow),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_RIGHT, KeyCode.RightArrow),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_ALT_1, KeyCode.X),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_ALT_2, KeyCode.Y),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_LEFT_BUMPER, KeyCode.Q),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_RIGHT_BUMPER, KeyCode.E),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.UI_START, KeyCode.Space),
            new KeyValuePair<GameDigitalControlType, KeyCode>(GameDigitalControlType.HELP, KeyCode.H),
        };

        /// <summary>
        /// The pad button each key stands for.
        /// </summary>
        private static readonly KeyCode[] RAW_KEYS = new KeyCode[(int)ControllerDigitalControlType.MAX]
        {
            KeyCode.Return,     // SOUTH
            KeyCode.Escape,     // EAST
            KeyCode.X,          // WEST
            KeyCode.Y,          // NORTH
            KeyCode.UpArrow,    // DPAD_UP
            KeyCode.DownArrow,  // DPAD_DOWN
            KeyCode.LeftArrow,  // DPAD_LEFT
            KeyCode.RightArrow, // DPAD_RIGHT
            KeyCode.Space,      // START
            KeyCode.Tab,        // SELECT
        };

        private readonly List<KeyValuePair<GameDigitalControlType, KeyCode>> m_mappings = new List<KeyValuePair<GameDigitalControlType, KeyCode>>();
        private readonly GameControllerState m_state = new GameControllerState();

        public KeyboardDevice()
        {
            LoadMappings();
        }

        public void LoadMappings()
        {
            m_mappings.Clear();
            TextAsset t = Resources.Load<TextAsset>(MAPPING_PATH);
            if (t != null)
            {
                foreach (string line in t.text.Split('\n'))
                {
                    string[] kv = line.Trim().Split('=');
                    GameDigitalControlType c;
                    KeyCode k;
                    if (kv.Length == 2 && Enum.TryParse(kv[0].Trim(), out c) && Enum.TryParse(kv[1].Trim(), out k))
                    {
                        m_mappings.Add(new KeyValuePair<GameDigitalControlType, KeyCode>(c, k));
                    }
                }
            }
            if (m_mappings.Count == 0)
            {
                m_mappings.AddRange(DEFAULT_MAPPINGS);
            }
        }

        public string GetName() { return "Keyboard"; }

        public bool IsConnected() { return true; }

        public bool IsWheel() { return false; }

        public bool GetButton(GameDigitalControlType c)
        {
            foreach (KeyValuePair<GameDigitalControlType, KeyCode> m in m_mappings)
            {
                if (m.Key == c && UnityEngine.Input.GetKey(m.Value))
                {
                    return true;
                }
            }
            return false;
        }

        public bool GetButtonHit(GameDigitalControlType c)
        {
            foreach (KeyValuePair<GameDigitalControlType, KeyCode> m in m_mappings)
            {
                if (m.Key == c && UnityEngine.Input.GetKeyDown(m.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The keyboard has no analog controls.
        /// </summary>
        public float GetAnalog(GameAnalogControlType c)
        {
            return 0.0f;
        }

        public bool IsPressingButton(ControllerDigitalControlType c)
        {
            return UnityEngine.Input.GetKeyDown(RAW_KEYS[(int)c]);
        }

        public IGameControllerState GetGameControllerState()
        {
            m_state.Clear();
            for (int i = 0; i < (int)GameDigitalControlType.MAX; ++i)
            {
                m_state.SetButton((GameDigitalControlType)i, GetButton((GameDigitalControlType)i));
            }
            return m_state;
        }
    }
}
