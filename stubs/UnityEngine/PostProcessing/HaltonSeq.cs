// Stand-in for the Unity post-processing package: the Halton low-discrepancy sequence.
namespace UnityEngine.Rendering.PostProcessing
{
    public static class HaltonSeq
    {
        /// <summary>The index-th number of the sequence in the given base, in [0, 1).</summary>
        public static float Get(int index, int radix)
        {
            float result = 0f;
            float fraction = 1f / radix;
            while (index > 0)
            {
                result += (index % radix) * fraction;
                index /= radix;
                fraction /= radix;
            }
            return result;
        }
    }
}
