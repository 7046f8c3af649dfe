/*
 * Static maths for gauges: maps a raw value into 0..1, then maps that fraction onto a needle angle
 * range.
 */
using UnityEngine;

public class VSGaugeHelper
{
    public static float GetRangedBoundVal(float min, float max, float raw_val)
    {
        // Example: min 10, max 20, raw 15 gives 0.5. Raw 25 gives 1.5, then 1 after the Max/Min
        // pair bounds it to 0..1.
        float bounded_val = (raw_val - min)/(max-min);

        bounded_val = DORNEMEXMath.Max(bounded_val, 0.0f);
        bounded_val = DORNEMEXMath.Min(bounded_val, 1.0f);

        return bounded_val;
    }

    /// <summary>
    /// Linear interpolation with raw_val as the fraction. With min -90, max 90 and raw 0.5 it gives
    /// 0.
    /// </summary>
    public static float GetNeedleAngle(float min_angle, float max_angle, float raw_val)
    {
        return (min_angle + (max_angle - min_angle) * raw_val);
    }
}
