using UnityEngine;
using UnityEngine.Rendering;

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

        /// <summary>
        /// Packs the nine coefficients of each colour channel into the shader layout.
        /// </summary>
        public LightProbe(SphericalHarmonicsL2 sh)
        {
            shAr = pack_a(sh, 0);
            shAg = pack_a(sh, 1);
            shAb = pack_a(sh, 2);
            shBr = pack_b(sh, 0);
            shBg = pack_b(sh, 1);
            shBb = pack_b(sh, 2);
            shC = new Vector4(sh[0, 8], sh[1, 8], sh[2, 8], 1.0f);
        }

        /// <summary>
        /// The linear terms and the constant term (with the constant part of the z-squared term
        /// folded in).
        /// </summary>
        private static Vector4 pack_a(SphericalHarmonicsL2 sh, int c)
        {
            return new Vector4(sh[c, 3], sh[c, 1], sh[c, 2], sh[c, 0] - sh[c, 6]);
        }

        /// <summary>
        /// The quadratic terms but the last.
        /// </summary>
        private static Vector4 pack_b(SphericalHarmonicsL2 sh, int c)
        {
            return new Vector4(sh[c, 4], sh[c, 5], sh[c, 6] * 3.0f, sh[c, 7]);
        }
    }
}
