// Stand-in for the Unity engine: UnityEngine.RenderTextureReadWrite, the colour space of a render texture.
namespace UnityEngine
{
    public enum RenderTextureReadWrite
    {
        Default,
        Linear,
        sRGB
    }
}
