using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX
{
    /// <summary>
    /// An ambient light probe as the native renderer reads it: the nine spherical harmonics
    /// coefficients of each colour channel, packed into seven vectors in the engine's shader layout
    /// (SHAr, SHAg, SHAb, SHBr, SHBg, SHBb, SHC). Passed to native code, so the field order is the
    /// layout.
    /// </summary>
    public struct LightProbe
    {
        public Vector4 sh_ar;
        public Vector4 sh_ag;
        public Vector4 sh_ab;
        public Vector4 sh_br;
        public Vector4 sh_bg;
        public Vector4 sh_bb;
        public Vector4 sh_c;

        public LightProbe(SphericalHarmonicsL2 sh)
        {
            sh_ar = pack_a(sh, 0);
            sh_ag = pack_a(sh, 1);
            sh_ab = pack_a(sh, 2);
            sh_br = pack_b(sh, 0);
            sh_bg = pack_b(sh, 1);
            sh_bb = pack_b(sh, 2);
            sh_c = new Vector4(sh[0, 8], sh[1, 8], sh[2, 8], 1.0f);
        }

        /// <summary>
        /// The linear terms and the constant term (with the part of the z-squared term that is
        /// constant folded in).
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
