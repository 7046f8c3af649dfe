/*
 * Supplies one car's physics data through the ICarPhysicsData interface. Private constants and
 * small helpers feed MakeChassis, MakeEngine, MakeTransmission and the axle and camera builders,
 * and each builder returns a newly built object on every call. Both axle builders start from
 * make_default_axle and then overwrite fields, so any field they leave alone keeps its default.
 * The lite axle builders reuse the full ones, and PhysicsVALCreator.MakePhysicsVAL gathers the
 * builders' results into one collection. The interface members shown are all implemented
 * explicitly, so they can only be reached through an ICarPhysicsData reference.
 */
using CalmeNo;
using PhysType;
using System.Collections.Generic;
using PhysicsObjects;

class ChassisTemp : ICarPhysicsData
{ 
	/// <summary>
	/// Negative scale applied to every downforce and spoiler-lift figure in MakeChassis, so those
	/// values arrive as negative lift. FRONT_DOWNFORCE gives 500 × -0.0023 = -1.15 and
	/// REAR_DOWNFORCE gives 700 × -0.0023 = -1.61. Changing it rescales all six lift values at
	/// once.
	/// </summary>
	private const float DOWNFORCE_UNIT = -0.0023f; 
	private const float FRONT_DOWNFORCE = 500.000f;
	private const float REAR_DOWNFORCE = 700.000f;
	private const float CENTER_OF_MASS = 5.000f; 
	private const float MASS = 1400.000f;
	private const float MX = 20000f;
	private const float MY = 20000f;
	private const float MZ = 5000f;
	private const float M_FACTOR = 1.000f;
	private const float FRONT_TRACK = 58.000f;
	private const float REAR_TRACK = 58.000f;
	private const float WHEELBASE = 90.000f;
	private const float FRONTAL_AREA = 19.000f;
	private const float DRAG = 0.4f;
	private const float DRAG_LAT = 0.900f;
	private const float DRAG_VERT = 2.000f;
	private const float SPOILER_SIDEWAYS_DRAG = 0.000f;
	/// <summary>
	/// Front spoiler lift range before scaling. MakeChassis turns it into fspoiler_lift = (-0.115,
	/// -0.345), so the larger magnitude sits in the second component.
	/// </summary>
	private const float SPOILER_LIFT_FRONT_MIN = 50.000f; 
	private const float SPOILER_LIFT_FRONT_MAX = 150.000f;
	private const float SPOILER_DRAG_FRONT_MIN = 0.0175f;
	private const float SPOILER_DRAG_FRONT_MAX = 0.050f;
	private const float SPOILER_FRONT_HEIGHT = 24.000f;
	private const float SPOILER_FRONT_AXLE_OFFSET = 0.000f;
	/// <summary>
	/// Rear counterpart, scaled to rspoiler_lift = (-0.345, -0.69).
	/// </summary>
	private const float SPOILER_LIFT_REAR_MIN = 150.000f;
	private const float SPOILER_LIFT_REAR_MAX = 300.000f; 
	private const float SPOILER_DRAG_REAR_MIN = 0.050f;
	private const float SPOILER_DRAG_REAR_MAX = 0.150f;
	private const float SPOILER_REAR_HEIGHT = 70.000f;
	private const float SPOILER_REAR_AXLE_OFFSET = 0.000f;
	private const float FUEL_CAPACITY = 32.000f;
	private const float MODEL_OFFSET = 3.000f;
	private const float FRICT_K1 = 1.46f;
	private const float FRICT_K2 = 1.25f;
	private const float STIFF_LONG = 1.600f;
	private const float FRICT_LONG = 1.600f;
	private const float MAGIC_B = 0.7f;
	private const float MAGIC_C = 1.0f;
	private const float MAGIC_D = 1.0f;
	private const float MAGIC_E = 0.0f;
	private const float FRONT_CASTER = 20.000f;
	private const float FRONT_LEFT_TIRE_DIAMETER = 27.000f;
	private const float FRONT_RIGHT_TIRE_DIAMETER = 27.000f;
	private const float REAR_LEFT_TIRE_DIAMETER = 29.900f;
	private const float REAR_RIGHT_TIRE_DIAMETER = 29.900f;
	/// <summary>
	/// Read only as the upper end of the rear axle's stagger range, giving (0, 12). The front axle
	/// keeps stagger at (0, 0).
	/// </summary>
	private const float REAR_STAGGER = 12.000f;
	/// <summary>
	/// These paired limits become Point2D ranges on the axles: ride is (12, 14) in front and (12,
	/// 17) at the rear. Keeping each MIN at or below its MAX keeps those ranges ordered.
	/// </summary>
	private const float FRONT_RIDE_MIN = 12.000f;
	private const float FRONT_RIDE_MAX = 14.000f;
	private const float FRONT_RC_HEIGHT = 7.000f;
	private const float FRONT_SPRING_MIN = 200.000f;
	private const float FRONT_SPRING_MAX = 400.000f;
	private const float REAR_RIDE_MIN = 12.000f;
	private const float REAR_RIDE_MAX = 17.000f;
	private const float REAR_RC_HEIGHT = 7.000f;
	private const float REAR_SPRING_MIN = 200.000f;
	private const float REAR_SPRING_MAX = 400.000f; 
	private const float BUMP_MIN = 100.000f;
	private const float BUMP_MAX = 200.000f;
	private const float REBOUND_MIN = 100.000f;
	private const float REBOUND_MAX = 200.000f;
	private const float FRONT_RUBBER_HEIGHT = 1.000f;
	private const float FRONT_RUBBER_RATE = 100.000f;
	private const float REAR_RUBBER_HEIGHT = 1.000f;
	private const float REAR_RUBBER_RATE = 100.000f;
	private const float FRONT_SWAY_MIN = 50.000f;
	private const float FRONT_SWAY_MAX = 250.000f;
	private const float FRONT_ANTI_PITCH = 0.000f;
	private const float REAR_ANTI_PITCH = 0.000f;
	private const float GRIP_FADE = 0.5f;
	private const float GRIP_FADE_START = 8.0f;
	private const float GRIP_FADE_STOP = 14.0f;
	/// <summary>
	/// Copied into Engine.ui_damage_redline; at 9120 it sits 400 above the engine's redline of
	/// 8720.
	/// </summary>
	private const float UI_DAMAGE_REDLINE = 9120.0f; 

