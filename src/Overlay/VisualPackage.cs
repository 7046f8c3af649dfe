using System.Collections.Generic;
using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// The visuals of one named package: the object of that name, or none when the display has no
    /// such object.
    /// </summary>
    public class VisualPackage : IVisualPackage
    {
        private string m_name;
        private List<IVisual> m_visuals = new List<IVisual>();

        public VisualPackage(string name, GameObject go)
        {
            m_name = name;
            if (go != null)
            {
                m_visuals.Add(new GameObjectVisual(go));
            }
        }

        public string GetName()
        {
            return m_name;
        }

        public IEnumerable<IVisual> GetVisuals()
        {
            return m_visuals;
        }
    }
}
