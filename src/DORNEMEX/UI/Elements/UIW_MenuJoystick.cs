using System;
using DORNEMEX.Input;
using UnityEngine;

namespace DORNEMEX.UI.Elements
{
    /// <summary>
    /// Turns player 1's horizontal stick into left and right steps for the menu below it: one step
    /// when the stick is pushed past the threshold, then repeated while it is held.
    /// </summary>
    public class UIW_MenuJoystick : MonoBehaviour
    {
        public const float THRESHOLD = 0.5f;

        [SerializeField] private float m_repeat_delay = 0.4f;
        [SerializeField] private float m_repeat_interval = 0.1f;

        public event Action e_onJoystickLeft;
        public event Action e_onJoystickRight;

        private int m_held_dir = 0;
        private float m_next_repeat = 0.0f;

        private void Update()
        {
            float x = InputSys.Global().GetPlayerControls(0).GetGameControllerState().GetAnalog(GameAnalogControlType.UI_HORIZONTAL);
            int dir = x <= -THRESHOLD ? -1 : (x >= THRESHOLD ? 1 : 0);

            if (dir != m_held_dir)
            {
                m_held_dir = dir;
                m_next_repeat = Time.unscaledTime + m_repeat_delay;
                step(dir);
            }
            else if (dir != 0 && Time.unscaledTime >= m_next_repeat)
            {
                m_next_repeat = Time.unscaledTime + m_repeat_interval;
                step(dir);
            }
        }

        private void step(int dir)
        {
            Action a = dir < 0 ? e_onJoystickLeft : (dir > 0 ? e_onJoystickRight : null);
            if (a != null)
            {
                a();
            }
        }
    }
}
