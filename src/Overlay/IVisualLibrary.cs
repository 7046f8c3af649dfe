namespace Overlay
{
    /// <summary>
    /// Visual packages by name. A name the display lacks gives an empty package, never null.
    /// </summary>
    public interface IVisualLibrary
    {
        IVisualPackage this[string name] { get; }
    }
}
