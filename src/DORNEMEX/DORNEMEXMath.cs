namespace DORNEMEX
{
    public static class DORNEMEXMath
    {
        /// <summary>
        /// Kilometres per hour in metres per second.
        /// </summary>
        public const float KMH_TO_MS = 1000.0f / 3600.0f;

        public static int iMax(int a, int b)
        {
            return a > b ? a : b;
        }

        public static int iMin(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Abs(float f)
        {
            return f < 0.0f ? -f : f;
        }

        /// <summary>
        /// Maps v linearly from [in_min, in_max] onto [out_min, out_max], held within the output
        /// range: Map(3000, 15000, 0.2, 1, 9000) is 0.6.
        /// </summary>
        public static float Map(float in_min, float in_max, float out_min, float out_max, float v)
        {
            if (in_max == in_min)
            {
                return out_min;
            }
            float t = (v - in_min) / (in_max - in_min);
            t = t < 0.0f ? 0.0f : (t > 1.0f ? 1.0f : t);
            return out_min + (out_max - out_min) * t;
        }
    }
}
