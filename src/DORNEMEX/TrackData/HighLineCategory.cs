namespace DORNEMEX.TrackData
{
    /// <summary>
    /// Which of a driver's high line preferences applies at a track; each AI skill holds one
    /// preference per category.
    /// </summary>
    public enum HighLineCategory
    {
        HLC_SHORT_TRACK,
        HLC_SPEEDWAY,
        HLC_SUPERSPEEDWAY,
        HLC_ROAD_COURSE,

        HLC_MAX
    }
}
