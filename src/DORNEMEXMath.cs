/// <summary>
/// The game's maths helpers, reached from every namespace (the class is global).
/// </summary>
public static class DORNEMEXMath
{
    /// <summary>
    /// Kilometres per hour to metres per second.
    /// </summary>
    public const float KMH_TO_MS = 1f / 3.6f;

    public static int iMax(int a, int b)
    {
        return a > b ? a : b;
    }

    public static int iMin(int a, int b)
    {
        return a < b ? a : b;
    }

    /// <summary>
    /// v held within min_v..max_v.
    /// </summary>
    public static int iBound(int v, int min_v, int max_v)
    {
        return iMin(iMax(v, min_v), max_v);
    }

    public static float Max(float a, float b)
    {
        return a > b ? a : b;
    }

    public static float Min(float a, float b)
    {
        return a < b ? a : b;
    }

    public static float Abs(float v)
    {
        return v < 0f ? -v : v;
    }

    /// <summary>
    /// v held within min_v..max_v.
    /// </summary>
    public static float Bound(float v, float min_v, float max_v)
    {
        return Min(Max(v, min_v), max_v);
    }

    public static float Sin(float rad)
    {
        return (float)System.Math.Sin(rad);
    }

    public static float Cos(float rad)
    {
        return (float)System.Math.Cos(rad);
    }

    /// <summary>
    /// a at t = 0, b at t = 1; t is not held within 0..1.
    /// </summary>
    public static float Interpolate(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    /// <summary>
    /// Maps v from the range in_a..in_b onto out_a..out_b, held at the ends of the output range.
    /// Either range may run downwards: Map(1, 5, 10, 0.5, 3) gives 5.25.
    /// </summary>
    public static float Map(float in_a, float in_b, float out_a, float out_b, float v)
    {
        float t = (v - in_a) / (in_b - in_a);
        return Interpolate(out_a, out_b, Bound(t, 0f, 1f));
    }
}