	/// <summary>
	/// Returns a new Point3D on each call, so each Chassis built by MakeChassis gets its own head
	/// position.
	/// </summary>
	private static Point3D GetHeadPos()
	{   
		//driver placeholder
		Point3D cur_head = new Point3D(-17.460f, 25.6f, -35f);
		return cur_head;
	}

	/// <summary>
	/// Fixed -5 copied into Chassis.netcar_cm_height_adjust, next to cm_height, which
	/// CENTER_OF_MASS sets to 5.
	/// </summary>
	private static float GetNetCarCenterOfMassAdjustment() {
		return -5f;
	}

	/// <summary>
	/// Public and static, so the value can be read without an instance; MakeChassis copies the same
	/// 0.3 into intercar_friction.
	/// </summary>
	public static float GetIntercarFriction()
	{
		return 0.3f;
	}
	 
	string ICarPhysicsData.FriendlyName() 
	{
		return "ChassisTemp";
	}

	Chassis ICarPhysicsData.MakeChassis()
	{
		// Builds a fresh Chassis on each call. The lift fields are pre-multiplied by
		// DOWNFORCE_UNIT, while the spoiler drag ranges pass through unscaled. wheel_lock,
		// head_pitch, the four max_arm_y values and the extents box are literals set only here.
		return new Chassis()
		{
			mass = MASS, 
			mx = MX, 
			my = MY, 
			mz = MZ, 
			ftrack = FRONT_TRACK, 
			rtrack = REAR_TRACK, 
			wheelbase = WHEELBASE, 
			cm_height = CENTER_OF_MASS,
			netcar_cm_height_adjust = GetNetCarCenterOfMassAdjustment(),
			wheel_lock = new Point2D(0.0f, 45.0f),
			fuel_capacity = FUEL_CAPACITY,
			frontal_area = FRONTAL_AREA,
			drag = DRAG,
			lat_drag = DRAG_LAT,
			vert_drag = DRAG_VERT,
			front_lift = FRONT_DOWNFORCE * DOWNFORCE_UNIT,
			rear_lift = REAR_DOWNFORCE * DOWNFORCE_UNIT,
			fspoiler_pos = new Point3D(0.0f, SPOILER_FRONT_HEIGHT, 0.0f),
			rspoiler_pos = new Point3D(0.0f, SPOILER_REAR_HEIGHT, 0.0f),
			fspoiler_lift = new Point2D(SPOILER_LIFT_FRONT_MIN * DOWNFORCE_UNIT, SPOILER_LIFT_FRONT_MAX * DOWNFORCE_UNIT),
			fspoiler_drag = new Point2D(SPOILER_DRAG_FRONT_MIN, SPOILER_DRAG_FRONT_MAX),
			rspoiler_lift = new Point2D(SPOILER_LIFT_REAR_MIN * DOWNFORCE_UNIT, SPOILER_LIFT_REAR_MAX * DOWNFORCE_UNIT),
			rspoiler_drag = new Point2D(SPOILER_DRAG_REAR_MIN, SPOILER_DRAG_REAR_MAX),
			fspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG, 
			rspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG,
			intercar_friction = GetIntercarFriction(),
			model_offset = new Point3D(0.0f, MODEL_OFFSET, 0.0f),
			head_pos = GetHeadPos(),
			head_pitch = 0,
			max_arm_y_lf = 10,
			max_arm_y_lr = 10,
			max_arm_y_rf = 10,
			max_arm_y_rr = 10,
			min_extents = new Point3D(-0.99509215f, -0.130374384f, -2.1052663f),
			max_extents = new Point3D(0.9991443f, 2.244308f, 1.776521f),
		};
	}

