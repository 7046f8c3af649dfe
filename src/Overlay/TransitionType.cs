namespace Overlay
{
    /// <summary>
    /// How a visual changes: at once, or through its animation.
    /// </summary>
    public enum TransitionType
    {
        Instant,
        Animated
    }
}
