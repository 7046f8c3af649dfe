namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// The time of day a track picture shows; BOTH suits day and night events.
    /// </summary>
    public enum TrackImageTimeOfDay
    {
        BOTH,
        DAY,
        NIGHT
    }
}
