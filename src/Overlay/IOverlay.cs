using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// One state of the in-race overlay system. Update takes a message and returns the overlay to
    /// show next, or itself to stay.
    /// </summary>
    public interface IOverlay
    {
        IOverlay Update(OverlayMessage k);
        string GetName();
        /// <summary>
        /// The visuals shown while this overlay is current.
        /// </summary>
        IEnumerator<IVisual> GetVisuals();
        /// <summary>
        /// True when returning to this overlay should run its activation again even though it is
        /// already the current one.
        /// </summary>
        bool ShouldReactivate();
    }
}
