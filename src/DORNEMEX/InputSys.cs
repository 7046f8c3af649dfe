using DORNEMEX.Input;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The game's input system. Debug keys answer only in development builds.
    /// </summary>
    public class InputSys
    {
        private static InputSys s_global;

        public static InputSys Global()
        {
            if (s_global == null)
            {
                s_global = new InputSys();
            }

            return s_global;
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
    }
}
