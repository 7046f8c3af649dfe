// Stand-in for the Unity post-processing package: UnityEngine.Rendering.PostProcessing.ColorUtilities,
// the colour grading maths.
namespace UnityEngine.Rendering.PostProcessing
{
    public static class ColorUtilities
    {
        /// <summary>
        /// The white balance for a colour temperature and tint, each -100..100, as LMS coefficients
        /// (the CIE standard illuminant series D moved along the Planckian locus).
        /// </summary>
        public static Vector3 ComputeColorBalance(float temperature, float tint)
        {
            float t1 = temperature / 60f;
            float t2 = tint / 60f;

            float x = 0.31271f - t1 * (t1 < 0f ? 0.1f : 0.05f);
            float standard_illuminant_y = 2.87f * x - 3f * x * x - 0.27509507f;
            float y = standard_illuminant_y + t2 * 0.05f;

            Vector3 w1 = new Vector3(0.949237f, 1.03542f, 1.08728f);
            Vector3 w2 = cie_xy_to_lms(x, y);
            return new Vector3(w1.x / w2.x, w1.y / w2.y, w1.z / w2.z);
        }

        static Vector3 cie_xy_to_lms(float x, float y)
        {
            float Y = 1f;
            float X = Y * x / y;
            float Z = Y * (1f - x - y) / y;

            float L = 0.7328f * X + 0.4296f * Y - 0.1624f * Z;
            float M = -0.7036f * X + 1.6975f * Y + 0.0061f * Z;
            float S = 0.0030f * X + 0.0136f * Y + 0.9834f * Z;
            return new Vector3(L, M, S);
        }

        /// <summary>Lift from a trackball colour: its rgb offset by alpha, centred on the luma.</summary>
        public static Vector3 ColorToLift(Vector4 color)
        {
            Vector3 S = new Vector3(color.x, color.y, color.z);
            float lum_lift = S.x * 0.2126f + S.y * 0.7152f + S.z * 0.0722f;
            S = new Vector3(S.x - lum_lift, S.y - lum_lift, S.z - lum_lift);
            float lift_offset = color.w;
            return new Vector3(S.x + lift_offset, S.y + lift_offset, S.z + lift_offset);
        }

        /// <summary>Inverse gamma from a trackball colour; each channel is kept above zero.</summary>
        public static Vector3 ColorToInverseGamma(Vector4 color)
        {
            Vector3 M = new Vector3(color.x, color.y, color.z);
            float lum_gamma = M.x * 0.2126f + M.y * 0.7152f + M.z * 0.0722f;
            M = new Vector3(M.x - lum_gamma, M.y - lum_gamma, M.z - lum_gamma);
            float gamma_offset = color.w + 1f;
            return new Vector3(
                1f / Mathf.Max(M.x + gamma_offset, 1e-03f),
                1f / Mathf.Max(M.y + gamma_offset, 1e-03f),
                1f / Mathf.Max(M.z + gamma_offset, 1e-03f));
        }

        /// <summary>Gain from a trackball colour; the offset is cubed so it grows fast above one.</summary>
        public static Vector3 ColorToGain(Vector4 color)
        {
            Vector3 H = new Vector3(color.x, color.y, color.z);
            float lum_gain = H.x * 0.2126f + H.y * 0.7152f + H.z * 0.0722f;
            H = new Vector3(H.x - lum_gain, H.y - lum_gain, H.z - lum_gain);
            float gain_offset = color.w + 1f;
            return new Vector3(H.x + gain_offset, H.y + gain_offset, H.z + gain_offset);
        }
    }
}
