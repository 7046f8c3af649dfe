// Stand-in for the Unity engine: UnityEngine.GL.
namespace UnityEngine
{
    public static class GL
    {
        /// <summary>The projection as the graphics API wants it; this stand-in uses the engine's own convention.</summary>
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture)
        {
            return proj;
        }
    }
}
