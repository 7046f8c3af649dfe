using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Input;
using DORNEMEX.UI.Attach;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Opens screens. DoScreen runs a handler's screen and ends when the screen has closed; a
    /// screen opened while another is open is a popup over it (the screen below waits in its own
    /// DoScreen). Only the top screen reads input, from the focus player's controls. A screen's
    /// view is the prefab content holds under Screens/ by the screen's short name; without one,
    /// a blank view is made from the screen's own serialized references.
    /// </summary>
    public static class MachUIWindowManager
    {
        public const string SCREENS_FOLDER = "Screens/";

        /// <summary>
        /// Runs a coroutine by hand one frame at a time, nested coroutines inside it; anything
        /// else it yields (a wait, another coroutine) is waited for before it goes on.
        /// </summary>
        internal sealed class CoroutineStepper
        {
            private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
            private bool m_waiting;

            public CoroutineStepper(IEnumerator routine)
            {
                if (routine != null)
                {
                    m_stack.Push(routine);
                }
            }

            /// <summary>
            /// Runs up to the routine's next frame wait; false once it has ended.
            /// </summary>
            public bool Step()
            {
                if (m_waiting)
                {
                    return true;
                }
                while (m_stack.Count > 0)
                {
                    IEnumerator top = m_stack.Peek();
                    if (!top.MoveNext())
                    {
                        m_stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        m_stack.Push(nested);
                        continue;
                    }
                    if (yielded != null)
                    {
                        m_waiting = true;
                        DORNEMEXCoroutine.StartCoroutine(wait_for(yielded));
                    }
                    return true;
                }
                return false;
            }

            private IEnumerator wait_for(object yielded)
            {
                yield return yielded;
                m_waiting = false;
            }
        }

        private static readonly List<IScreenHandler> s_stack = new List<IScreenHandler>();
        private static readonly List<IScreenHandler> s_live = new List<IScreenHandler>();
        private static readonly List<AMachScreen> s_open_screens = new List<AMachScreen>();
        private static IScreenHandler s_kept;
        private static int s_focus_player;

        /// <summary>
        /// Runs the handler's screen; transition (may be null) runs beside the screen's transition
        /// on.
        /// </summary>
        public static IEnumerator DoScreen(IScreenHandler handler, IEnumerator transition = null)
        {
            return handler.RunScreen(transition);
        }

        /// <summary>
        /// The player whose controls the menus read.
        /// </summary>
        public static void SetFocusPlayer(int player_idx)
        {
            s_focus_player = player_idx;
        }

        public static int GetFocusPlayer()
        {
            return s_focus_player;
        }

        public static InputSys.ControlsPerPlayer GetFocusControls()
        {
            return InputSys.Global().GetPlayerControls(s_focus_player);
        }

        /// <summary>
        /// True once when the focus player presses the skip button this frame; the press is taken.
        /// </summary>
        public static bool ConsumeSkipPress()
        {
            InputSys.ControlsPerPlayer controls = GetFocusControls();
            if (InputSys.Global().IsUIEnabled() && controls.ButtonHit(GameDigitalControlType.UI_SKIP_ANIMATION))
            {
                controls.ClearButtonHits();
                return true;
            }
            return false;
        }

        public static bool HasOpenScreens()
        {
            return s_stack.Count > 0;
        }

        public static bool IsTopScreen(IScreenHandler handler)
        {
            return s_stack.Count > 0 && s_stack[s_stack.Count - 1] == handler;
        }

        /// <summary>
        /// The views now open, bottom first (a kept view, the screens and their popups, the tabs).
        /// </summary>
        public static List<AMachScreen> GetOpenScreens()
        {
            s_open_screens.RemoveAll(s => s == null);
            return new List<AMachScreen>(s_open_screens);
        }

        /// <summary>
        /// Makes a screen's view under the popup or screen attach point.
        /// </summary>
        internal static AMachScreen LoadScreen(string screen_id, bool is_popup)
        {
            Transform parent = null;
            if (UI_Attach.isInstantiated)
            {
                parent = (is_popup ? UI_Attach.Instance.GetPopupAttachPoint() : UI_Attach.Instance.GetScreenAttachPoint()).transform;
            }
            return LoadScreen(screen_id, parent);
        }

        internal static AMachScreen LoadScreen(string screen_id, Transform parent)
        {
            Type type = typeof(AMachScreen).Assembly.GetType(screen_id);
            string view_name = type != null ? type.Name : screen_id.Substring(screen_id.LastIndexOf('.') + 1);
            AMachScreen screen;
            GameObject prefab = Resources.Load<GameObject>(SCREENS_FOLDER + view_name);
            if (prefab != null)
            {
                GameObject view = UnityEngine.Object.Instantiate(prefab, parent);
                view.name = view_name;
                screen = view.GetComponent<AMachScreen>();
            }
            else if (type != null)
            {
                screen = (AMachScreen)Player.BlankView(type, parent);
            }
            else
            {
                UnityEngine.Debug.LogError("MachUIWindowManager: no screen " + screen_id);
                return null;
            }
            s_open_screens.Add(screen);
            return screen;
        }

        internal static void CloseScreen(AMachScreen screen)
        {
            s_open_screens.Remove(screen);
            screen.StopAnimations();
            UnityEngine.Object.Destroy(screen.gameObject);
        }

        /// <summary>
        /// The screen is on top from now on; the press that opened it belongs to the screen below.
        /// </summary>
        internal static void PushScreen(IScreenHandler handler)
        {
            s_stack.Add(handler);
            GetFocusControls().ClearButtonHits();
        }

        /// <summary>
        /// The screen is off the stack; every other screen forgets this frame's input, so the
        /// press that closed it is not read again below.
        /// </summary>
        internal static void PopScreen(IScreenHandler handler)
        {
            s_stack.Remove(handler);
            foreach (IScreenHandler live in s_live.ToArray())
            {
                live.ClearInputState();
            }
        }

        /// <summary>
        /// A handler whose view is open, as a screen or as a child screen.
        /// </summary>
        internal static void AddLive(IScreenHandler handler)
        {
            s_live.Add(handler);
        }

        internal static void RemoveLive(IScreenHandler handler)
        {
            s_live.Remove(handler);
        }

        /// <summary>
        /// A screen that ended with no screen below keeps its view until the next screen opens.
        /// </summary>
        internal static void KeepScreen(IScreenHandler handler)
        {
            s_kept = handler;
        }

        /// <summary>
        /// Closes every view at once, without transitions, and forgets every screen: the front end
        /// drops whatever it was showing (a return to one of its starting screens).
        /// </summary>
        public static void CloseAllScreens()
        {
            foreach (AMachScreen screen in GetOpenScreens())
            {
                CloseScreen(screen);
            }
            s_stack.Clear();
            s_live.Clear();
            s_kept = null;
        }

        internal static IEnumerator CloseKeptScreen()
        {
            if (s_kept != null)
            {
                IScreenHandler kept = s_kept;
                s_kept = null;
                yield return kept.CloseKeptScreen();
            }
        }
    }
}
