using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Colour grading baked into a 3D lookup table: white balance, exposure, filter, hue shift
    /// (degrees), saturation and contrast (percent offsets), and lift, gamma and gain as a hue,
    /// saturation and offset each.
    /// </summary>
    [Serializable]
    public class ColorGradingSettings
    {
        public bool enabled;
        public float temperature;
        public float tint;
        public float postExposure;
        public Color colorFilter = Color.white;
        public float hueShift;
        public float saturation;
        public float contrast;
        public float liftHue;
        public float liftSaturation;
        public float liftOffset;
        public float gammaHue;
        public float gammaSaturation;
        public float gammaOffset;
        public float gainHue;
        public float gainSaturation;
        public float gainOffset;

        public ColorGradingSettings Clone()
        {
            return (ColorGradingSettings)MemberwiseClone();
        }
    }
}
