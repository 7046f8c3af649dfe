/// <summary>
/// Supplies one car's fixed tuning data (chassis, engine, transmission, axles and camera layouts)
/// through the explicit PhysicsObjects.ICarPhysicsData implementation. The class has no instance
/// state: each Make and Get method builds a new object from constants and literals, so calls may
/// come in any order and repeat freely. Both axle builders start from make_default_axle and
/// overwrite selected fields, so any field they leave alone keeps its default. The lite axle
/// methods hand back the same result as the full ones. Because every member is an explicit
/// interface implementation, callers reach them only through an ICarPhysicsData reference.
/// </summary>
internal class Sprint305Chassis : PhysicsObjects.ICarPhysicsData
{
    /// <summary>
    /// Holds the same -0.0023 factor that MakeChassis writes as a literal when scaling the
    /// downforce constants into lift values. Changing this constant alone therefore leaves
    /// front_lift and rear_lift as they are.
    /// </summary>
    private const float DOWNFORCE_UNIT = -0.0023f;

    /// <summary>
    /// MakeChassis scales this into front_lift: 600 × -0.0023 = -1.38, a negative lift.
    /// </summary>
    private const float FRONT_DOWNFORCE = 600f;

    /// <summary>
    /// MakeChassis scales this the same way into rear_lift: 800 × -0.0023 = -1.84, so the rear gets
    /// the larger negative lift.
    /// </summary>
    private const float REAR_DOWNFORCE = 800f;

    private const float CENTER_OF_MASS = 5f;

    private const float MASS = 1500f;

    private const float MX = 20000f;

    private const float MY = 20000f;

    private const float MZ = 5000f;

    private const float M_FACTOR = 1f;

    private const float FRONT_TRACK = 58f;

    private const float REAR_TRACK = 58f;

    private const float WHEELBASE = 90f;

    private const float FRONTAL_AREA = 19f;

    private const float DRAG = 0.4f;

    private const float DRAG_LAT = 0.9f;

    private const float DRAG_VERT = 2f;

    private const float SPOILER_SIDEWAYS_DRAG = 0f;

    /// <summary>
    /// These zero spoiler lift and drag bounds match the zero pairs MakeChassis writes for
    /// fspoiler_lift, fspoiler_drag, rspoiler_lift and rspoiler_drag.
    /// </summary>
    private const float SPOILER_LIFT_FRONT_MIN = 0f;

    private const float SPOILER_LIFT_FRONT_MAX = 0f;

    private const float SPOILER_DRAG_FRONT_MIN = 0f;

    private const float SPOILER_DRAG_FRONT_MAX = 0f;

    /// <summary>
    /// MakeChassis reads this as the y of fspoiler_pos, giving (0, 24, 0).
    /// </summary>
    private const float SPOILER_FRONT_HEIGHT = 24f;

    private const float SPOILER_FRONT_AXLE_OFFSET = 0f;

    private const float SPOILER_LIFT_REAR_MIN = 0f;

    private const float SPOILER_LIFT_REAR_MAX = 0f;

    private const float SPOILER_DRAG_REAR_MIN = 0f;

    private const float SPOILER_DRAG_REAR_MAX = 0f;

    /// <summary>
    /// MakeChassis reads this as the y of rspoiler_pos, giving (0, 70, 0).
    /// </summary>
    private const float SPOILER_REAR_HEIGHT = 70f;

    private const float SPOILER_REAR_AXLE_OFFSET = 0f;

    private const float FUEL_CAPACITY = 32f;

    private const float MODEL_OFFSET = 3f;

    private const float FRICT_K1 = 1.46f;

    private const float FRICT_K2 = 1.25f;

    private const float STIFF_LONG = 1.6f;

    private const float FRICT_LONG = 1.6f;

    private const float MAGIC_B = 0.7f;

    private const float MAGIC_C = 1f;

    private const float MAGIC_D = 1f;

    private const float MAGIC_E = 0f;

    private const float FRONT_CASTER = 20f;

    private const float FRONT_TIRE_STIFF_F = 1f;

    private const float FRONT_CAMBER_STIFF_F = 1.3f;

    private const float REAR_CASTER = 0f;

    private const float REAR_TIRE_STIFF_F = 1f;

    private const float REAR_CAMBER_STIFF_F = 1.3f;

    private const float FRONT_LEFT_TIRE_DIAMETER = 27f;

    private const float FRONT_RIGHT_TIRE_DIAMETER = 27f;

