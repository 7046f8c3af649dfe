// Stand-in for the Unity engine: UnityEngine.Rendering.BuiltinRenderTextureType.
namespace UnityEngine.Rendering
{
    /// <summary>
    /// Only some of Unity's built-in targets, under Unity's numbers.
    /// </summary>
    public enum BuiltinRenderTextureType
    {
        PropertyName = -4,
        BufferPtr = -3,
        RenderTexture = -2,
        BindableTexture = -1,
        None = 0,
        CurrentActive = 1,
        CameraTarget = 2,
        Depth = 3,
        DepthNormals = 4,
        ResolvedDepth = 5,
        GBuffer0 = 10,
        GBuffer1 = 11,
        GBuffer2 = 12,
        GBuffer3 = 13,
        Reflections = 14,
        MotionVectors = 15
    }
}
