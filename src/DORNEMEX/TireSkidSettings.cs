using System;

namespace DORNEMEX
{
    /// <summary>
    /// The skid marks tires leave on the road, on grass and on dirt.
    /// </summary>
    [Serializable]
    public class TireSkidSettings
    {
        public SkidSurfaceSettings road = new SkidSurfaceSettings();
        public SkidSurfaceSettings grass = new SkidSurfaceSettings();
        public SkidSurfaceSettings dirt = new SkidSurfaceSettings();
    }
}
