using System;

namespace DORNEMEX
{
    /// <summary>
    /// Camera motion blur; the shutter angle in degrees sets the exposure (360 is a whole frame).
    /// </summary>
    [Serializable]
    public class MotionBlurSettings
    {
        public bool enabled;
        public float shutterAngle = 270.0f;

        public MotionBlurSettings Clone()
        {
            return (MotionBlurSettings)MemberwiseClone();
        }
    }
}
