using System;

namespace DORNEMEX
{
    /// <summary>
    /// Temporal antialiasing: the camera jitter in pixels, the sharpening and how much of the
    /// history is kept for still and moving pixels.
    /// </summary>
    [Serializable]
    public class AntialiasingSettings
    {
        public bool enabled;
        public float jitterSpread = 0.75f;
        public float sharpness = 0.25f;
        public float stationaryBlending = 0.95f;
        public float motionBlending = 0.85f;

        public AntialiasingSettings Clone()
        {
            return (AntialiasingSettings)MemberwiseClone();
        }
    }
}
