using System.Collections.Generic;
using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// The packages of the in-race display, found by object name anywhere under the display's root;
    /// a package the display lacks is an empty object of that name made under the root. Each
    /// package is hidden when first looked up, so only the current overlay's packages show.
    /// </summary>
    public class VisualLibrary : IVisualLibrary
    {
        private Transform m_root;
        private Dictionary<string, IVisualPackage> m_packages = new Dictionary<string, IVisualPackage>();

        public VisualLibrary(Transform root)
        {
            m_root = root;
        }

        static Transform find(Transform t, string name)
        {
            if (t == null)
            {
                return null;
            }
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform c = t.GetChild(i);
                if (c.name == name)
                {
                    return c;
                }
                Transform r = find(c, name);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        public IVisualPackage this[string name]
        {
            get
            {
                IVisualPackage p;
                if (!m_packages.TryGetValue(name, out p))
                {
                    Transform t = find(m_root, name);
                    if (t == null && m_root != null)
                    {
                        t = new GameObject(name).transform;
                        t.SetParent(m_root, false);
                    }
                    p = new VisualPackage(name, t == null ? null : t.gameObject);
                    foreach (IVisual v in p.GetVisuals())
                    {
                        v.Hide();
                    }
                    m_packages.Add(name, p);
                }
                return p;
            }
        }
    }
}
