namespace DORNEMEX.GameState
{
    /// <summary>
    /// A user's fastest lap on a leaderboard of the game server.
    /// </summary>
    public class NetLeaderboardEntry
    {
        public readonly string name;
        public readonly float lapTime;

        public NetLeaderboardEntry(string name, float lap_time)
        {
            this.name = name;
            lapTime = lap_time;
        }
    }
}
