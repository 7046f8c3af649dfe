// Stand-in for the Unity engine: UnityEngine.TextureFormat, the pixel formats the game names.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14,
        RGBAHalf = 17,
        RGBAFloat = 20
    }
}
