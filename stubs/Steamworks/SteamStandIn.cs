// Stand-in for the Steam client behind the Steam API: the settings a host or a test gives it (where
// the user's remote storage lives, whether cloud is on, the app's DLC catalog) and the calls only a
// test makes (marking a DLC bought). Nothing is owned but the game itself unless a test says so.
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public static class SteamStandIn
    {
        /// <summary>
        /// One DLC of the app's catalog, as the Steam store lists it.
        /// </summary>
        public class Dlc
        {
            public AppId_t appId;
            public string name;
            public bool available = true;
            public bool owned;
        }

        /// <summary>
        /// The user's Steam folder: remote storage files in remote/, stats and achievements in
        /// stats.txt.
        /// </summary>
        public static string UserDataPath = "steam";

        public static bool CloudEnabledForAccount = true;
        public static bool CloudEnabledForApp = true;

        /// <summary>
        /// False makes SteamAPI.Init fail, as it does when the Steam client is not running.
        /// </summary>
        public static bool SteamRunning = true;

        public static AppId_t AppId = new AppId_t(0);

        /// <summary>
        /// Where the game is installed; DLC files are looked for in its DLC folder.
        /// </summary>
        public static string AppInstallDir = ".";

        public static string PersonaName = "Player";

        public static ulong SteamId = 76561197960265728UL;

        internal static readonly List<Dlc> s_dlc = new List<Dlc>();

        /// <summary>
        /// Store pages the game opened, oldest first: each is a request to buy that no one paid.
        /// </summary>
        public static readonly List<AppId_t> StorePagesOpened = new List<AppId_t>();

        public static string RemoteStoragePath
        {
            get { return Path.Combine(UserDataPath, "remote"); }
        }

        internal static string StatsFile
        {
            get { return Path.Combine(UserDataPath, "stats.txt"); }
        }

        /// <summary>
        /// Adds a DLC to the app's catalog, not owned.
        /// </summary>
        public static void AddDlc(uint app_id, string name)
        {
            s_dlc.Add(new Dlc { appId = new AppId_t(app_id), name = name });
        }

        /// <summary>
        /// Only a test calls this: the DLC counts as bought and installed from now on.
        /// </summary>
        public static void MarkDlcOwned(uint app_id)
        {
            Dlc d = FindDlc(new AppId_t(app_id));
            if (d != null)
            {
                d.owned = true;
            }
        }

        internal static Dlc FindDlc(AppId_t app_id)
        {
            return s_dlc.Find(d => d.appId == app_id);
        }

        /// <summary>
        /// Forgets the catalog, the store requests, the pending calls and the stats in memory;
        /// the settings and the files stay.
        /// </summary>
        public static void Reset()
        {
            s_dlc.Clear();
            StorePagesOpened.Clear();
            CallbackDispatcher.Clear();
            SteamUserStats.Clear();
            SteamAPI.s_initialized = false;
        }
    }
}
