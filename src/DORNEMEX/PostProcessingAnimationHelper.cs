using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace DORNEMEX
{
    /// <summary>
    /// Holds the depth of field a camera's post-processing layer uses, for animating it: the focus
    /// distance in metres, the aperture as an f-number, the focal length in millimetres and the blur
    /// kernel. The layer is looked up again after the camera's volume profile changes.
    /// </summary>
    public class PostProcessingAnimationHelper : MonoBehaviour
    {
        [SerializeField] private float m_focus_distance = 10.0f;
        [SerializeField] private float m_aperture = 5.6f;
        [SerializeField] private float m_focal_length = 50.0f;
        [SerializeField] private KernelSize m_kernel_size = KernelSize.Medium;

        private PostProcessLayer m_layer;

        public float focusDistance { get { return m_focus_distance; } }
        public float aperture { get { return m_aperture; } }
        public float focalLength { get { return m_focal_length; } }
        public KernelSize kernelSize { get { return m_kernel_size; } }

        public void AcquirePostProcessLayerComponent()
        {
            m_layer = GetComponent<PostProcessLayer>();
            if (m_layer != null)
            {
                m_layer.ResetHistory();
            }
        }

        public void SetValues(float focus_distance, float aperture, float focal_length, KernelSize kernel_size)
        {
            m_focus_distance = focus_distance;
            m_aperture = aperture;
            m_focal_length = focal_length;
            m_kernel_size = kernel_size;
        }

        private void Awake()
        {
            AcquirePostProcessLayerComponent();
        }
    }
}
