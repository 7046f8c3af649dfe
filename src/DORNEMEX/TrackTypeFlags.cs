namespace DORNEMEX
{
    /// <summary>
    /// The kinds of timeline track a timeline proxy is bound to.
    /// </summary>
    [System.Flags]
    public enum TrackTypeFlags
    {
        NONE = 0,
        ACTIVATION = 1 << 0,
        ANIMATION = 1 << 1
    }
}
