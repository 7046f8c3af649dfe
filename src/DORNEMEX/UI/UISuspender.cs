namespace DORNEMEX.UI
{
    using DORNEMEX.Types;
    using UnityEngine;

    /// <summary>
    /// A way to communicate that the UI should be time-scaled because the game was suspended.
    /// </summary>
    public class UISuspender : Singleton<UISuspender>
    {
        /// <summary>
        /// Reads through Instance, so it needs the singleton to exist; only a flag is kept, time
        /// scale is left unchanged.
        /// </summary>
        public static bool IsPaused()
        {
            return Instance.m_is_paused;
        }

        public static void SetPaused(bool on)
        {
            Instance.m_is_paused = on;
        }

        private bool m_is_paused;
    }
}
