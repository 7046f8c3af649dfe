using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The ambient light of a camera as second-order spherical harmonics, in the seven vectors
    /// Unity hands its shaders (SHAr, SHAg, SHAb, SHBr, SHBg, SHBb, SHC). Passed to the native
    /// renderer inside CameraParameters, so the field order is its memory layout.
    /// </summary>
    public struct LightProbe
    {
        public Vector4 shAr;
        public Vector4 shAg;
        public Vector4 shAb;
        public Vector4 shBr;
        public Vector4 shBg;
        public Vector4 shBb;
        public Vector4 shC;
    }
}
