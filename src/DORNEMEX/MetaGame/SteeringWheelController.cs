using UnityEngine;

namespace DORNEMEX.MetaGame
{
    /// <summary>
    /// Turns the cockpit's steering wheel with the car's front wheels: the steer angle of the left
    /// front wheel, relative to the car, times the steering ratio, about the wheel's column.
    /// </summary>
    public class SteeringWheelController : MonoBehaviour
    {
        /// <summary>
        /// Degrees the steering wheel turns for each degree the road wheels steer.
        /// </summary>
        [SerializeField]
        private float m_steering_ratio = 12.0f;

        private int m_car_idx = -1;
        private int m_player_idx = -1;
        private Quaternion m_rest_rotation;

        public void SetCarIndex(int car_idx, int player_idx)
        {
            m_car_idx = car_idx;
            m_player_idx = player_idx;
        }

        /// <summary>
        /// The steer angle in degrees, positive to the right, from the direction of the wheel's axle
        /// in the car's ground plane.
        /// </summary>
        private static float get_steer_angle(PhysType.LCarPacket cp)
        {
            Quaternion inv_car_rot = Quaternion.Inverse(cp.model_f.q.Convert());
            Vector3 axle = inv_car_rot * (cp.wheel_lf.f.q.Convert() * Vector3.right);
            return -Mathf.Atan2(axle.z, axle.x) * Mathf.Rad2Deg;
        }

        private void Awake()
        {
            m_rest_rotation = transform.localRotation;
        }

        private void LateUpdate()
        {
            if (m_car_idx < 0)
            {
                return;
            }

            PhysType.LCarPacket cp = DORNEMEXPhysXProvider.GetGlobal().GetCarPacket(m_car_idx);
            float angle = get_steer_angle(cp) * m_steering_ratio;
            transform.localRotation = m_rest_rotation * Quaternion.AngleAxis(-angle, Vector3.forward);
        }
    }
}
