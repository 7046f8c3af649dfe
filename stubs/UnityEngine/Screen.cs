// Stand-in for the Unity engine: UnityEngine.Screen, the size of the game's window.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static float dpi { get { return 96f; } }
    }
}
