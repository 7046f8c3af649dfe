using System;

namespace DORNEMEX
{
    /// <summary>
    /// Thin-lens depth of field: focus distance in metres, aperture as an f-number and focal length
    /// in millimetres.
    /// </summary>
    [Serializable]
    public class DepthOfFieldSettings
    {
        public bool enabled;
        public float focusDistance = 10.0f;
        public float aperture = 5.6f;
        public float focalLength = 50.0f;

        public DepthOfFieldSettings Clone()
        {
            return (DepthOfFieldSettings)MemberwiseClone();
        }
    }
}
