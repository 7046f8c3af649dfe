/*
 * Gives a camera a short jolt when the car it follows takes a hard hit that is not against the
 * ground. LateStart registers the instance as a collision listener on its viewport's focus car.
 * NotifyCollision classifies each hit as front or rear and as left or right, and sets a slam
 * target for each axis. Update eases a shared offset to that target in 0.1 seconds and back to
 * zero in 0.25 seconds, and ApplySlamEffect turns the offset into translation and rotation on a
 * camera transform. The sideways x axis and the fore-aft z axis run independently.
 */
using UnityEngine;

namespace RaceCameras {
    internal class CameraSlammer : DORNEMEX.CarManager.ICarCollisionListener {
        const float TIME_TO_GET_TO_SLAM = 0.1f;
        const float TIME_TO_GET_BACK_TO_ZERO = 0.25f;

        /// <summary>
        /// Holds the current slam offset, with x sideways and z fore-aft; y is not used. Update
        /// writes it and ApplySlamEffect reads it.
        /// </summary>
        Vector3 offset_for_slam;

        /// <summary>
        /// Each slam eases from start_slam_pos to end_slam_pos, and then from end_slam_pos back to
        /// zero.
        /// </summary>
        Vector3 start_slam_pos;
        Vector3 end_slam_pos;

        /// <summary>
        /// Remaining seconds of each phase for each axis; the return phase only starts once the
        /// slam phase has reached zero.
        /// </summary>
        float time_to_get_to_slam_x;
        float time_to_get_to_slam_z;

        float time_to_get_to_zero_x;
        float time_to_get_to_zero_z;

        int viewport_idx;

        public CameraSlammer(int viewport_idx) {
            this.viewport_idx = viewport_idx;
        }

        static bool is_normal_a_plausible_ground_collision(Vector3 n) {
            return DORNEMEXMath.Abs(n.y) >= 0.7f;
        }

        /// <summary>
        /// Starting from the current offset lets a new hit during an ongoing shake continue from
        /// where the camera is, instead of jumping.
        /// </summary>
        void set_camera_slam_z(float amt) {
            start_slam_pos.z = offset_for_slam.z;
            time_to_get_to_slam_z = TIME_TO_GET_TO_SLAM;
            time_to_get_to_zero_z = TIME_TO_GET_BACK_TO_ZERO;

            end_slam_pos.z = amt;
        }

        void set_camera_slam_x(float amt) {
            start_slam_pos.x = offset_for_slam.x;
            time_to_get_to_slam_x = TIME_TO_GET_TO_SLAM;
            time_to_get_to_zero_x = TIME_TO_GET_BACK_TO_ZERO;

            end_slam_pos.x = amt;
        }

        /// <summary>
        /// Must be called before any collision can reach this instance. Registration is skipped
        /// when the viewport index is beyond the maximum or when the focus car's body has no
        /// CarCollisionNotifier.
        /// </summary>
        public void LateStart() {
            var game_master = JalvoTixMaster.GetGlobal();

            if (viewport_idx >= game_master.GetMaxViewports()) {
                return;
            }

            var car_idx = game_master.GetFocusCar(viewport_idx);

            var rb = DORNEMEXPhysXProvider.GetGlobal().GetRigidBody(car_idx);
            var notifier = rb.GetComponent<DORNEMEX.CarManager.CarCollisionNotifier>();

            if (notifier == null) {
                return;
            }

            notifier.AddListener(this);
        }

        /// <summary>
        /// Adds the offset to the transform's current pose instead of setting it, so each call on
        /// the same pose applies the shake again. For example, a full front slam with z at -1 moves
        /// the camera 0.3 units back along its forward axis and lowers its x angle by 3 degrees.
        /// </summary>
        public void ApplySlamEffect(Transform xf) {
            var diff_shake = offset_for_slam;
            xf.position += diff_shake.x * 0.4f * xf.right;
            xf.position += diff_shake.z * 0.3f * xf.forward;

            Vector3 euler_angles = xf.eulerAngles;
            euler_angles.z -= diff_shake.x * 4.0f;
            euler_angles.x += diff_shake.z * 3.0f;
            xf.eulerAngles = euler_angles;
        }