	/// <summary>
	/// Adds nothing, so MakePhysicsVAL's collection for this car holds only its seven standard
	/// objects.
	/// </summary>
	void ICarPhysicsData.AddExtraObjects(CValueFileObjectCollection dst)
	{}

	/// <summary>
	/// Peak torque of 720 at 3500 rpm comes well before peak power of 903 at 8250 rpm. The redline
	/// of 8720 leaves 470 rpm above the power peak, and cold_idle_speed of 1500 is above the normal
	/// idle of 800.
	/// </summary>
	Engine ICarPhysicsData.MakeEngine() 
	{
		return new Engine() 
		{
			power_max = 903.0f, //hp		
			power_rpm = 8250.0f, //rpm at which maximum power is produced.
			torque_max = 720.0f, // ft lbs
			torque_rpm = 3500.0f, // rpm at which maximum torque is produced.
			redline = 8720.0f,
			ui_damage_redline = UI_DAMAGE_REDLINE,
			idle_speed = 800.0f,
			inertia = 10f,
			drag = 0.045f,
			fuel_consumption = 0.0032533333f,
			cold_idle_speed = 1500f,
			engine_temp = 180,
			oil_pressure = new Point3D(15,10,60),
	 	};
	}
	
	/// <summary>
	/// A single gear with torque_balance 1.0; clutch_torque and clutch_rpm are the only clutch
	/// settings given.
	/// </summary>
	Transmission ICarPhysicsData.MakeTransmission()
	{
		return new Transmission() 
		{
			num_gears = 1,
			inertia = 0.5f,
			drag = 0.0001f,
			torque_balance = 1.0f,
			fstiff = 10.0f,
			rstiff = 10.0f,
			cstiff = 0.0f,
			clutch_torque = 1600.0f, 
			clutch_rpm = 400f,
		};
	}

	/// <summary>
	/// Common base for both axle builders. It returns a new Axle on each call, so the front and
	/// rear edits never share an object. Fields the builders do not overwrite keep these defaults
	/// on both axles, such as brake_force (0, 3000), bump, rebound, the magic values and the
	/// friction curve values.
	/// </summary>
	private static Axle make_default_axle()
	{
		return new Axle()
		{
			anti_pitch = 0.1f,
			aspect = 54.5f,
			brake_force = new Point2D(0.0f, 3000.0f),
			bump = new Point2D(100.0f, 200.0f),
			bump_camber = -0.2f,
			bump_toe = -0.4f,
			camber = new Point2D(0.00f , 0.00f),
			camber_grip = 0.090f,
			camber_peak = 5.000f,
			camber_stiff = 0.065f,
			caster = 20.0f,
			compliance_camber = 0.6f,
			compliance_steer = 0.0f,
			damage_impulse = 0.5f,
			frict_k1 = FRICT_K1,
			frict_k2 = FRICT_K2,
			frict_load1 = 800f,
			frict_load2 = 2000f, 
			friction = 10.000f,
			grip_fade = 0.5f,
			grip_fade_start = 8.0f,
			grip_fade_stop = 14.0f,
			long_frict = FRICT_LONG,
			long_stiff = STIFF_LONG,
			magic_b = MAGIC_B,
			magic_c = 1,
			magic_d = 1,
			magic_e = 0,
			mass = FRONT_CASTER,
			moment = 350f,
			rate = new Point2D(200f, 400f),
			rc_height = 7.00f,
			rebound = new Point2D(100.00f, 200.00f),
			ref_width = 355.000f,
			removal_impulse = 0.6f,
			resistance = 0.11f,
			ride = new Point2D(12.000f , 14.000f),
			rubber_height = 1.000f,
			rubber_rate = 100.000f,
			solid_axle = false,
			stagger = new Point2D(0.000f , 0.000f),
			stiff_c1 = 102f,
			stiff_c2 = 158.00f,
			stiff_load1 = 800,
			stiff_load2 = 2000,
			sway = new Point2D(50.000f , FRONT_SWAY_MAX), 
			tire_diameter = 28.5f,
			toe = new Point2D(-4.000f , 4.000f),
			torque_steer = 0.000f,
			trackbar_split = 0.000f,    
			width = 355.000f,
		};
	}

