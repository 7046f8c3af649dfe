// Stand-in for the Unity engine: UnityEngine.Timeline.TrackAsset, one track of a timeline.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField]
        bool m_muted;

        public bool muted
        {
            get { return m_muted; }
            set { m_muted = value; }
        }
    }
}
