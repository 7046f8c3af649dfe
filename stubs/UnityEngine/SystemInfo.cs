// Stand-in for the Unity engine: UnityEngine.SystemInfo, what the graphics device supports.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool usesReversedZBuffer { get { return true; } }
        public static bool supportsComputeShaders { get { return true; } }
        public static bool supportsInstancing { get { return true; } }
        public static string graphicsDeviceName { get { return "Stand-in"; } }
    }
}
