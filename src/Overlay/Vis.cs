namespace Overlay
{
    /// <summary>
    /// Whether a visual is to be shown or hidden.
    /// </summary>
    public enum Vis
    {
        Off,
        On
    }
}
