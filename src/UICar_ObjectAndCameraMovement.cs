/*
 * Drives the garage's car turntable and camera from user input and scripted requests, with Update
 * called once per frame. The public setters either apply a car yaw, camera rotation or camera
 * position at once, or start a tween that Update eases over TIME_OF_FAST_ROT seconds. While any of
 * those tweens runs, drags and zooms are ignored. User input pauses the idle spin, restarts it and
 * sends the camera back to zero. Update writes the clamped zoom offset every frame.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.UI;

public class UICar_ObjectAndCameraMovement {
    /// <summary>
    /// Degrees per second of the idle spin. Update ramps speed toward it at 10 per second, so full
    /// speed comes 0.8 seconds after the spin delay ends.
    /// </summary>
    const float CONSTANT_ROT_SPEED = 8.0f;
    /// <summary>
    /// Duration in seconds of every tween here: car yaw, camera rotation, camera position and zoom
    /// removal.
    /// </summary>
    const float TIME_OF_FAST_ROT = 0.375f;
    const float DELAY_WHEN_STARTING_SPIN = 0.25f;
    /// <summary>
    /// A drag or zoom during the spin drops speed to zero, and the spin waits this long before
    /// ramping up again.
    /// </summary>
    const float DELAY_AFTER_USER_ROTATION = 2.0f;


    float m_car_constant_speed = 0.0f;
    float m_car_rotate_delay = 0.0f;

    bool m_car_constant_rotation = false;

    bool m_car_rotating_to_angle = false;
    /// <summary>
    /// Car yaw tween: start and end angles in degrees, plus elapsed seconds. The start may lie
    /// outside 0..360 so that SmoothStep takes the short way.
    /// </summary>
    float m_car_started_y_rot = 0.0f; float m_car_desired_y_rot = 0.0f; float m_car_desired_rot_t= 0.0f;

    bool m_camera_rotating_to_angle = false;
    Vector3 m_camera_started_rot = Vector3.zero;  Vector3 m_camera_desired_rot = Vector3.zero; float m_camera_desired_rot_t = 0.0f;

    bool m_camera_translating_to_pos = false;
    Vector3 m_camera_started_pos = Vector3.zero; Vector3 m_camera_desired_pos = Vector3.zero; float m_camera_desired_pos_t = 0.0f;

    /// <summary>
    /// Zoom removal counts its timer down from TIME_OF_FAST_ROT and eases m_camera_zoom_amt from
    /// m_remove_camera_zoom_was to zero.
    /// </summary>
    bool m_remove_camera_zoom = false;
    float m_remove_camera_zoom_t = 0.0f;
    float m_remove_camera_zoom_was = 0.0f;

    float m_camera_zoom_amt = 0.0f;


    /// <summary>
    /// C#'s % keeps the sign of x, so -10 % 360 is -10. Adding m gives 350, which puts results in
    /// 0..m for positive m.
    /// </summary>
    private static float mod_with_negative(float x, float m) {
        float x_mod_m = x % m;
        return x_mod_m < 0.0f ? x_mod_m + m : x_mod_m;
    }

    /// <summary>
    /// Changes only the start value, and only by one 360 step. With start 350 and end 10, the
    /// start becomes -10 and the tween moves 20 degrees instead of 340. A start more than 180
    /// below the end is moved one 360 step up instead.
    /// </summary>
    private static float closest_float_rot(float first, float second) {
        //More than 180 degrees from each other => closer going other way <=> shift by 360 degrees.
        if(first-second > 180.0f) { return first-360.0f; }
        if(second-first > 180.0f) { return first+360.0f; }
        return first;
    }

    private static Vector3 positive_vector(Vector3 v) {
        return new Vector3(mod_with_negative(v.x, 360.0f), mod_with_negative(v.y, 360.0f), mod_with_negative(v.z, 360.0f));
    }

    /// <summary>
    /// Shifts each start component by at most 360 toward its end component, so the Vector3.Lerp in
    /// Update turns each axis the short way. Start x 350 with end x 0 gives -10.
    /// </summary>
    private static Vector3 closest_rotation(Vector3 start, Vector3 end) {
        return new Vector3 {
            x = closest_float_rot(start.x, end.x),
            y = closest_float_rot(start.y, end.y),
            z = closest_float_rot(start.z, end.z)
        };
    }

    /// <summary>
    /// Only the three tweens block input here. The idle spin does not, and zoom removal blocks only
    /// UserZoom.
    /// </summary>
    bool allow_user_rotate() {
        if(m_car_rotating_to_angle || m_camera_rotating_to_angle || m_camera_translating_to_pos) { return false; }
        return true;
    }

    /// <summary>
    /// Either path turns the idle spin off. The tween path wraps both angles into 0..360, then
    /// moves the start by 360 when going the other way round is shorter. Start 10 with target 350:
    /// the first test gives 20 &lt; 340, so the start becomes 370 and the car turns 20 degrees.
    /// </summary>
    public void SetCarRotation(float rot_y, bool immediate) {
        var GarageUIScript = UIGarage.GetGarageUIScript();
        m_car_constant_rotation = false;

        if(immediate) {
            // Only y is replaced; x and z are kept. The running yaw tween is dropped so Update
            // cannot overwrite the new angle.
            var rot = GarageUIScript.GetWorldRelativeRotation();
            rot.y = rot_y;
            GarageUIScript.SetWorldRelativeRotation(rot);
            m_car_rotating_to_angle = false;
        } else {
            m_car_started_y_rot = mod_with_negative(GarageUIScript.GetWorldRelativeRotation().y, 360.0f);
            m_car_desired_y_rot = mod_with_negative(rot_y, 360.0f);

            if(m_car_started_y_rot + 360.0f - m_car_desired_y_rot < m_car_desired_y_rot - m_car_started_y_rot) {
                m_car_started_y_rot += 360.0f;
            } else if(m_car_desired_y_rot + 360.0f - m_car_started_y_rot < m_car_started_y_rot - m_car_desired_y_rot) {
                m_car_started_y_rot -= 360.0f;
            }
            
            m_car_desired_rot_t = 0.0f;
            m_car_rotating_to_angle = true;
        }
    }

    public void SetCameraRotation(Vector3 rot, bool immediate) {
        var GarageUIScript = UIGarage.GetGarageUIScript();
        if(immediate) {
            GarageUIScript.SetCameraLocalRotation(rot);
            m_camera_rotating_to_angle = false;
        } else {
            // The target is stored as given, and only the start is shifted toward it.
            m_camera_started_rot = closest_rotation(GarageUIScript.GetCameraLocalRotation(), rot);
            m_camera_desired_rot = rot;
            m_camera_desired_rot_t = 0.0f;
            m_camera_rotating_to_angle = true;
        }
    }

    /// <summary>
    /// Calling this again restarts the fade from the current amount.
    /// </summary>
    public void RemoveUsersCustomZoom() {
        m_remove_camera_zoom = true;
        m_remove_camera_zoom_t = TIME_OF_FAST_ROT;
        m_remove_camera_zoom_was = m_camera_zoom_amt;
    }

    public void SetCameraPosition(Vector3 pos, bool immediate) {
        var GarageUIScript = UIGarage.GetGarageUIScript();
        if(immediate) {
            GarageUIScript.SetCameraLocalPosition(pos);
            m_camera_translating_to_pos = false;
        } else {
            m_camera_started_pos = GarageUIScript.GetCameraLocalPosition();
            m_camera_desired_pos = pos;
            m_camera_desired_pos_t = 0.0f;
            m_camera_translating_to_pos = true;
        }
    }

    /// <summary>
    /// Acts only on the first input after the spin stopped. It starts the spin with its short delay
    /// and tweens the camera to zero rotation and position, and those tweens then block input for
    /// TIME_OF_FAST_ROT seconds.
    /// </summary>
    void undo_camera_custom_pos() {
        if(m_car_constant_rotation) { return; }
        StartRotatingImmediateAnim();
        SetCameraRotation(Vector3.zero, false);
        SetCameraPosition(Vector3.zero, false);
    }

    public void UserRotate(float rotate_amt) {
        if(!allow_user_rotate()) { return; }
        var GarageUIScript = UIGarage.GetGarageUIScript();

        // Each input during the spin restarts the DELAY_AFTER_USER_ROTATION wait.
        if(m_car_constant_rotation) {
            m_car_constant_speed = 0.0f;
            m_car_rotate_delay = DELAY_AFTER_USER_ROTATION;
        }

        var rot = GarageUIScript.GetWorldRelativeRotation();
        rot.y += rotate_amt;
        // Wraps by one 360 step: 355 plus 10 gives 365, which becomes 5.
        if(rot.y > 360.0f) { rot.y -= 360.0f; }
        if(rot.y < 0.0f) { rot.y += 360.0f; }
        GarageUIScript.SetWorldRelativeRotation(rot);

        undo_camera_custom_pos();
    }

    public void UserZoom(float zoom_amt) {
        if(!allow_user_rotate()) { return; }
        if(m_remove_camera_zoom) { return; }

        if(m_car_constant_rotation) {
            m_car_constant_speed = 0.0f;
            m_car_rotate_delay = DELAY_AFTER_USER_ROTATION;
        }

        // Inputs add up and are then clamped: 1.5 plus 0.5 gives 2.0, which is stored as 1.75.
        m_camera_zoom_amt += zoom_amt;
        if(m_camera_zoom_amt < -1.75f) { m_camera_zoom_amt = -1.75f; }
        else if(m_camera_zoom_amt > 1.75f) { m_camera_zoom_amt = 1.75f; }

        undo_camera_custom_pos();
    }

    /// <summary>
    /// Returns early when already spinning, so repeated calls do not reset the delay or speed.
    /// </summary>
    public void StartRotatingImmediateAnim() {
        if(m_car_constant_rotation) { return; }
        m_car_constant_rotation = true;
        m_car_rotating_to_angle = false;
        m_car_constant_speed = 0.0f;
        m_car_rotate_delay = DELAY_WHEN_STARTING_SPIN;
    }


    public void Update() {
        var GarageUIScript = UIGarage.GetGarageUIScript();
        // Through this else-if, the spin and the yaw tween never both run. The camera tweens and
        // the zoom below run independently.
        if(m_car_constant_rotation) {
            if(m_car_rotate_delay > 0.0f) {
                m_car_rotate_delay -= Time.deltaTime;
                if(m_car_rotate_delay < 0.0f) { m_car_rotate_delay = 0.0f; }
                m_car_constant_speed = 0.0f;
            } else {
                var rot = GarageUIScript.GetWorldRelativeRotation();

                if(m_car_constant_speed < CONSTANT_ROT_SPEED) {
                    m_car_constant_speed += Time.deltaTime * 10.0f;
                    if(m_car_constant_speed > CONSTANT_ROT_SPEED) { m_car_constant_speed = CONSTANT_ROT_SPEED; }
                }

                rot.y -= Time.deltaTime * m_car_constant_speed;
                if(rot.y <= 0.0f) { rot.y += 360.0f; }
                GarageUIScript.SetWorldRelativeRotation(rot);
            }
        } else if(m_car_rotating_to_angle) {
            var rot = GarageUIScript.GetWorldRelativeRotation();
            m_car_desired_rot_t += Time.deltaTime;
            // Once elapsed time passes TIME_OF_FAST_ROT, the exact target is set, so the final
            // angle never overshoots.
            if(m_car_desired_rot_t > TIME_OF_FAST_ROT) {
                rot.y = m_car_desired_y_rot;
                m_car_rotating_to_angle = false;
            } else {
                rot.y = Mathf.SmoothStep(m_car_started_y_rot, m_car_desired_y_rot, m_car_desired_rot_t/TIME_OF_FAST_ROT);
            }
            GarageUIScript.SetWorldRelativeRotation(rot);
        }

        if(m_camera_rotating_to_angle) {
            m_camera_desired_rot_t += Time.deltaTime;
            if(m_camera_desired_rot_t > TIME_OF_FAST_ROT) {
                GarageUIScript.SetCameraLocalRotation(m_camera_desired_rot);
                m_camera_rotating_to_angle = false;
            } else {
                GarageUIScript.SetCameraLocalRotation(Vector3.Lerp(m_camera_started_rot, m_camera_desired_rot, Mathf.SmoothStep(0.0f, 1.0f, m_camera_desired_rot_t/TIME_OF_FAST_ROT)));
            }
        }
        if(m_camera_translating_to_pos) {
            m_camera_desired_pos_t += Time.deltaTime;
            if(m_camera_desired_pos_t > TIME_OF_FAST_ROT) {
                GarageUIScript.SetCameraLocalPosition(m_camera_desired_pos);
                m_camera_translating_to_pos = false;
            } else {
                GarageUIScript.SetCameraLocalPosition(Vector3.Lerp(m_camera_started_pos, m_camera_desired_pos, Mathf.SmoothStep(0.0f, 1.0f, m_camera_desired_pos_t/TIME_OF_FAST_ROT)));
            }
        }

        if(m_remove_camera_zoom) {
            m_remove_camera_zoom_t -= Time.deltaTime;
            if(m_remove_camera_zoom_t <= 0.0f) {
                m_remove_camera_zoom_t = 0.0f;
                m_camera_zoom_amt = 0.0f;
                m_remove_camera_zoom = false;
            } else {
                // Here t/TIME_OF_FAST_ROT runs from 1 to 0, so SmoothStep moves the amount from
                // the saved value to 0. With 1.2 saved, halfway gives 0.6.
                m_camera_zoom_amt = Mathf.SmoothStep(0.0f, m_remove_camera_zoom_was, m_remove_camera_zoom_t/TIME_OF_FAST_ROT);
            }
        }

        // The zoom transform's forward, taken into its own local space, is its local z axis. The
        // offset is therefore the zoom amount along it, for example 1.75 at full zoom.
        GarageUIScript.SetZoomPosition(GarageUIScript.GetZoomTransform().InverseTransformDirection(GarageUIScript.GetZoomTransform().forward.normalized) * m_camera_zoom_amt);
    }
}
