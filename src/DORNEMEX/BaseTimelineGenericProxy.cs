using UnityEngine;
using UnityEngine.Timeline;

namespace DORNEMEX
{
    /// <summary>
    /// A timeline proxy for an object already in the scene: find_target finds it, and it is bound
    /// to the proxy's activation and animation tracks, as GetRequiredTracks asks.
    /// </summary>
    public abstract class BaseTimelineGenericProxy : BaseTimelineTargetProxy
    {
        private GameObject m_target;

        /// <summary>
        /// The scene object the proxy stands for, or null when there is none.
        /// </summary>
        protected abstract GameObject find_target();

        private void bind_target()
        {
            if (m_target == null)
            {
                return;
            }

            TrackTypeFlags tracks = GetRequiredTracks();
            if ((tracks & TrackTypeFlags.ACTIVATION) != 0)
            {
                bind_object_to_timeline<ActivationTrack>(m_target);
            }
            if ((tracks & TrackTypeFlags.ANIMATION) != 0)
            {
                // Animation tracks drive an Animator, so the target gets one if it has none.
                Animator anim = m_target.GetComponent<Animator>();
                if (anim == null)
                {
                    anim = m_target.AddComponent<Animator>();
                }
                bind_object_to_timeline<AnimationTrack>(anim);
            }
        }

        private void unbind_target()
        {
            unbind_tracks_in_timeline<ActivationTrack>();
            unbind_tracks_in_timeline<AnimationTrack>();
        }

        public override void Initialize()
        {
            m_target = find_target();
            bind_target();
        }

        public override void PrepForDestruction()
        {
            unbind_target();
            m_target = null;
        }

        public override void Refresh()
        {
            unbind_target();
            find_bound_tracks();
            m_target = find_target();
            bind_target();
        }

        public override void PreSave()
        {
            unbind_target();
        }

        public override void PostSave()
        {
            bind_target();
        }
    }
}