	/// <summary>
	/// Applies the front overrides on top of the default axle. Caster comes from FRONT_CASTER, and
	/// the per-side tire diameters of 27 are set here while the default tire_diameter of 28.5 stays
	/// in place.
	/// </summary>
	Axle ICarPhysicsData.MakeFrontAxle()
	{ 
		    Axle axle = make_default_axle();
		    axle.anti_pitch = FRONT_ANTI_PITCH;
		    axle.aspect = 54.5f;
		    axle.bump_camber = 0.0f;
		    axle.bump_toe = 0;
		    axle.camber = new Point2D(0.00f , 0.00f);
		    axle.camber_grip = 0.090f;
		    axle.camber_stiff = 0.065f;
		    axle.caster = FRONT_CASTER;
		    axle.compliance_camber = 0.0f;
		    axle.extra_rightside_ride_height = 0f;
		    axle.ltire_diameter = FRONT_LEFT_TIRE_DIAMETER;
		    axle.mass = FRONT_CASTER;
		    axle.rate = new Point2D(FRONT_SPRING_MIN, FRONT_SPRING_MAX);
		    axle.rc_height = FRONT_RC_HEIGHT;
		    axle.ride = new Point2D(FRONT_RIDE_MIN, FRONT_RIDE_MAX);
		    axle.rtire_diameter = FRONT_RIGHT_TIRE_DIAMETER;
		    axle.rubber_height = FRONT_RUBBER_HEIGHT;
		    axle.rubber_rate = FRONT_RUBBER_RATE;
		    axle.solid_axle = false;
		    axle.stagger = new Point2D(0.000f , 0.000f);
		    axle.stiff_c1 = 102f;
		    axle.stiff_c2 = 158f;
		    axle.sway = new Point2D(FRONT_SWAY_MIN, FRONT_SWAY_MAX);
		    axle.toe = new Point2D(-4.000f , 4.000f);
		    axle.torque_steer = 0.000f;
		    axle.extra_rightside_ride_height = 0.000f;
		    return axle;
	}

	/// <summary>
	/// Differs from the front mainly by solid_axle set to true, zero caster, a stagger range of (0,
	/// 12) and a narrower toe range of (-0.5, 0.5). It also uses sway (0, 50), aspect 51.7 and
	/// larger 29.9 tires.
	/// </summary>
	Axle ICarPhysicsData.MakeRearAxle() 
	{
		Axle axle = make_default_axle();
		axle.anti_pitch = REAR_ANTI_PITCH;
		axle.aspect = 51.700f;
		axle.bump_camber = 0.0f;
		axle.bump_toe = 0;
		axle.camber = new Point2D(0.00f , 0.00f);
		axle.camber_grip = 0.090f;
		axle.camber_stiff = 0.065f;
		axle.caster = 0;
		axle.compliance_camber = 0.0f;
		axle.extra_rightside_ride_height = 0f;
		axle.ltire_diameter = REAR_LEFT_TIRE_DIAMETER;
		axle.mass = 24.0f;
		axle.rate = new Point2D(REAR_SPRING_MIN, REAR_SPRING_MAX);
		axle.rc_height = REAR_RC_HEIGHT;
		axle.ride = new Point2D(REAR_RIDE_MIN, REAR_RIDE_MAX);
		axle.rtire_diameter = REAR_RIGHT_TIRE_DIAMETER;
		axle.rubber_height = REAR_RUBBER_HEIGHT;
		axle.rubber_rate = REAR_RUBBER_RATE;
		axle.solid_axle = true;
		axle.stagger = new Point2D(0.000f, REAR_STAGGER);
		axle.stiff_c1 = 103.200f;
		axle.stiff_c2 = 157.700f;
		axle.sway = new Point2D(0.000f , 50.000f);
		axle.toe = new Point2D(-0.500f , 0.500f);
		axle.torque_steer = 0.000f;
		axle.trackbar_split = 0.000f;
		axle.extra_rightside_ride_height = 0.000f;
		return axle;
	}

