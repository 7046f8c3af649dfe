namespace DORNEMEX
{
    /// <summary>
    /// Height and distance fog of a track's lighting. The start values are what a session begins
    /// with; the post effects ramp from them to the regular values.
    /// </summary>
    [System.Serializable]
    public struct FogSettings
    {
        public bool enabled;

        /// <summary>
        /// World height the height fog is measured from.
        /// </summary>
        public float height;
        public float heightDensity;
        public float maxHeightFog;

        public float startDistance;
        public float distanceDensity;
        public float maxDistanceFog;

        public float maxTotalFog;
        public float skyboxFactor;

        public float startHeightDensity;
        public float startDistanceDensity;
        public float startMaxHeightFog;
        public float startMaxDistanceFog;
    }
}
