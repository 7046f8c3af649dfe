// Stand-in for the Steam API (Steamworks.NET): the app id and the overlay.
namespace Steamworks
{
    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return SteamStandIn.AppId;
        }

        public static bool IsOverlayEnabled()
        {
            return SteamAPI.s_initialized;
        }
    }
}
