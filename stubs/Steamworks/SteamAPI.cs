// Stand-in for the Steam API (Steamworks.NET): start, stop and the callback pump.
namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool s_initialized;

        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return false;
        }

        /// <summary>
        /// Fails when the stand-in is told the Steam client is not running.
        /// </summary>
        public static bool Init()
        {
            s_initialized = SteamStandIn.SteamRunning;
            return s_initialized;
        }

        public static bool IsSteamRunning()
        {
            return SteamStandIn.SteamRunning;
        }

        public static void Shutdown()
        {
            s_initialized = false;
        }

        /// <summary>
        /// Hands the results of finished async calls to their handlers.
        /// </summary>
        public static void RunCallbacks()
        {
            CallbackDispatcher.Run();
        }
    }
}
