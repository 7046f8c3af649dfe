// Stand-in for the Unity engine: UnityEngine.ImageEffectTransformsToLDR, marks an OnRenderImage
// that outputs low dynamic range.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class ImageEffectTransformsToLDR : System.Attribute
    {
    }
}
