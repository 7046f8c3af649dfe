// Stand-in for the Unity engine: the keyboard. A host presses keys through Player.PressKey; a key
// is down for the one frame it was pressed in.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304
    }

    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> s_pressed = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) { return s_pressed.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }

        public static bool GetKeyUp(KeyCode key) { return s_pressed.TryGetValue(key, out int f) && f == Time.frameCount - 1; }
    }
}
