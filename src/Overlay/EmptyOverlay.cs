/*
 * Serves as a named placeholder state: every message, even Activate, returns the overlay itself,
 * so only a change made from outside ends it. A new empty list is made for each visuals request.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// An overlay that shows nothing and stays until replaced.
    /// </summary>
    class EmptyOverlay : IOverlay
    {
        string m_name;

        public EmptyOverlay(string name)
        {
            m_name = name;
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            return this;
        }

        string IOverlay.GetName()
        {
            return m_name;
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return new List<IVisual>().GetEnumerator();
        }

        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
