// Stand-in for the Unity engine: UnityEngine.LightProbes. No probes are baked here, so the ambient
// probe of RenderSettings is what every point gets.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class LightProbes : Object
    {
        public static void GetInterpolatedProbe(Vector3 position, Renderer renderer, out SphericalHarmonicsL2 probe)
        {
            probe = RenderSettings.ambientProbe;
        }
    }
}
