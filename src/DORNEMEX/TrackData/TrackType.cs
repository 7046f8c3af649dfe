namespace DORNEMEX.TrackData
{
    /// <summary>
    /// Kind of track. SHORT to DIRT are the award groups, NUM_TRACK_TYPES counts them, and arrays
    /// per type are sized by it. A dirt track is its paved type with the DIRT_SHORT bit set, so
    /// masking the bit off gives the paved counterpart: DIRT_SHORT to SHORT, DIRT_LONG to SPEEDWAY,
    /// DIRT_ROAD to ROAD. DIRT itself is only the group the dirt types are counted under.
    /// </summary>
    public enum TrackType
    {
        SHORT           = 0,
        SPEEDWAY        = 1,
        SUPERSPEEDWAY   = 2,
        ROAD            = 3,
        DIRT            = 4,

        NUM_TRACK_TYPES = 5,

        DIRT_SHORT      = 8,
        DIRT_LONG       = DIRT_SHORT | SPEEDWAY,
        DIRT_ROAD       = DIRT_SHORT | ROAD,
    }
}
