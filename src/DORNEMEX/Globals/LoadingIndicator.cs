using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Globals
{
    /// <summary>
    /// The "loading" indicator: shown while any named load is pending. Each load is pushed when
    /// it starts and popped when it ends.
    /// </summary>
    public static class LoadingIndicator
    {
        private static readonly List<string> s_loads = new List<string>();
        private static GameObject s_indicator;

        public static void PushLoad(string what)
        {
            s_loads.Add(what);
            update_indicator();
        }

        public static void PopLoad(string what)
        {
            s_loads.Remove(what);
            update_indicator();
        }

        public static void PopAllLoad()
        {
            s_loads.Clear();
            update_indicator();
        }

        private static void update_indicator()
        {
            if (s_indicator == null)
            {
                s_indicator = AppManager.CreateSysGameObject("LoadingIndicator");
            }
            s_indicator.SetActive(s_loads.Count > 0);
        }
    }
}
