// Stands in for the native physics engine's interop types: the kind of track the engine is set up
// for, stored by value in the track physics table.
public enum PhysDLLTrackType
{
    TT_DEFAULT = 0,
    TT_ROAD_COURSE = 1
}