    /// <summary>
    /// MakeRearAxle reads this constant for both the left and right rear diameters. The right-side
    /// constant holds the same 29.9, so the two rear tires come out equal.
    /// </summary>
    private const float REAR_LEFT_TIRE_DIAMETER = 29.9f;

    private const float REAR_RIGHT_TIRE_DIAMETER = 29.9f;

    /// <summary>
    /// Matches the second value of the rear axle's stagger pair, (0, 12). The front axle keeps (0,
    /// 0).
    /// </summary>
    private const float REAR_STAGGER = 12f;

    /// <summary>
    /// The front ride range (12, 14) and rear range (12, 17) written in the axle builders carry the
    /// same values as these min and max constants.
    /// </summary>
    private const float FRONT_RIDE_MIN = 12f;

    private const float FRONT_RIDE_MAX = 14f;

    private const float FRONT_RC_HEIGHT = 7f;

    private const float FRONT_SPRING_MIN = 200f;

    private const float FRONT_SPRING_MAX = 400f;

    private const float REAR_RIDE_MIN = 12f;

    private const float REAR_RIDE_MAX = 17f;

    private const float REAR_RC_HEIGHT = 7f;

    private const float REAR_SPRING_MIN = 200f;

    private const float REAR_SPRING_MAX = 400f;

    private const float BUMP_MIN = 100f;

    private const float BUMP_MAX = 200f;

    private const float REBOUND_MIN = 100f;

    private const float REBOUND_MAX = 200f;

    private const float FRONT_RUBBER_HEIGHT = 1f;

    private const float FRONT_RUBBER_RATE = 100f;

    private const float REAR_RUBBER_HEIGHT = 1f;

    private const float REAR_RUBBER_RATE = 100f;

    private const float FRONT_SWAY_MIN = 50f;

    private const float FRONT_SWAY_MAX = 250f;

    private const float FRONT_CAMBER_GRIP_F = 1f;

    private const float FRONT_TORQUE_STEER = 0f;

    private const float FRONT_COMPLIANCE_CAMBER = 0f;

    private const float FRONT_ANTI_PITCH = 0f;

    private const float FRONT_BUMP_CAMBER = 0f;

    private const float FRONT_BUMP_TOE = 0f;

    private const float REAR_CAMBER_GRIP_F = 1f;

    private const float REAR_TORQUE_STEER = 0f;

    private const float REAR_COMPLIANCE_CAMBER = 0f;

    private const float REAR_ANTI_PITCH = 0f;

    private const float REAR_BUMP_CAMBER = 0f;

    private const float REAR_BUMP_TOE = 0f;

    private const float COMPLIANCE_STEER = 0f;

    /// <summary>
    /// make_default_axle repeats these three grip-fade values as literals (0.5, 8, 14). Neither
    /// axle builder overrides them, so both axles use them.
    /// </summary>
    private const float GRIP_FADE = 0.5f;

    private const float GRIP_FADE_START = 8f;

    private const float GRIP_FADE_STOP = 14f;

    /// <summary>
    /// Sits 400 above the engine redline of 8720 set in MakeEngine.
    /// </summary>
    private const float UI_DAMAGE_REDLINE = 9120f;

    public Sprint305Chassis()
    {
    }

    private static CalmeNo.Point3D GetHeadPos()
    {
        // Builds a new Point3D on each call, so each chassis built by MakeChassis gets its own
        // head_pos value.
        return new CalmeNo.Point3D(-17.46f, 25.6f, -35f);
    }

    private static float GetNetCarCenterOfMassAdjustment()
    {
        // MakeChassis stores this as netcar_cm_height_adjust beside a cm_height of 5, so the two
        // have the same magnitude and opposite sign.
        return -5f;
    }

    private static float GetIntercarFriction()
    {
        return 0.3f;
    }
    string PhysicsObjects.ICarPhysicsData.FriendlyName()
    {
        // Returns a fixed string; the name does not depend on any of the data below.
        return "Sprint305";
    }
	
