/// <summary>
/// Tells whoever entered the race that the race day is over: set when the player leaves the track,
/// cleared when a race day begins.
/// </summary>
public static class RaceDayExit
{
    private static bool s_track_left;

    public static bool HasLeftTrack
    {
        get { return s_track_left; }
    }

    public static void Reset()
    {
        s_track_left = false;
    }

    public static void NotifyTrackLeft()
    {
        s_track_left = true;
    }
}