        /// <summary>
        /// Advances both axes by Time.deltaTime, so it is called once per frame.
        /// </summary>
        public void Update() {
            var target = Vector3.zero;

            if (time_to_get_to_slam_z > 0) {
                time_to_get_to_slam_z -= Time.deltaTime;

                if (time_to_get_to_slam_z < 0) {
                    time_to_get_to_slam_z = 0;
                }

                // The timer counts down from 0.1, so the ratio falls from 1 to 0 and the offset
                // moves from start to end. With 0.05 seconds left, the ratio is 0.5 and the offset
                // sits midway.
                offset_for_slam.z = Mathf.Lerp(
                    end_slam_pos.z, start_slam_pos.z,
                    time_to_get_to_slam_z / TIME_TO_GET_TO_SLAM);
            }
                
            else if (time_to_get_to_zero_z > 0) {
                time_to_get_to_zero_z -= Time.deltaTime;

                if (time_to_get_to_zero_z < 0) {
                    time_to_get_to_zero_z = 0;
                }

                // Uses the same countdown over 0.25 seconds, moving the offset from end_slam_pos
                // back to zero.
                offset_for_slam.z = Mathf.Lerp(
                    target.z, end_slam_pos.z,
                    time_to_get_to_zero_z / TIME_TO_GET_BACK_TO_ZERO);
            }

            if (time_to_get_to_slam_x > 0) {
                time_to_get_to_slam_x -= Time.deltaTime;

                if (time_to_get_to_slam_x < 0) {
                    time_to_get_to_slam_x = 0;
                }

                offset_for_slam.x = Mathf.Lerp(
                    end_slam_pos.x, start_slam_pos.x,
                    time_to_get_to_slam_x / TIME_TO_GET_TO_SLAM);
            }

            else if (time_to_get_to_zero_x > 0) {
                time_to_get_to_zero_x -= Time.deltaTime;

                if (time_to_get_to_zero_x < 0) {
                    time_to_get_to_zero_x = 0;
                }

                offset_for_slam.x = Mathf.Lerp(
                    target.x, end_slam_pos.x, 
                    time_to_get_to_zero_x / TIME_TO_GET_BACK_TO_ZERO);
            }
        }

        /// <summary>
        /// Reacts only to impulses of at least 3000 Ns on this viewport's focus car. Each contact
        /// that is not against the ground votes front or rear and right or left, based on the
        /// impulse direction in the car's frame, and the majority picks the slam sign for each
        /// axis.
        /// </summary>
        void DORNEMEX.CarManager.ICarCollisionListener.NotifyCollision(
            int car_idx, Rigidbody rb, Collision c) 
        {
            if (c.impulse.sqrMagnitude < 9000000) {
                return; // 3000 Ns needed for any noticeable effect
            }

            var game_master = JalvoTixMaster.GetGlobal();

            if (viewport_idx >= game_master.GetCurrentViewportCount()) {
                return; // viewport index out of bounds
            }

            if (game_master.GetFocusCar(viewport_idx) != car_idx) {
                return;
            }

            int num_collisions_front = 0;
            int num_collisions_rear = 0;
            int num_collisions_left = 0;
            int num_collisions_right = 0;

            var contact_info = c.contacts;

            foreach (var cp in contact_info) {
                // Contacts whose normal is mostly vertical, with an absolute y of at least 0.7,
                // count as ground and are ignored.
                if (is_normal_a_plausible_ground_collision(cp.normal)) {
                    continue;
                }

                var impulse_dir = c.impulse;

                // Flipping makes the impulse point the same way as this contact's normal, so every
                // contact is read with a consistent sign.
                if (Vector3.Dot(cp.normal, impulse_dir) < 0) {
                    impulse_dir = -impulse_dir;
                }

                var impulse_dir_n = impulse_dir.normalized;

                var impulse_front_ratio = Vector3.Dot(
                    impulse_dir_n, rb.transform.forward);

                var impulse_right_ratio = Vector3.Dot(
                    impulse_dir_n, rb.transform.right);

                // A contact must point more than 0.17 along the car's forward axis to count as
                // front or rear, but only more than 0.015 along its right axis to count as a side
                // hit; smaller ratios count for neither.
                const float FRONT_DIRECTION_CUTOFF = 0.17f;
                const float RIGHT_DIRECTION_CUTOFF = 0.015f;

                if (impulse_front_ratio > FRONT_DIRECTION_CUTOFF) {
                    ++num_collisions_front;
                }

                else if (impulse_front_ratio < -FRONT_DIRECTION_CUTOFF) {
                    ++num_collisions_rear;
                }

                if (impulse_right_ratio > RIGHT_DIRECTION_CUTOFF) {
                    ++num_collisions_right;
                }

                else if (impulse_right_ratio < -RIGHT_DIRECTION_CUTOFF) {
                    ++num_collisions_left;
                }
            }

            // Maps the impulse magnitude from the 3000 to 15000 range onto a slam strength from
            // 0.2 to 1.
            float amt = DORNEMEXMath.Map(
                3000f, 15000f, 0.2f, 1f, c.impulse.magnitude);

            if (
                num_collisions_front != 0 
                || num_collisions_rear != 0) 
            {
                // Ties favor the front. A front hit gives a negative z slam and a rear hit a
                // positive one; the x axis below works the same way, with a right hit giving a
                // negative x.
                if (num_collisions_front >= num_collisions_rear) {
                    set_camera_slam_z(-amt);
                }

                else if (num_collisions_rear > num_collisions_front) {
                    set_camera_slam_z(amt);
                }
            }

            if (
                num_collisions_right != 0 
                || num_collisions_left != 0) 
                {
                if (num_collisions_right >= num_collisions_left) {
                    set_camera_slam_x(-amt);
                }

                else if (num_collisions_left > num_collisions_right) {
                    set_camera_slam_x(amt);
                }
            }
        }
    }
}
