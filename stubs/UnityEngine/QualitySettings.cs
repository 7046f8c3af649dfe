// Stand-in for the Unity engine: UnityEngine.QualitySettings, the graphics quality values.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
        public static int shadowCascades { get; set; } = 4;
        public static Vector3 shadowCascade4Split { get; set; } = new Vector3(0.067f, 0.2f, 0.467f);
        public static float shadowCascade2Split { get; set; } = 0.333f;
        /// <summary>Vertical blanks to wait per frame; 0 is no sync.</summary>
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static float lodBias { get; set; } = 1f;
    }
}
