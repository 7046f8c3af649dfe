namespace DORNEMEX.GameState
{
    /// <summary>
    /// Kind of chassis a team builds, by the tracks it suits; the _2 and _3 kinds are further
    /// chassis for the same tracks. TCT_INVALID marks no chassis chosen.
    /// </summary>
    public enum TeamChassisType
    {
        TCT_INVALID = -1,

        TCT_SPEEDWAY,
        TCT_SHORT_TRACK,
        TCT_SUPER_SPEEDWAY,
        TCT_ROAD_COURSE,
        TCT_SPEEDWAY_2,
        TCT_SHORT_TRACK_2,
        TCT_DIRT_BANKED,
        TCT_DIRT_BANKED_2,
        TCT_DIRT_BANKED_3,
        TCT_DIRT_FLAT,
        TCT_DIRT_FLAT_2,
        TCT_DIRT_ROAD,
    }
}