	PhysicsObjects.Chassis PhysicsObjects.ICarPhysicsData.MakeChassis()
	{
		// Most fields are literals that repeat the constants above (mass 1500, tracks 58,
		// wheelbase 90, fuel 32). Editing such a constant does not change the chassis. Only the
		// fields that read a constant follow it: lat_drag, the two lift products and the spoiler
		// heights. wheel_lock is fixed at (0, 45). min_extents and max_extents are the two
		// opposite corners of the car's bounding box.
		return new PhysicsObjects.Chassis
		{
			mass = 1500f,
			mx = 20000f,
			my = 20000f,
			mz = 5000f,
			ftrack = 58f,
			rtrack = 58f,
			wheelbase = 90f,
			cm_height = 5f,
			netcar_cm_height_adjust = Sprint305Chassis.GetNetCarCenterOfMassAdjustment(),
			wheel_lock = new CalmeNo.Point2D(0f, 45f),
			fuel_capacity = 32f,
			frontal_area = 19f,
			drag = 0.4f,
			lat_drag = DRAG_LAT,
			vert_drag = 2f,
			front_lift = -0.0023f * FRONT_DOWNFORCE,
			rear_lift = -0.0023f * REAR_DOWNFORCE,
			fspoiler_pos = new CalmeNo.Point3D(0f, SPOILER_FRONT_HEIGHT, 0f),
			rspoiler_pos = new CalmeNo.Point3D(0f, SPOILER_REAR_HEIGHT, 0f),
			fspoiler_lift = new CalmeNo.Point2D(-0f, -0f),
			fspoiler_drag = new CalmeNo.Point2D(0f, 0f),
			rspoiler_lift = new CalmeNo.Point2D(-0f, -0f),
			rspoiler_drag = new CalmeNo.Point2D(0f, 0f),
			fspoiler_sideways_drag = 0f,
			rspoiler_sideways_drag = 0f,
			intercar_friction = Sprint305Chassis.GetIntercarFriction(),
			model_offset = new CalmeNo.Point3D(0f, 3f, 0f),
			head_pos = Sprint305Chassis.GetHeadPos(),
			head_pitch = 0f,
			max_arm_y_lf = 10f,
			max_arm_y_lr = 10f,
			max_arm_y_rf = 10f,
			max_arm_y_rr = 10f,
			min_extents = new CalmeNo.Point3D(-0.9950883f, -0.1303747f, -2.105266f),
			max_extents = new CalmeNo.Point3D(0.9991481f, 1.184976f, 1.751781f)
		};
	}
	
	/// <summary>
	/// Leaves dst unchanged.
	/// </summary>
	void PhysicsObjects.ICarPhysicsData.AddExtraObjects(CValueFileObjectCollection dst)
	{
	}

    PhysicsObjects.Engine PhysicsObjects.ICarPhysicsData.MakeEngine()
    {
        // Torque peaks at 3500 rpm and power at 8250 rpm, both below the 8720 redline.
        // ui_damage_redline is read from UI_DAMAGE_REDLINE rather than written as a literal.
        return new PhysicsObjects.Engine
        {
            power_max = FRONT_DOWNFORCE,
            power_rpm = 8250f,
            torque_max = 500f,
            torque_rpm = 3500f,
            redline = 8720f,
            ui_damage_redline = UI_DAMAGE_REDLINE,
            idle_speed = REAR_DOWNFORCE,
            inertia = 10f,
            drag = 0.045f,
            fuel_consumption = 0.0032533333f,
            cold_idle_speed = MASS,
            engine_temp = 180f,
            oil_pressure = new CalmeNo.Point3D(15f, 10f, 60f)
        };
    }

    PhysicsObjects.Transmission PhysicsObjects.ICarPhysicsData.MakeTransmission()
    {
        // Describes a transmission with a single gear; cstiff is 0 while fstiff and rstiff are
        // both 10.
        return new PhysicsObjects.Transmission
        {
            num_gears = 1,
            inertia = 0.5f,
            drag = 0.0001f,
            torque_balance = 1f,
            fstiff = 10f,
            rstiff = 10f,
            cstiff = 0f,
            clutch_torque = 1600f,
            clutch_rpm = 400f
        };
    }