	/// <summary>
	/// Casting this to ICarPhysicsData is needed because explicitly implemented members cannot be
	/// called by name on the class itself. The lite rear axle therefore carries the same values as
	/// the full one but is built as a separate object.
	/// </summary>
	Axle ICarPhysicsData.MakeLiteRearAxle()
	{
		return ((ICarPhysicsData)this).MakeRearAxle();
	}

	/// <summary>
	/// Same pattern for the front axle.
	/// </summary>
	Axle ICarPhysicsData.MakeLiteFrontAxle()
	{		
		return ((ICarPhysicsData)this).MakeFrontAxle();		
	}

	/// <summary>
	/// Starts from the shared defaults at (0, 1.12, 0.127) and shifts each camera. The hood camera
	/// ends at y 0.895, z -0.173 with fov 60; the alternate hood camera ends at y 0.94, z -0.673
	/// with fov 50.
	/// </summary>
	List<FixedOnCarCamera> ICarPhysicsData.GetFixedOnCarCameras() 
	{
		List<FixedOnCarCamera> cams = new List<FixedOnCarCamera>();

		FixedOnCarCamera c0  = FixedOnCarCamera.GetDefaultHoodCamera();
		c0.pos.x = c0.pos.x + 0f;
		c0.pos.y = c0.pos.y - 0.225f;		
		c0.pos.z = c0.pos.z - 0.3f;
		c0.fov = 60;
		cams.Add(c0);
		
		FixedOnCarCamera c1 = FixedOnCarCamera.GetDefaultAltHoodCamera();
		c1.pos.x = c1.pos.x + 0f;
		c1.pos.y = c1.pos.y - 0.18f;		
		c1.pos.z = c1.pos.z - 0.8f;
		c1.fov = 50;
		cams.Add(c1);
		
		return cams;
	}

	/// <summary>
	/// One near chase camera: adding MAGIC_B raises extra_height from 0 to 0.7, and look_height
	/// goes from 1.6 to 1.95.
	/// </summary>
	List<ChaseCamera> ICarPhysicsData.GetChaseCameras() 
	{
		List<ChaseCamera> cams = new List<ChaseCamera>();
		ChaseCamera c0 = ChaseCamera.GetDefaultNearChase();
		c0.extra_height += MAGIC_B;
		c0.look_height += 0.35f;
		cams.Add(c0);
		return cams;
	}

	/// <summary>
	/// Seven cameras, each given a position, rotation, fov, look range and which car graphics to
	/// draw. Five use Shell, which turns on show_car_shell, and two use None, which hides both
	/// cockpit and shell. Three allow a look range of -25 to 25, and the other four use 0 for both
	/// ends.
	/// </summary>
	List<OnCarTVCamera> ICarPhysicsData.GetOnCarTVCameras() 
	{
		return new List<OnCarTVCamera>()
		{
			new OnCarTVCamera( new Point3D(0.0f, 2.0f, -1.25f), new Point3D(10.0f, 0, 0), 70, -25.0f, 25.0f, OnCarTVCamera.CarGFX.Shell ),
			new OnCarTVCamera( new Point3D(0.0f, 0.2f, 1.25f),new Point3D(0, 0, 0),70, -25.0f, 25.0f, OnCarTVCamera.CarGFX.None ),
			new OnCarTVCamera( new Point3D(0.0f, 0.9f, -0.5f), new Point3D(0, 0, 0),45, 0, 0, OnCarTVCamera.CarGFX.Shell ),
			new OnCarTVCamera( new Point3D(-0.2f, 0.5f, -1.7f),new Point3D(0, 180, 0),75, -25.0f, 25.0f, OnCarTVCamera.CarGFX.None ),
			new OnCarTVCamera( new Point3D(-0.6f, 0.68f, -3), new Point3D(0, 0, 10),60, 0, 0, OnCarTVCamera.CarGFX.Shell ),
			new OnCarTVCamera( new Point3D(-0.8f, 0.65f, 2.0f), new Point3D(-4.0f, 180.0f, 15.0f),45, 0, 0, OnCarTVCamera.CarGFX.Shell ),
			new OnCarTVCamera( new Point3D(-0.65f, 0.32f, -1.1f), new Point3D(0, -10, 10),50, 0, 0, OnCarTVCamera.CarGFX.Shell )
		};
	}
}
