using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Multi-scale ambient occlusion. The three tolerances are base-10 logarithms: -2 means 0.01.
    /// </summary>
    [Serializable]
    public class SSAOSettings
    {
        public bool enabled;
        public float intensity = 1.0f;
        public Color color = Color.black;

        /// <summary>
        /// How thick the occluders are taken to be; divides the thickness table, so it must not be 0.
        /// </summary>
        public float thicknessModifier = 1.0f;
        public float noiseFilterTolerance = 0.0f;
        public float blurTolerance = -4.6f;
        public float upsampleTolerance = -12.0f;

        public SSAOSettings Clone()
        {
            return (SSAOSettings)MemberwiseClone();
        }
    }
}
