/// <summary>
/// Leaderboards keep apart the times set with driving aids as the expert preset has them and
/// those set with more help.
/// </summary>
public static class LeaderboardHelper
{
    public enum DrivingAidsMode
    {
        Normal,
        Expert
    }
}
