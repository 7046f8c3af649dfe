/*
 * The Steam overlay decides whether the game pauses. A callback registered in the constructor
 * stores whether the overlay is showing, and ShouldPause returns the last value stored, which is
 * false until a callback arrives.
 */
using Steamworks;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// The game pauses while the Steam overlay is open.
    /// </summary>
    public class SteamPlatformState : IPlatformState
    {
        private bool m_overlay_active;
        private Callback<GameOverlayActivated_t> m_overlay_cb;

        public SteamPlatformState()
        {
            m_overlay_cb = Callback<GameOverlayActivated_t>.Create(on_overlay_activated);
        }

        private void on_overlay_activated(GameOverlayActivated_t p)
        {
            m_overlay_active = (p.m_bActive != 0);
        }

        public bool ShouldPause()
        {
            return m_overlay_active;
        }
    }
}
