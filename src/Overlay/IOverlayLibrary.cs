namespace Overlay
{
    /// <summary>
    /// Overlays by name.
    /// </summary>
    public interface IOverlayLibrary
    {
        IOverlay this[string name] { get; }
    }
}
