namespace DORNEMEX.TrackData
{
    /// <summary>
    /// Which of a driver's rankings applies at a track; each AI skill holds one rank per category.
    /// </summary>
    public enum DriverRankingCategory
    {
        DRC_SHORT_TRACK,
        DRC_SPEEDWAY,
        DRC_SUPERSPEEDWAY,
        DRC_ROAD_COURSE,

        DRC_MAX
    }
}
