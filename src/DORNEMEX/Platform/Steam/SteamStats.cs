using Steamworks;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// The running totals as Steam user stats: "races", "wins" and "miles".
    /// </summary>
    public class SteamStats : IPlatformStats
    {
        public void UpdateStats(int races, int wins, float miles)
        {
            if (SteamManager.Initialized)
            {
                SteamUserStats.SetStat("races", races);
                SteamUserStats.SetStat("wins", wins);
                SteamUserStats.SetStat("miles", miles);
                SteamUserStats.StoreStats();
            }
        }
    }
}
