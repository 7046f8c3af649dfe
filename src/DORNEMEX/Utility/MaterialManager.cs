using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Utility
{
    /// <summary>
    /// Changes the materials of every renderer of type T under an object, picked by material name.
    /// A material is copied the first time one of its properties changes, so the shared asset is
    /// never modified; DestroyMaterials destroys those copies.
    /// </summary>
    public class MaterialManager<T> where T : Renderer
    {
        private readonly T[] m_renderers;
        private readonly List<Material> m_created = new List<Material>();

        public MaterialManager(GameObject root)
        {
            m_renderers = root.GetComponentsInChildren<T>(true);
        }

        private static bool starts_with(string name, string prefix)
        {
            return name.StartsWith(prefix, StringComparison.Ordinal);
        }

        private static bool ends_with(string name, string suffix)
        {
            return name.EndsWith(suffix, StringComparison.Ordinal);
        }

        /// <summary>
        /// Runs op on every material slot whose material name matches, then writes the renderer's
        /// materials back.
        /// </summary>
        private void for_each_slot(Func<string, bool> match, Action<Material[], int> op)
        {
            for (int r = 0; r < m_renderers.Length; r++)
            {
                T renderer = m_renderers[r];
                if (renderer == null)
                {
                    continue;
                }

                Material[] mats = renderer.sharedMaterials;
                bool changed = false;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] != null && match(mats[i].name))
                    {
                        op(mats, i);
                        changed = true;
                    }
                }

                if (changed)
                {
                    renderer.sharedMaterials = mats;
                }
            }
        }

        /// <summary>
        /// The manager's own copy of the material, made on first use.
        /// </summary>
        private Material own(Material m)
        {
            if (m_created.Contains(m))
            {
                return m;
            }

            Material copy = new Material(m);
            m_created.Add(copy);
            return copy;
        }

        private static void set_texture(Material m, Texture t, string property)
        {
            if (string.IsNullOrEmpty(property))
            {
                m.mainTexture = t;
            }
            else
            {
                m.SetTexture(property, t);
            }
        }

        /// <summary>
        /// Sets the texture on every material whose name starts with mat_prefix; a null property is
        /// the main texture.
        /// </summary>
        public void SwapTexture(string mat_prefix, Texture t, string property = null)
        {
            for_each_slot(n => starts_with(n, mat_prefix), (mats, i) =>
            {
                mats[i] = own(mats[i]);
                set_texture(mats[i], t, property);
            });
        }

        /// <summary>
        /// As SwapTexture, for materials whose name ends with mat_suffix.
        /// </summary>
        public void SwapTextureUsingSuffix(string mat_suffix, Texture t, string property = null)
        {
            for_each_slot(n => ends_with(n, mat_suffix), (mats, i) =>
            {
                mats[i] = own(mats[i]);
                set_texture(mats[i], t, property);
            });
        }

        public void SwapColor(string mat_prefix, Color c, string property)
        {
            for_each_slot(n => starts_with(n, mat_prefix), (mats, i) =>
            {
                mats[i] = own(mats[i]);
                mats[i].SetColor(property, c);
            });
        }

        /// <summary>
        /// Puts m in every slot whose material name starts with mat_prefix. m stays shared: it is
        /// not copied, and DestroyMaterials leaves it alone.
        /// </summary>
        public void SwapMaterial(string mat_prefix, Material m)
        {
            for_each_slot(n => starts_with(n, mat_prefix), (mats, i) =>
            {
                mats[i] = m;
            });
        }

        /// <summary>
        /// The texture of the first material whose name starts with mat_prefix, or null when none
        /// matches.
        /// </summary>
        public Texture GetAnyTexture(string mat_prefix, string property)
        {
            for (int r = 0; r < m_renderers.Length; r++)
            {
                if (m_renderers[r] == null)
                {
                    continue;
                }

                Material[] mats = m_renderers[r].sharedMaterials;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] != null && starts_with(mats[i].name, mat_prefix))
                    {
                        return string.IsNullOrEmpty(property) ? mats[i].mainTexture : mats[i].GetTexture(property);
                    }
                }
            }

            return null;
        }

        public void DestroyMaterials()
        {
            for (int i = 0; i < m_created.Count; i++)
            {
                UnityEngine.Object.Destroy(m_created[i]);
            }
            m_created.Clear();
        }
    }
}
