using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The visuals shown together under one name.
    /// </summary>
    public interface IVisualPackage
    {
        string GetName();
        IEnumerable<IVisual> GetVisuals();
    }
}
