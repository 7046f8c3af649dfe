// Stand-in for the Unity post-processing package: UnityEngine.Rendering.PostProcessing.PostProcessLayer,
// the camera component that runs the volumes' effects.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessLayer : MonoBehaviour
    {
        public LayerMask volumeLayer { get; set; }
        public Transform volumeTrigger { get; set; }

        public void ResetHistory() { }
    }
}
