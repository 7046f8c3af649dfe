using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// A look-up table applied last: a strip of N slices of N by N (N*N wide, N high), blended in
    /// by blend.
    /// </summary>
    [Serializable]
    public class LutifySettings
    {
        public bool enabled;
        public Texture2D lookupTexture;
        public float blend = 1.0f;

        public LutifySettings Clone()
        {
            return (LutifySettings)MemberwiseClone();
        }
    }
}
