// Stand-in for the Steam API (Steamworks.NET): the user's stats and achievements. They are kept in
// memory once requested; StoreStats writes them to the user's Steam folder (stats.txt), where the
// next RequestCurrentStats finds them, as Steam keeps them on its servers.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static bool s_received;
        private static readonly HashSet<string> s_achievements = new HashSet<string>();
        private static readonly Dictionary<string, float> s_stats = new Dictionary<string, float>();

        internal static void Clear()
        {
            s_received = false;
            s_achievements.Clear();
            s_stats.Clear();
        }

        /// <summary>
        /// Reads the stored stats; UserStatsReceived_t follows at the next RunCallbacks.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.s_initialized)
            {
                return false;
            }
            Clear();
            if (File.Exists(SteamStandIn.StatsFile))
            {
                foreach (string line in File.ReadAllLines(SteamStandIn.StatsFile))
                {
                    if (line.StartsWith("achievement "))
                    {
                        s_achievements.Add(line.Substring("achievement ".Length));
                    }
                    else if (line.StartsWith("stat "))
                    {
                        string[] kv = line.Substring("stat ".Length).Split('=');
                        s_stats[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
                    }
                }
            }
            s_received = true;
            CallbackDispatcher.PostCallback(new UserStatsReceived_t { m_nGameID = SteamStandIn.AppId.m_AppId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>
        /// Any name is accepted here, whereas Steam returns false for an achievement that the app's
        /// configuration does not define.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!s_received)
            {
                return false;
            }
            s_achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_achievements.Contains(pchName);
            return s_received;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!s_received)
            {
                return false;
            }
            s_achievements.Remove(pchName);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return SetStat(pchName, (float)nData);
        }

        /// <summary>
        /// Any name is accepted here, and int and float stats share one store. Steam returns false
        /// for a stat the app does not define or for a value of the wrong type.
        /// </summary>
        public static bool SetStat(string pchName, float fData)
        {
            if (!s_received)
            {
                return false;
            }
            s_stats[pchName] = fData;
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            bool found = s_stats.TryGetValue(pchName, out float f);
            pData = (int)f;
            return s_received && found;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            bool found = s_stats.TryGetValue(pchName, out pData);
            return s_received && found;
        }

        /// <summary>
        /// Keeps the stats and achievements set so far.
        /// </summary>
        public static bool StoreStats()
        {
            if (!s_received)
            {
                return false;
            }
            // No UserStatsStored_t callback is posted here, whereas Steam sends one when the stats
            // have been stored.
            Directory.CreateDirectory(SteamStandIn.UserDataPath);
            List<string> lines = new List<string>();
            foreach (string a in s_achievements)
            {
                lines.Add("achievement " + a);
            }
            foreach (KeyValuePair<string, float> kv in s_stats)
            {
                lines.Add("stat " + kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture));
            }
            lines.Sort(System.StringComparer.Ordinal);
            File.WriteAllLines(SteamStandIn.StatsFile, lines);
            return true;
        }
    }
}
