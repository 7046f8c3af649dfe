using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Bloom: the brightness threshold (gamma space) and its soft knee, the clamp, how far the glow
    /// spreads (diffusion), its intensity and colour, and an optional lens dirt texture.
    /// </summary>
    [Serializable]
    public class BloomSettings
    {
        public bool enabled;
        public float intensity = 0.0f;
        public float threshold = 1.0f;
        public float softKnee = 0.5f;
        public float clamp = 65472.0f;
        public float diffusion = 7.0f;
        public Color color = Color.white;
        public Texture dirtTexture;
        public float dirtIntensity = 0.0f;

        public BloomSettings Clone()
        {
            return (BloomSettings)MemberwiseClone();
        }
    }
}
