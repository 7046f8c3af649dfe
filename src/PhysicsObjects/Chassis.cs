using System;
using CalmeNo;

namespace PhysicsObjects
{
/// <summary>
/// Body of a car: mass and inertia, track and wheelbase, aerodynamics (lift is negative for
/// downforce) and the spoilers' lift and drag ranges as min and max pairs.
/// </summary>
[Serializable]
public class Chassis
{
	public float mass;
	public float mx;
	public float my;
	public float mz;
	public float ftrack;
	public float rtrack;
	public float wheelbase;
	public float cm_height;
	public float netcar_cm_height_adjust;
	public Point2D wheel_lock;
	public float fuel_capacity;
	public float frontal_area;
	public float drag;
	public float lat_drag;
	public float vert_drag;
	public float front_lift;
	public float rear_lift;
	public Point3D fspoiler_pos;
	public Point3D rspoiler_pos;
	public Point2D fspoiler_lift;
	public Point2D fspoiler_drag;
	public Point2D rspoiler_lift;
	public Point2D rspoiler_drag;
	public float fspoiler_sideways_drag;
	public float rspoiler_sideways_drag;
	public float intercar_friction;
	public Point3D model_offset;
	public Point3D head_pos;
	public float head_pitch;
	public float max_arm_y_lf;
	public float max_arm_y_lr;
	public float max_arm_y_rf;
	public float max_arm_y_rr;
	public Point3D min_extents;
	public Point3D max_extents;
}
}
