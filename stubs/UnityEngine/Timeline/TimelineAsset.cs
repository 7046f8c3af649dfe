// Stand-in for the Unity engine: UnityEngine.Timeline.TimelineAsset, the tracks a director plays.
// Content gives the tracks in the field m_tracks and the length in m_duration.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField]
        List<TrackAsset> m_tracks = new List<TrackAsset>();

        [SerializeField]
        double m_duration;

        public override double duration { get { return m_duration; } }

        public int outputTrackCount { get { return m_tracks.Count; } }

        public TrackAsset GetOutputTrack(int index) { return m_tracks[index]; }

        public IEnumerable<TrackAsset> GetOutputTracks() { return m_tracks.ToArray(); }

        public IEnumerable<TrackAsset> GetRootTracks() { return m_tracks.ToArray(); }
    }
}
