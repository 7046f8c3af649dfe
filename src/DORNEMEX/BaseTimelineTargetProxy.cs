using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace DORNEMEX
{
    /// <summary>
    /// Stands in a timeline for an object that only exists at run time: the proxy sits under the
    /// PlayableDirector, owns the timeline tracks named after it, and binds the object it makes or
    /// finds to those tracks. Unbind before destroying the object, so the timeline never keeps a
    /// binding to a destroyed one.
    /// </summary>
    public abstract class BaseTimelineTargetProxy : MonoBehaviour
    {
        /// <summary>
        /// The name of the tracks this proxy owns, given by SetName.
        /// </summary>
        [SerializeField, HideInInspector]
        private string m_track_name = string.Empty;

        private readonly List<TrackAsset> m_bound_tracks = new List<TrackAsset>();
        private bool m_found_tracks = false;

        /// <summary>
        /// The kinds of track the proxy needs in its timeline.
        /// </summary>
        public abstract TrackTypeFlags GetRequiredTracks();

        public virtual void Initialize()
        {
        }

        public virtual void PrepForDestruction()
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void PreSave()
        {
        }

        public virtual void PostSave()
        {
        }

        /// <summary>
        /// Names the proxy and the tracks it owns.
        /// </summary>
        public virtual void SetName(string n)
        {
            m_track_name = n;
            name = n;
        }

        protected PlayableDirector get_director()
        {
            return GetComponentInParent<PlayableDirector>();
        }

        /// <summary>
        /// Collects the tracks of the director's timeline that carry this proxy's track name.
        /// </summary>
        protected void find_bound_tracks()
        {
            m_bound_tracks.Clear();
            m_found_tracks = true;

            PlayableDirector director = get_director();
            if (director == null)
            {
                return;
            }

            TimelineAsset timeline = director.playableAsset as TimelineAsset;
            if (timeline == null)
            {
                return;
            }

            foreach (TrackAsset track in timeline.GetOutputTracks())
            {
                if (track != null && track.name == m_track_name)
                {
                    m_bound_tracks.Add(track);
                }
            }
        }

        private void ensure_found_tracks()
        {
            if (!m_found_tracks)
            {
                find_bound_tracks();
            }
        }

        /// <summary>
        /// Binds the object to every owned track of type T.
        /// </summary>
        protected void bind_object_to_timeline<T>(Object o) where T : TrackAsset
        {
            ensure_found_tracks();

            PlayableDirector director = get_director();
            if (director == null)
            {
                return;
            }

            for (int i = 0; i < m_bound_tracks.Count; ++i)
            {
                if (m_bound_tracks[i] is T)
                {
                    director.SetGenericBinding(m_bound_tracks[i], o);
                }
            }
        }

        /// <summary>
        /// Clears the binding of every owned track of type T.
        /// </summary>
        protected void unbind_tracks_in_timeline<T>() where T : TrackAsset
        {
            ensure_found_tracks();

            PlayableDirector director = get_director();
            if (director == null)
            {
                return;
            }

            for (int i = 0; i < m_bound_tracks.Count; ++i)
            {
                if (m_bound_tracks[i] is T)
                {
                    director.SetGenericBinding(m_bound_tracks[i], null);
                }
            }
        }
    }
}
