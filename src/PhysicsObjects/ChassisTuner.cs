/*
 * Declares the plain data types that a car's ICarPhysicsData builders fill: Axle settings, three
 * camera kinds with default factories, and PhysicsVALCreator. PhysicsVALCreator calls the builders
 * in a fixed order and stores each result under a fixed name. The camera factories return new
 * objects, so callers can adjust them in place.
 */
using System;
using CalmeNo;
using PhysType;
using PhysicsObjects;

namespace PhysicsObjects
{
/// <summary>
/// Holds only public fields and no logic. ChassisTemp fills the Point2D fields as (low, high)
/// pairs, such as ride (12, 14), and never sets the three asymmetric_temp_wear fields, so they stay
/// 0.
/// </summary>
[Serializable]
public class Axle
{
	public Point2D camber; 
	public Point2D toe;
	public Point2D ride;
	public float caster;
	public float anti_pitch;     
	public float rc_height;
	public float trackbar_split;
	public float bump_camber;
	public float bump_toe;    
	public float compliance_steer;
	public float compliance_camber;
	public float torque_steer;
	public bool  solid_axle;    
	public float damage_impulse;
	public float removal_impulse;
	public Point2D rate;  
	public Point2D sway;
	public Point2D bump;
	public Point2D rebound;
	public float rubber_rate;
	public float rubber_height;	
	public float resistance;
	public float friction;
	public float tire_diameter;
	public float ltire_diameter;
	public float rtire_diameter;
	public float extra_rightside_ride_height;
	public float aspect;
	public float width; 
	public float mass;
	public float moment;
	public float ref_width;
	public float grip_fade_start;
	public float grip_fade_stop;
	public float grip_fade;
	public float magic_b;
	public float magic_c;
	public float magic_d;
	public float magic_e;
	public float frict_load1;
	public float frict_k1;
	public float frict_load2;
	public float frict_k2;    
	public float stiff_load1;
	public float stiff_c1;
	public float stiff_load2;
	public float stiff_c2;	
	public float camber_stiff;
	public float camber_grip;
	public float camber_peak;
	public float long_stiff;
	public float long_frict;
	public Point2D brake_force;
	public Point2D stagger;
	public float asymmetric_temp_wear_min_temp_diff;
	public float asymmetric_temp_wear_max_temp_diff;
	public float asymmetric_temp_wear_f;
}


public class FixedOnCarCamera
{
	public CameraTypeEnum camera_type;
	public Point3D pos;
	public float fov;

	public static FixedOnCarCamera GetDefaultHoodCamera() 
	{
		return new FixedOnCarCamera()
		{
			camera_type = CameraTypeEnum.CAMERA_HOOD,
			pos = new Point3D(0.000f, 1.120f, 0.127f),			// magic placeholders
			fov = 60,
		};
	}

	/// <summary>
	/// Same position and fov as the hood default; only camera_type differs.
	/// </summary>
	public static FixedOnCarCamera GetDefaultAltHoodCamera() 
	{
		return new FixedOnCarCamera()
		{
			camera_type = CameraTypeEnum.CAMERA_ALT_HOOD,
			pos = new Point3D(0.000f, 1.120f, 0.127f), // magic placeholders
			fov = 60,
		};
	}
}

public class ChaseCamera
{
	public CameraTypeEnum camera_type;
	public float rear_dy;
	public float look_height;
	public float dist;
	public float min_height;
	public float extra_height;
	public float fov;
	public bool world_up;
	
	/// <summary>
	/// Returns a new instance, so GetChaseCameras can add to extra_height and look_height without
	/// altering later defaults.
	/// </summary>
	public static ChaseCamera GetDefaultNearChase()
	{
		return new ChaseCamera()
		{
			camera_type = CameraTypeEnum.CAMERA_NEAR_CHASE,
			rear_dy = 4.30f,
			look_height = 1.600f,
			dist = -5.500f,
			min_height = 0.5f,
			extra_height = 0.0f,
			fov = 60,
			world_up = true,
		};
	}
}

public class OnCarTVCamera
{
	public Point3D pos;
	public Point3D rot;
	public float fov; 
	public float look_min;
	public float look_max;
	public bool  show_cockpit;
	public bool  show_car_shell;
	
	public enum CarGFX {
		Cockpit,
		Shell,
		None
	};	
	
	
	/// <summary>
	/// Leaves both show flags false and every other field at its default.
	/// </summary>
	public OnCarTVCamera() {}

	public OnCarTVCamera(Point3D _pos, Point3D _rot, float _fov, float _look_min, float _look_max, OnCarTVCamera.CarGFX gfx)  
	{ 
		pos = _pos;
		rot = _rot;
		fov = _fov;
		look_min = _look_min;
		look_max = _look_max;
		// Cockpit and Shell each set exactly one flag, so at most one flag is true; None leaves
		// both false.
		show_cockpit = (gfx == OnCarTVCamera.CarGFX.Cockpit); 
		show_car_shell = (gfx == OnCarTVCamera.CarGFX.Shell); 
	} 
}

public class PhysicsVALCreator
{
	public PhysicsVALCreator() {}				  
		
	/// <summary>
	/// Adds the seven builder results in a fixed order, Chassis first and Engine last.
	/// AddExtraObjects is called only afterwards, so any extra objects are added after the standard
	/// ones. The lite axles come from separate builder calls, not from the Front and Rear objects
	/// already added.
	/// </summary>
	public static CValueFileObjectCollection MakePhysicsVAL(string collection_name, ICarPhysicsData cpd)
	{ 
		CValueFileObjectCollection result = new CValueFileObjectCollection(collection_name);
		result.AddObject("Chassis", cpd.MakeChassis());
		result.AddObject("Transmission", cpd.MakeTransmission());
		result.AddObject("Front", cpd.MakeFrontAxle());
		result.AddObject("Rear", cpd.MakeRearAxle());
		result.AddObject("FrontLite", cpd.MakeLiteFrontAxle());
		result.AddObject("RearLite", cpd.MakeLiteRearAxle()); 
		result.AddObject("Engine", cpd.MakeEngine());
		cpd.AddExtraObjects(result);
		return result;
	}   
}

}
