// Stand-in for the Unity engine: QualitySettings, the rendering quality values (kept; nothing is drawn).
namespace UnityEngine
{
    public static class QualitySettings
    {
        /// <summary>Vertical blanks to wait per frame; 0 is no sync.</summary>
        public static int vSyncCount { get; set; }
    }
}
