// Stand-in for the Unity post-processing package: UnityEngine.Rendering.PostProcessing.PostProcessVolume,
// applies a profile to the cameras inside it.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        [SerializeField]
        PostProcessProfile m_profile;

        public bool isGlobal { get; set; } = true;
        public float weight { get; set; } = 1f;
        public float priority { get; set; }

        public PostProcessProfile profile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }

        public PostProcessProfile sharedProfile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }
    }
}
