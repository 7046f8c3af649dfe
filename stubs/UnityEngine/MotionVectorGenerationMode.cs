// Stand-in for the Unity engine: UnityEngine.MotionVectorGenerationMode, how a renderer writes
// motion vectors (nothing draws them here).
namespace UnityEngine
{
    public enum MotionVectorGenerationMode
    {
        Camera,
        Object,
        ForceNoMotion
    }
}