    private static PhysicsObjects.Axle make_default_axle()
    {
        // Returns a new, fully populated axle on each call, so the front and rear builders can
        // overwrite fields without affecting each other. Several fields come only from here,
        // because neither builder touches them: brake_force, bump, rebound, the friction and magic
        // coefficients, grip fade, resistance, width, ref_width and tire_diameter. Changing one of
        // these changes both axles.
        return new PhysicsObjects.Axle
        {
            anti_pitch = 0.1f,
            aspect = 54.5f,
            brake_force = new CalmeNo.Point2D(0f, 3000f),
            bump = new CalmeNo.Point2D(100f, 200f),
            bump_camber = -0.2f,
            bump_toe = -0.4f,
            camber = new CalmeNo.Point2D(0f, 0f),
            camber_grip = 0.09f,
            camber_peak = 5f,
            camber_stiff = 0.065f,
            caster = FRONT_CASTER,
            compliance_camber = 0.6f,
            compliance_steer = 0f,
            damage_impulse = 0.5f,
            frict_k1 = FRICT_K1,
            frict_k2 = FRICT_K2,
            frict_load1 = REAR_DOWNFORCE,
            frict_load2 = 2000f,
            friction = 10f,
            grip_fade = 0.5f,
            grip_fade_start = 8f,
            grip_fade_stop = 14f,
            long_frict = 1.6f,
            long_stiff = 1.6f,
            magic_b = MAGIC_B,
            magic_c = 1f,
            magic_d = 1f,
            magic_e = 0f,
            mass = 20f,
            moment = 350f,
            rate = new CalmeNo.Point2D(200f, 400f),
            rc_height = 7f,
            rebound = new CalmeNo.Point2D(100f, 200f),
            ref_width = 355f,
            removal_impulse = 0.6f,
            resistance = 0.11f,
            ride = new CalmeNo.Point2D(12f, 14f),
            rubber_height = 1f,
            rubber_rate = 100f,
            solid_axle = false,
            stagger = new CalmeNo.Point2D(0f, 0f),
            stiff_c1 = 102f,
            stiff_c2 = 158f,
            stiff_load1 = REAR_DOWNFORCE,
            stiff_load2 = 2000f,
            sway = new CalmeNo.Point2D(50f, 250f),
            tire_diameter = 28.5f,
            toe = new CalmeNo.Point2D(-4f, 4f),
            torque_steer = 0f,
            trackbar_split = 0f,
            width = 355f
        };
    }

    PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeFrontAxle()
    {
        // Many overrides restate the default value. The real changes are anti_pitch, bump_camber,
        // bump_toe and compliance_camber set to 0, plus per-side tire diameters of 27. Steering
        // caster stays at FRONT_CASTER, 20.
        PhysicsObjects.Axle axle = make_default_axle();
        axle.anti_pitch = 0f;
        axle.aspect = 54.5f;
        axle.bump_camber = 0f;
        axle.bump_toe = 0f;
        axle.camber = new CalmeNo.Point2D(0f, 0f);
        axle.camber_grip = 0.09f;
        axle.camber_stiff = 0.065f;
        axle.caster = FRONT_CASTER;
        axle.compliance_camber = 0f;
        axle.extra_rightside_ride_height = 0f;
        axle.ltire_diameter = FRONT_LEFT_TIRE_DIAMETER;
        axle.mass = FRONT_CASTER;
        axle.rate = new CalmeNo.Point2D(200f, 400f);
        axle.rc_height = 7f;
        axle.ride = new CalmeNo.Point2D(12f, 14f);
        axle.rtire_diameter = 27f;
        axle.rubber_height = 1f;
        axle.rubber_rate = 100f;
        axle.solid_axle = false;
        axle.stagger = new CalmeNo.Point2D(0f, 0f);
        axle.stiff_c1 = 102f;
        axle.stiff_c2 = 158f;
        axle.sway = new CalmeNo.Point2D(50f, 250f);
        axle.toe = new CalmeNo.Point2D(-4f, 4f);
        axle.torque_steer = 0f;
        axle.extra_rightside_ride_height = 0f;
        return axle;
    }
	
	PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeRearAxle()
	{
		// Differs from the default in several fields: aspect 51.7, a solid axle, caster 0, stagger
		// (0, 12), ride (12, 17) and sway (0, 50). It also narrows toe to -0.5 to 0.5, uses
		// stiffness coefficients 103.2 and 157.7, and sets the same zero pitch, bump and
		// compliance terms as the front.
		PhysicsObjects.Axle axle = make_default_axle();
		axle.anti_pitch = 0f;
		axle.aspect = 51.7f;
		axle.bump_camber = 0f;
		axle.bump_toe = 0f;
		axle.camber = new CalmeNo.Point2D(0f, 0f);
		axle.camber_grip = 0.09f;
		axle.camber_stiff = 0.065f;
		axle.caster = 0f;
		axle.compliance_camber = 0f;
		axle.extra_rightside_ride_height = 0f;
		axle.ltire_diameter = REAR_LEFT_TIRE_DIAMETER;
		axle.mass = SPOILER_FRONT_HEIGHT;
		axle.rate = new CalmeNo.Point2D(200f, 400f);
		axle.rc_height = 7f;
		axle.ride = new CalmeNo.Point2D(12f, 17f);
		axle.rtire_diameter = REAR_LEFT_TIRE_DIAMETER;
		axle.rubber_height = 1f;
		axle.rubber_rate = 100f;
		axle.solid_axle = true;
		axle.stagger = new CalmeNo.Point2D(0f, 12f);
		axle.stiff_c1 = 103.2f;
		axle.stiff_c2 = 157.7f;
		axle.sway = new CalmeNo.Point2D(0f, 50f);
		axle.toe = new CalmeNo.Point2D(-0.5f, 0.5f);
		axle.torque_steer = 0f;
		axle.trackbar_split = 0f;
		axle.extra_rightside_ride_height = 0f;
		return axle;
	}
	
	PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeLiteRearAxle()
	{
		// Explicit interface members can be called only through the interface, so this is first
		// taken as ICarPhysicsData. The lite rear axle is therefore identical to MakeRearAxle's
		// result.
		PhysicsObjects.ICarPhysicsData data = this;
		return data.MakeRearAxle();
	}

	PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeLiteFrontAxle()
	{
		// Same delegation as the lite rear axle: the result is exactly MakeFrontAxle's.
		PhysicsObjects.ICarPhysicsData data = this;
		return data.MakeFrontAxle();
	}
	
	System.Collections.Generic.List<PhysicsObjects.FixedOnCarCamera> PhysicsObjects.ICarPhysicsData.GetFixedOnCarCameras()
	{
		System.Collections.Generic.List<PhysicsObjects.FixedOnCarCamera> cameras = new System.Collections.Generic.List<PhysicsObjects.FixedOnCarCamera>();

		// Starts from the library's default hood camera, lowers it by 0.225, moves it 0.3 along
		// negative z and sets fov to 60. The offsets are relative, so they shift with whatever the
		// default returns.
		PhysicsObjects.FixedOnCarCamera hood = PhysicsObjects.FixedOnCarCamera.GetDefaultHoodCamera();
		hood.pos.y -= 0.225f;
		hood.pos.z -= 0.3f;
		hood.fov = 60f;
		cameras.Add(hood);

		// Same relative adjustment for the alternate hood view: y down 0.18, z by -0.8, fov 50. It
		// is added second, after the hood camera.
		PhysicsObjects.FixedOnCarCamera altHood = PhysicsObjects.FixedOnCarCamera.GetDefaultAltHoodCamera();
		altHood.pos.y -= 0.18f;
		altHood.pos.z -= 0.8f;
		altHood.fov = 50f;
		cameras.Add(altHood);

		return cameras;
	}
	
	System.Collections.Generic.List<PhysicsObjects.ChaseCamera> PhysicsObjects.ICarPhysicsData.GetChaseCameras()
	{
		System.Collections.Generic.List<PhysicsObjects.ChaseCamera> cameras = new System.Collections.Generic.List<PhysicsObjects.ChaseCamera>();

		// Raises the default near chase by 0.7 and its look point by 0.35. It is the only chase
		// camera returned.
		PhysicsObjects.ChaseCamera nearChase = PhysicsObjects.ChaseCamera.GetDefaultNearChase();
		nearChase.extra_height += 0.7f;
		nearChase.look_height += 0.35f;
		cameras.Add(nearChase);

		return cameras;
	}
	
	System.Collections.Generic.List<PhysicsObjects.OnCarTVCamera> PhysicsObjects.ICarPhysicsData.GetOnCarTVCameras()
	{
		System.Collections.Generic.List<PhysicsObjects.OnCarTVCamera> cameras = new System.Collections.Generic.List<PhysicsObjects.OnCarTVCamera>();
		// Each TV camera gets a position, a second Point3D, three floats and a CarGFX choice of
		// Shell or None. The seven are added in a fixed order, which is the order callers see in
		// the returned list.
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(0f, 1.5f, -1.25f), new CalmeNo.Point3D(5f, 0f, 0f), 70f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(0f, 0.2f, 1.25f), new CalmeNo.Point3D(0f, 0f, 0f), 70f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.None));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(0f, 0.9f, -0.5f), new CalmeNo.Point3D(0f, 0f, 0f), 45f, 0f, 0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(-0.2f, 0.5f, -1.7f), new CalmeNo.Point3D(0f, 180f, 0f), 75f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.None));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(-0.6f, 0.68f, -3f), new CalmeNo.Point3D(0f, 0f, 10f), 60f, 0f, 0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(-0.8f, 0.65f, 2f), new CalmeNo.Point3D(-4f, 180f, 15f), 45f, 0f, 0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell));
		cameras.Add(new PhysicsObjects.OnCarTVCamera(new CalmeNo.Point3D(-0.65f, 0.32f, -1.1f), new CalmeNo.Point3D(0f, -10f, 10f), 50f, 0f, 0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell));
		return cameras;
	}
}
