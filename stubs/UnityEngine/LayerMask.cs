// Stand-in for the Unity engine: UnityEngine.LayerMask, the project's named layers.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The layers the project defines, by index; an empty name is an unused layer.</summary>
        static readonly string[] s_layers = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "CarGfxPrefab", "WheelTireGfxPrefab", "CarCockpit", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "Character"
        };

        int m_mask;

        public int value
        {
            get { return m_mask; }
            set { m_mask = value; }
        }

        public static int NameToLayer(string layerName)
        {
            // Layer names come from a fixed table here rather than from Unity's project settings;
            // the empty-name check keeps "" from matching the first unused slot at index 3.
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_layers, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_layers.Length ? s_layers[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    mask |= 1 << l;
                }
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_mask; }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask m = new LayerMask();
            m.m_mask = mask;
            return m;
        }
    }
}
