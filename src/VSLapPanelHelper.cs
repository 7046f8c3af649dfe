/// <summary>
/// Laps left in a lapped contest for the lap panels.
/// </summary>
public static class VSLapPanelHelper
{
    /// <summary>
    /// Counts the lap being run: on the last lap one lap is to go. Zero once the car has finished,
    /// and in a timed session.
    /// </summary>
    public static int GetLapsToGo(JalvoTixMaster gm, PhysType.LCarStats cs)
    {
        if (gm.IsContestTimeLimited() || cs.is_finished)
        {
            return 0;
        }
        return System.Math.Max(0, gm.GetNumLaps() - cs.cur_lap + 1);
    }

    public static string GetLapsToGoText(int laps_to_go)
    {
        if (laps_to_go == 1)
        {
            return "Final Lap";
        }
        return string.Format("{0} Laps To Go", laps_to_go);
    }
}
