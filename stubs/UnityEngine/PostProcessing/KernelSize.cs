// Stand-in for the Unity post-processing package: the depth of field blur kernel sizes.
namespace UnityEngine.Rendering.PostProcessing
{
    public enum KernelSize
    {
        Small,
        Medium,
        Large,
        VeryLarge
    }
}
