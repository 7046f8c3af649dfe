using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX
{

    /// <summary>
    /// Add to a vehivle with a GPUAnimInstance component. Parameterize the magnitude and speed of the animation.
    /// </summary>
    [RequireComponent(typeof(GPUAnimInstance))]
    public class NetAnimController : MonoBehaviour
    {
        private const float METERS_PER_SECOND_TO_MILES_PER_HOUR = 2.23694f;
        /// <summary>
        /// When the net will start moving.
        /// </summary>
        [SerializeField]
        private float m_begin_anim_mph;

        /// <summary>
        /// Max speed the net will move.
        /// </summary>
        [SerializeField]
        private float m_max_anim_mph;

        /// <summary>
        /// Net animation magnitude.
        /// </summary>
        [SerializeField]
        private float m_max_anim_amplitude;

        /// <summary>
        /// Net animation speed.
        /// </summary>
        [SerializeField]
        private float m_max_anim_speed_factor;

        /// <summary>
        /// Component that can animate the magnitude and speed of gpu anims.
        /// </summary>
        private GPUAnimInstance m_anim;

        /// <summary>
        /// Scales the net animation magnitude and speed from the given travel speed.
        /// </summary>
        /// <param name="speed">The speed in meters per second the referenced object is travelling.</param>
        public void SetSpeed(float speed)
        {
            // Example: 20 m/s times 2.23694 gives about 44.7 mph.
            float mph = speed * METERS_PER_SECOND_TO_MILES_PER_HOUR;

            // Normalized progress from the begin speed to the max speed. Example: begin 30, max
            // 80, speed 55 mph gives t = 0.5. If begin and max are equal, the divisor is zero.
            float t = (mph - m_begin_anim_mph) / (m_max_anim_mph - m_begin_anim_mph);
            // At or below the begin speed the net stays still; at or above the max speed it plays
            // at full amplitude and speed.
            t = Mathf.Clamp01(t);

            if (m_anim != null)
            {
                m_anim.SetAnimMagnitude(t * m_max_anim_amplitude);
                m_anim.SetAnimSpeedFactor(t * m_max_anim_speed_factor);
            }
        }

        void Awake()
        {
            m_anim = GetComponent<GPUAnimInstance>();
        }

        void Start()
        {
            // Start the net still, so it does not move before the first SetSpeed call.
            m_anim.SetAnimMagnitude(0f);
            m_anim.SetAnimSpeedFactor(0f);
        }
    }
}
