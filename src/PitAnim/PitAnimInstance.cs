using System;
using UnityEngine;

namespace PitAnim
{
    /// <summary>
    /// A pit crew animation of a set length, played by the Animators under it. Its speed is set so
    /// that it ends when the pit stop does; when it is over the registered callback runs once.
    /// Terminate destroys it.
    /// </summary>
    public class PitAnimInstance : MonoBehaviour, IPitAnimInstance
    {
        /// <summary>
        /// Seconds the animation lasts at normal speed.
        /// </summary>
        [SerializeField]
        private float m_length = 12.0f;

        private Animator[] m_animators = new Animator[0];
        private Action m_anim_over;
        private float m_time;
        private float m_speed = 1.0f;
        private bool m_paused;
        private bool m_playing;

        private void apply_speed()
        {
            float speed = m_paused ? 0.0f : m_speed;
            for (int i = 0; i < m_animators.Length; ++i)
            {
                m_animators[i].speed = speed;
            }
        }

        void IPitAnimInstance.Init(int idx)
        {
            m_animators = GetComponentsInChildren<Animator>(true);
            m_time = 0.0f;
            m_speed = 1.0f;
            m_playing = true;
            apply_speed();
        }

        void IPitAnimInstance.NotifyPause(bool pause)
        {
            m_paused = pause;
            apply_speed();
        }

        /// <summary>
        /// Plays the rest of the animation in the time the pit stop has left.
        /// </summary>
        void IPitAnimInstance.AdjustSpeed(PhysType.LCarPitStopStatus ps_status, float start_time)
        {
            float anim_left = m_length - m_time;
            float stop_left = ps_status.total_pit_time - ps_status.elapsed_time;
            if (anim_left > 0.0f && stop_left > 0.0f)
            {
                m_speed = anim_left / stop_left;
                apply_speed();
            }
        }

        void IPitAnimInstance.RegisterAnimOverCallback(Action anim_over)
        {
            m_anim_over = anim_over;
        }

        void IPitAnimInstance.Terminate()
        {
            m_playing = false;
            m_anim_over = null;
            Destroy(gameObject);
        }

        private void Update()
        {
            if (!m_playing || m_paused)
            {
                return;
            }

            m_time += Time.deltaTime * m_speed;
            if (m_time >= m_length)
            {
                m_playing = false;
                Action anim_over = m_anim_over;
                m_anim_over = null;
                if (anim_over != null)
                {
                    anim_over();
                }
            }
        }
    }
}
