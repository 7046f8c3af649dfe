// Stand-in for the Unity engine: UnityEngine.DepthTextureMode, the extra textures a camera renders.
namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }
}
