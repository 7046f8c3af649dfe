// Stand-in for the Unity engine: UnityEngine.Video.VideoClip, a movie asset. Content gives its
// length as a frame count and frame rate (m_frame_count, m_frame_rate); a clip the content
// doesn't hold is a blank one of no frames.
namespace UnityEngine.Video
{
    public class VideoClip : Object, IArtAsset
    {
        [SerializeField]
        private ulong m_frame_count = 0;

        [SerializeField]
        private double m_frame_rate = 30.0;

        public ulong frameCount { get { return m_frame_count; } }

        public double frameRate { get { return m_frame_rate; } }

        /// <summary>Seconds.</summary>
        public double length { get { return m_frame_rate > 0.0 ? m_frame_count / m_frame_rate : 0.0; } }
    }
}
