// Stand-in for the Unity post-processing package: UnityEngine.Rendering.PostProcessing.PostProcessProfile,
// an asset holding a volume's effect settings. No effect runs here.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessProfile : ScriptableObject
    {
        public bool isDirty { get; set; }
    }
}
