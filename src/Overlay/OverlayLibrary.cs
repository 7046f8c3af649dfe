/*
 * Maps names to overlay makers and keeps each overlay once it is made. Repeated lookups of a name
 * return the same instance, so any state it holds carries over between visits.
 */
using System;
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// Overlays by name, each made on first use by its maker and kept for the race day.
    /// </summary>
    public class OverlayLibrary : IOverlayLibrary
    {
        private Dictionary<string, Func<IOverlay>> m_makers = new Dictionary<string, Func<IOverlay>>();
        private Dictionary<string, IOverlay> m_overlays = new Dictionary<string, IOverlay>();

        public void Add(string name, Func<IOverlay> maker)
        {
            // Re-adding a name replaces its maker, but an overlay already made under that name
            // stays cached and is still returned.
            m_makers[name] = maker;
        }

        public IOverlay this[string name]
        {
            get
            {
                IOverlay o;
                if (!m_overlays.TryGetValue(name, out o))
                {
                    Func<IOverlay> maker;
                    if (!m_makers.TryGetValue(name, out maker))
                    {
                        // An unknown name gets an EmptyOverlay. That overlay is cached like any
                        // other, so the warning is logged only once per name.
                        UnityEngine.Debug.LogWarning("No overlay named " + name);
                        maker = () => new EmptyOverlay(name);
                    }
                    o = maker();
                    m_overlays.Add(name, o);
                }
                return o;
            }
        }
    }
}
