/*
 * Supplies the physics, engine, drivetrain, axle and camera settings for one car through the
 * ICarPhysicsData interface. The constants at the top are plain numbers, and the Make methods turn
 * them into Chassis, Engine, Transmission and Axle objects, scaling some on the way. Both axles
 * start from one shared baseline axle and then overwrite the fields where front and rear differ.
 * Every member is an explicit interface implementation, so callers must hold an ICarPhysicsData
 * reference; each call builds and returns new objects and keeps no state between calls.
 */
using PhysicsObjects;

internal class Sprint410Chassis : ICarPhysicsData {
    #region Below Asphalt Cars
    const float DOWNFORCE_UNIT = -0.0023f; /* used in an expression to define a downforce coefficient based on downforce values in standard units */
    /// <summary>
    /// These raw downforce values become lift coefficients only when MakeChassis multiplies them by
    /// DOWNFORCE_UNIT: 500 gives -1.15 for the front and 700 gives -1.61 for the rear.
    /// </summary>
    const float FRONT_DOWNFORCE = 500;
    const float REAR_DOWNFORCE = 700;

    /// <summary>
    /// Feeds two chassis fields: cm_height takes 5 directly and the netcar adjustment takes its
    /// negation, -5, so changing this value moves both.
    /// </summary>
    const float CENTER_OF_MASS = 5;
    const float MASS = 1400;
    const float MX = 20000;
    const float MY = 20000;
    const float MZ = 5000;

    const float M_FACTOR = 1;

    const float FRONT_TRACK = 58;
    const float REAR_TRACK = 58;

    const float WHEELBASE = 90;

    const float FRONTAL_AREA = 19f;     /* square feet */
    const float DRAG = 0.4f;
    const float DRAG_LAT = 0.9f;
    const float DRAG_VERT = 2.0f;

    const float SPOILER_SIDEWAYS_DRAG = 0;        /* sideways proptional to vel^2. */
    /// <summary>
    /// Each MIN/MAX pair below becomes a Point2D of (min, max) in MakeChassis; the lift pairs are
    /// scaled by DOWNFORCE_UNIT there and the drag pairs are passed through unscaled.
    /// </summary>
    const float SPOILER_LIFT_FRONT_MIN = 50;
    const float SPOILER_LIFT_FRONT_MAX = 150;
    const float SPOILER_DRAG_FRONT_MIN = 0.0175f;
    const float SPOILER_DRAG_FRONT_MAX = 0.05f;
    const float SPOILER_FRONT_HEIGHT = 24;
    const float SPOILER_FRONT_AXLE_OFFSET = 0;   /* positive = this much in front of the axle */

    const float SPOILER_LIFT_REAR_MIN = 150;
    const float SPOILER_LIFT_REAR_MAX = 300;
    const float SPOILER_DRAG_REAR_MIN = 0.05f;
    const float SPOILER_DRAG_REAR_MAX = 0.15f;
    const float SPOILER_REAR_HEIGHT = 70;
    const float SPOILER_REAR_AXLE_OFFSET = 0;    /* positive = this much in front of the axle */

    const float FUEL_CAPACITY = 32.0f;
    const float MODEL_OFFSET = 3;
    const float FRICT_K1 = 1.46f;
    const float FRICT_K2 = 1.25f;
    const float STIFF_LONG = 1.6f;
    const float FRICT_LONG = 1.6f;

    const float MAGIC_B = 0.7f;
    const float MAGIC_C = 1;
    const float MAGIC_D = 1;
    const float MAGIC_E = 0;

    const float FRONT_CASTER = 20.0f;
    const float FRONT_TIRE_STIFF_F = 1.0f;
    const float FRONT_CAMBER_STIFF_F = 1.3f;
    const float REAR_CASTER = 0.0f;
    const float REAR_TIRE_STIFF_F = 1.0f;
    const float REAR_CAMBER_STIFF_F = 1.3f;

    /// <summary>
    /// The rear axle takes 29.9 for both tires against 27.0 at the front, and REAR_STAGGER becomes
    /// the upper end of the rear axle's stagger pair.
    /// </summary>
    const float FRONT_LEFT_TIRE_DIAMETER = 27.0f;
    const float FRONT_RIGHT_TIRE_DIAMETER = 27.0f;
    const float REAR_LEFT_TIRE_DIAMETER = 29.9f;
    const float REAR_RIGHT_TIRE_DIAMETER = 29.9f;
    const float REAR_STAGGER = 12.0f;

    const float FRONT_RIDE_MIN = 12;
    const float FRONT_RIDE_MAX = 14;
    const float FRONT_RC_HEIGHT = 7;
    const float FRONT_SPRING_MIN = 200;
    const float FRONT_SPRING_MAX = 400;
    const float REAR_RIDE_MIN = 12;
    const float REAR_RIDE_MAX = 17;
    const float REAR_RC_HEIGHT = 7;
    const float REAR_SPRING_MIN = 200;
    const float REAR_SPRING_MAX = 400;

    const float BUMP_MIN = 100;
    const float BUMP_MAX = 200;
    const float REBOUND_MIN = 100;
    const float REBOUND_MAX = 200;

    const float FRONT_RUBBER_HEIGHT = 1.0f;
    const float FRONT_RUBBER_RATE = 100.0f;
    const float REAR_RUBBER_HEIGHT = 1.0f;
    const float REAR_RUBBER_RATE = 100.0f;

    const float FRONT_SWAY_MIN = 50.0f;
    const float FRONT_SWAY_MAX = 250.0f;

    const float FRONT_CAMBER_GRIP_F = 1.0f;
    const float FRONT_TORQUE_STEER = 0.0f;
    const float FRONT_COMPLIANCE_CAMBER = 0.0f;
    const float FRONT_ANTI_PITCH = 0.0f;
    const float FRONT_BUMP_CAMBER = 0.0f;
    const float FRONT_BUMP_TOE = 0.0f;

    const float REAR_CAMBER_GRIP_F = 1.0f;
    const float REAR_TORQUE_STEER = 0.0f;
    const float REAR_COMPLIANCE_CAMBER = 0.0f;
    const float REAR_ANTI_PITCH = 0.0f;
    const float REAR_BUMP_CAMBER = 0.0f;
    const float REAR_BUMP_TOE = 0.0f;

    const float COMPLIANCE_STEER = 0.0f;

    const float GRIP_FADE = 0.5f;
    const float GRIP_FADE_START = 8.0f;
    const float GRIP_FADE_STOP = 14.0f;
    #endregion

    /// <summary>
    /// Sits 400 rpm above the engine's real redline of 8720, so the display limit is higher than
    /// the actual rpm limit.
    /// </summary>
    const float UI_DAMAGE_REDLINE = 9120;

    /// <summary>
    /// Returns a fixed point that MakeChassis stores as head_pos; each call builds a new Point3D.
    /// </summary>
    static CalmeNo.Point3D GetHeadPos() {
        return new CalmeNo.Point3D(-17.46f, 25.6f, -35.0f);
    }

    /// <summary>
    /// Negates CENTER_OF_MASS, giving -5 for the netcar centre-of-mass height adjustment.
    /// </summary>
    static float GetNetCarCenterOfMassAdjustment() {
        return -CENTER_OF_MASS;
    }
    /// <summary>
    /// Public and static, so other code can read the 0.3 value without an instance; MakeChassis
    /// copies it into intercar_friction.
    /// </summary>
    public static float GetIntercarFriction() { return  0.3f; }

    public Sprint410Chassis() {
    }

    /// <summary>
    /// The methods below implement ICarPhysicsData explicitly, so they can only be called through
    /// an interface reference, not through a Sprint410Chassis variable.
    /// </summary>
    string ICarPhysicsData.FriendlyName() {
        return "Sprint410";
    }

    /// <summary>
    /// Builds a new Chassis in one object initializer. The lift values here are signed
    /// coefficients, not the raw constants: front and rear lift are -1.15 and -1.61, the front
    /// spoiler lift range is (-0.115, -0.345) and the rear is (-0.345, -0.69). The netcar height
    /// adjust comes out as -5, and both spoilers share the sideways drag of 0.
    /// </summary>
    Chassis ICarPhysicsData.MakeChassis() {
        return new Chassis {
            mass = MASS,
            mx = MX,
            my = MY,
            mz = MZ,
            ftrack = FRONT_TRACK,
            rtrack = REAR_TRACK,
            wheelbase = WHEELBASE,
            cm_height = CENTER_OF_MASS,
            netcar_cm_height_adjust = GetNetCarCenterOfMassAdjustment(),

            wheel_lock = new CalmeNo.Point2D(0, 45),
            fuel_capacity = FUEL_CAPACITY,

            frontal_area = FRONTAL_AREA,

            drag = DRAG,
            lat_drag = DRAG_LAT,
            vert_drag = DRAG_VERT,

            front_lift = DOWNFORCE_UNIT * FRONT_DOWNFORCE,
            rear_lift = DOWNFORCE_UNIT * REAR_DOWNFORCE,

            fspoiler_pos = new CalmeNo.Point3D(0, SPOILER_FRONT_HEIGHT, 0),
            rspoiler_pos = new CalmeNo.Point3D(0, SPOILER_REAR_HEIGHT, 0),

            fspoiler_lift = new CalmeNo.Point2D(
                DOWNFORCE_UNIT * SPOILER_LIFT_FRONT_MIN,
                DOWNFORCE_UNIT * SPOILER_LIFT_FRONT_MAX),

            fspoiler_drag = new CalmeNo.Point2D(
                SPOILER_DRAG_FRONT_MIN,
                SPOILER_DRAG_FRONT_MAX),

            rspoiler_lift = new CalmeNo.Point2D(
                DOWNFORCE_UNIT * SPOILER_LIFT_REAR_MIN,
                DOWNFORCE_UNIT * SPOILER_LIFT_REAR_MAX),

            rspoiler_drag = new CalmeNo.Point2D(
                SPOILER_DRAG_REAR_MIN,
                SPOILER_DRAG_REAR_MAX),

            fspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG,
            rspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG,

            intercar_friction = GetIntercarFriction(),

            model_offset = new CalmeNo.Point3D(0, MODEL_OFFSET, 0),

            head_pos = GetHeadPos(),

            head_pitch = 0f,

            max_arm_y_lf = 10.0f,
            max_arm_y_lr = 10.0f,
            max_arm_y_rf = 10.0f,
            max_arm_y_rr = 10.0f,

            min_extents = new CalmeNo.Point3D(-0.9950922f, -0.1303744f, -2.105266f),
            max_extents = new CalmeNo.Point3D(0.9991443f, 2.244308f, 1.776521f)
        };
    }

    /// <summary>
    /// Adds nothing to dst, so this car registers no extra value-file objects.
    /// </summary>
    void ICarPhysicsData.AddExtraObjects(CValueFileObjectCollection dst) {
    }

    /// <summary>
    /// Peak torque of 720 comes at 3500 rpm and peak power of 903 at 8250 rpm, both below the 8720
    /// redline. The display limit is the separate UI_DAMAGE_REDLINE constant.
    /// </summary>
    Engine ICarPhysicsData.MakeEngine() {
        return new Engine {
        power_max = 903.0f,
        power_rpm = 8250.0f,  /* rpm */
        torque_max = 720.0f,
        torque_rpm = 3500.0f,  /* rpm at maximum torque */
        redline = 8720.0f,  /* maximum rpm */
                    
        ui_damage_redline = UI_DAMAGE_REDLINE,  /* the numeric redline at which the display appears to break down */

        idle_speed = 800.0f,  /* rpm */
        inertia = 10.0f,  /* Kg * s^2 */
        drag = 0.045f,

        fuel_consumption = 0.0032533333f,
        cold_idle_speed = 1500.0f,    /* rpm */
        engine_temp = 180.0f,

        oil_pressure = new CalmeNo.Point3D(15, 10, 60)     /* psi (x = pressure rpm, y = min pressure, z = max(ideal) pressure) */
        };
    }

    /// <summary>
    /// num_gears is 1, and torque_balance 1.0 sends all engine torque to the rear axle, so the
    /// front differential stiffness has no drive torque to act on.
    /// </summary>
    Transmission ICarPhysicsData.MakeTransmission() {
        return new Transmission {
        num_gears = 1,
        inertia = 0.5f,
        drag = 0.0001f,

        torque_balance = 1.0f,  /* rear vs front. 1.0 = full rear drive, 0.0 = full frontdrive => both wheels will be loaded by engine torque */

        fstiff = 10.0f,  /* front limited slip diff */
        rstiff = 10.0f,  /* rear limited slip diff */
        cstiff = 0.00f,      /* center diff */

        clutch_torque = 1.6e3f,  /* Newton Meters (but purely ornamental in hands-off mode) */
        clutch_rpm = 4e2f,  /* rpm */
        };
    }

    /// <summary>
    /// Baseline axle shared by MakeFrontAxle and MakeRearAxle; each call returns a fresh Axle, so
    /// the overrides on one axle do not reach the other. Any field set here and not overwritten
    /// later carries through to both axles unchanged, for example brake_force (0, 3000), width and
    /// ref_width 355, tire_diameter 28.5, the magic_b to magic_e values and the friction and
    /// stiffness load points of 800 and 2000. This method does not set ltire_diameter,
    /// rtire_diameter or extra_rightside_ride_height; both axle methods set those.
    /// </summary>
    private static Axle make_default_axle()
    {
        return new Axle {
            anti_pitch = 0.1f,
            aspect = 54.5f,
            brake_force = new CalmeNo.Point2D(0, 3e3f),
            bump = new CalmeNo.Point2D(100, 200),
            bump_camber = -0.2f,
            bump_toe = -0.4f,
            camber = new CalmeNo.Point2D(0, 0), /* camber isn't used above the factory setting */
            camber_grip = 0.09f, /* g's */
            camber_peak = 5.0f,
            camber_stiff = 0.065f,
            caster = FRONT_CASTER,
            compliance_camber = 0.6f,
            compliance_steer = COMPLIANCE_STEER,
            damage_impulse = 0.5f, /* quanta */
            
            frict_k1 = FRICT_K1,
            frict_k2 = FRICT_K2,
            frict_load1 = 800,
            frict_load2 = 2000,

            friction = 10.0f,
            grip_fade = GRIP_FADE,
            grip_fade_start = GRIP_FADE_START,
            grip_fade_stop = GRIP_FADE_STOP,
            long_frict = FRICT_LONG,
            long_stiff = STIFF_LONG,
            magic_b = MAGIC_B,
            magic_c = MAGIC_C,
            magic_d = MAGIC_D,
            magic_e = MAGIC_E,

            mass = FRONT_CASTER,
            moment = 350,
            rate = new CalmeNo.Point2D(200, 400),
            rc_height = 7f,
            rebound = new CalmeNo.Point2D(BUMP_MIN, BUMP_MAX),
            ref_width = 355,
            removal_impulse = 0.6f, /* quanta */
            resistance = 0.11f,
            ride = new CalmeNo.Point2D(12, 14),
            rubber_height = FRONT_RUBBER_HEIGHT,
            rubber_rate = FRONT_RUBBER_RATE,
            solid_axle = false,
            stagger = new CalmeNo.Point2D(0, 0),
            stiff_c1 = 102f,
            stiff_c2 = 158f,
            stiff_load1 = 800,   /* pounds */
            stiff_load2 = 2000, /* pounds */
            sway = new CalmeNo.Point2D(FRONT_SWAY_MIN, FRONT_SWAY_MAX),
            tire_diameter = 28.5f,                                  
            toe = new CalmeNo.Point2D(-4, 4),
            torque_steer = 0.0f,
            trackbar_split = 0.0f,

            width = 355,
        };
    }

    Axle ICarPhysicsData.MakeFrontAxle() {

        // Starts from the shared baseline and then replaces the front-specific fields. Several
        // assignments here write the value the baseline already holds, such as aspect, camber,
        // camber_grip, stiff_c1 and sway, so only the differing ones change the result.
        Axle axle = make_default_axle();

        // Anti-pitch, bump camber, bump toe and compliance camber all drop to 0 here, replacing
        // the baseline's 0.1, -0.2, -0.4 and 0.6.
        axle.anti_pitch = FRONT_ANTI_PITCH;

        axle.aspect = 54.5f;
        axle.bump_camber = FRONT_BUMP_CAMBER;
        axle.bump_toe = FRONT_BUMP_TOE;

        axle.camber = new CalmeNo.Point2D(0, 0); /* camber isn't used above the factory setting */
        axle.camber_grip = 0.09f;                     /* g's */ 
        axle.camber_stiff = 0.065f;
        axle.caster = FRONT_CASTER;
        axle.compliance_camber = FRONT_COMPLIANCE_CAMBER;

        axle.extra_rightside_ride_height = 0;

        axle.ltire_diameter = FRONT_LEFT_TIRE_DIAMETER;

        // Replaces the baseline mass with 20; the rear axle uses 24.
        axle.mass = 20;

        axle.rate = new CalmeNo.Point2D(FRONT_SPRING_MIN, FRONT_SPRING_MAX);

        axle.rc_height = 7;

        // The front ride range comes out as (12, 14), the same as the baseline; the rear widens
        // its upper end to 17.
        axle.ride = new CalmeNo.Point2D(FRONT_RIDE_MIN, FRONT_RIDE_MAX);
        axle.rtire_diameter = FRONT_RIGHT_TIRE_DIAMETER;

        axle.rubber_height = FRONT_RUBBER_HEIGHT;
        axle.rubber_rate = FRONT_RUBBER_RATE;

        axle.solid_axle = false;
        axle.stagger = new CalmeNo.Point2D(0, 0);
        axle.stiff_c1 = 102f;
        axle.stiff_c2 = 158f;

        axle.sway = new CalmeNo.Point2D(FRONT_SWAY_MIN, FRONT_SWAY_MAX);

        axle.toe = new CalmeNo.Point2D(-4, 4);
        axle.torque_steer = FRONT_TORQUE_STEER;

        axle.extra_rightside_ride_height = 0;

        return axle;
    }

    /// <summary>
    /// Starts from the same baseline as the front axle, then differs from it in caster 0, aspect
    /// 51.7, mass 24, ride (12, 17), stiff_c1 103.2 and stiff_c2 157.7, and in the solid axle,
    /// stagger, sway and toe values below.
    /// </summary>
    Axle ICarPhysicsData.MakeRearAxle() {
        Axle axle = make_default_axle();

        axle.anti_pitch = REAR_ANTI_PITCH;

        axle.aspect = 51.7f;
        axle.bump_camber = REAR_BUMP_CAMBER;
        axle.bump_toe = REAR_BUMP_TOE;

        axle.camber = new CalmeNo.Point2D(0, 0); /* camber isn't used above the factory setting */
        axle.camber_grip = 0.09f;                     /* g's */ 
        axle.camber_stiff = 0.065f;

        axle.caster = REAR_CASTER;
        axle.compliance_camber = REAR_COMPLIANCE_CAMBER;

        axle.extra_rightside_ride_height = 0;

        // Both rear diameters are 29.9, so the left and right tires come out equal, and any
        // difference between the rear tires comes only from the stagger pair.
        axle.ltire_diameter = REAR_RIGHT_TIRE_DIAMETER;

        axle.mass = 24;

        axle.rate = new CalmeNo.Point2D(REAR_SPRING_MIN, REAR_SPRING_MAX);

        axle.rc_height = 7;
        axle.ride = new CalmeNo.Point2D(REAR_RIDE_MIN, REAR_RIDE_MAX);

        axle.rtire_diameter = REAR_LEFT_TIRE_DIAMETER;

        axle.rubber_height = REAR_RUBBER_HEIGHT;
        axle.rubber_rate = REAR_RUBBER_RATE;

        // Only this axle is marked solid; the baseline and the front axle both keep false.
        axle.solid_axle = true;
        // The stagger range runs from 0 up to REAR_STAGGER, that is (0, 12), while the front axle
        // keeps (0, 0).
        axle.stagger = new CalmeNo.Point2D(0, REAR_STAGGER);
        axle.stiff_c1 = 103.2f;
        axle.stiff_c2 = 157.7f;
 
        // The rear sway range (0, 50) is fixed here and does not use FRONT_SWAY_MIN/MAX, so it
        // stays well below the front's (50, 250). The toe range is also narrowed from the
        // baseline's (-4, 4) to (-0.5, 0.5).
        axle.sway = new CalmeNo.Point2D(0, 50);
        axle.toe = new CalmeNo.Point2D(-0.5f, 0.5f);
        axle.torque_steer = REAR_TORQUE_STEER;

        axle.trackbar_split = 0.0f;
        axle.extra_rightside_ride_height = 0;

        return axle;
    }

    /// <summary>
    /// The cast is needed because explicit interface members cannot be called through this as the
    /// class type. The lite rear axle is therefore identical to the full rear axle.
    /// </summary>
    Axle ICarPhysicsData.MakeLiteRearAxle() {
        return ((ICarPhysicsData)this).MakeRearAxle();
    }

    /// <summary>
    /// Likewise returns the full front axle, so the lite and full front axles cannot differ.
    /// </summary>
    Axle ICarPhysicsData.MakeLiteFrontAxle() {
        return ((ICarPhysicsData)this).MakeFrontAxle();
    }

    /// <summary>
    /// Returns two cockpit cameras, each built from a library default with its position shifted and
    /// its field of view replaced.
    /// </summary>
    System.Collections.Generic.List<FixedOnCarCamera> ICarPhysicsData.GetFixedOnCarCameras() {

        var result = new System.Collections.Generic.List<FixedOnCarCamera>();

        {
            // The hood camera moves 0.225 down and 0.30 along z from its default position, and its
            // field of view is set to 60.
            FixedOnCarCamera c = FixedOnCarCamera.GetDefaultHoodCamera();
            c.pos.x += 0.00f;
            c.pos.y -= 0.225f;
            c.pos.z -= 0.30f;
            c.fov = 60.0f;

            result.Add(c);
        }

        {
            // The alternate hood camera moves 0.18 down and 0.80 along z from its own default,
            // with a field of view of 50.
            FixedOnCarCamera c = FixedOnCarCamera.GetDefaultAltHoodCamera();
            c.pos.x += 0.00f;
            c.pos.y -= 0.18f;
            c.pos.z -= 0.80f;
            c.fov = 50.0f;

            result.Add(c);
        }

        return result;
    }

    /// <summary>
    /// Returns a single chase camera: the default near chase raised by 0.7 in extra_height and 0.35
    /// in look_height.
    /// </summary>
    System.Collections.Generic.List<ChaseCamera> ICarPhysicsData.GetChaseCameras() {
        var result = new System.Collections.Generic.List<ChaseCamera>();

        {
            ChaseCamera c = ChaseCamera.GetDefaultNearChase();
            c.extra_height += 0.7f;
            c.look_height += 0.35f;

            result.Add(c);
        }

        return result;
    }

    /// <summary>
    /// Returns seven TV cameras, each made from a position, a second Point3D, three numbers and a
    /// CarGFX value. Five of them use Shell and two use None.
    /// </summary>
    System.Collections.Generic.List<OnCarTVCamera> ICarPhysicsData.GetOnCarTVCameras() {
		return new System.Collections.Generic.List<OnCarTVCamera> {
			new OnCarTVCamera(new CalmeNo.Point3D(0.00f, 2.00f, -1.25f), new CalmeNo.Point3D(10, 0, 0), 70, -25, 25, OnCarTVCamera.CarGFX.Shell),
			new OnCarTVCamera(new CalmeNo.Point3D(0.00f, 0.20f, 1.25f),  new CalmeNo.Point3D(0, 0, 0), 70, -25, 25, OnCarTVCamera.CarGFX.None),
			new OnCarTVCamera(new CalmeNo.Point3D(0.00f, 0.90f, -0.50f), new CalmeNo.Point3D(0, 0, 0), 45, 0, 0, OnCarTVCamera.CarGFX.Shell),
			new OnCarTVCamera(new CalmeNo.Point3D(-0.20f, 0.50f, -1.7f), new CalmeNo.Point3D(0, 180, 0), 75, -25, 25, OnCarTVCamera.CarGFX.None),
			new OnCarTVCamera(new CalmeNo.Point3D(-0.60f, 0.68f, -3f), new CalmeNo.Point3D(0, 0, 10), 60, 0, 0, OnCarTVCamera.CarGFX.Shell),
			new OnCarTVCamera(new CalmeNo.Point3D(-0.80f, 0.65f, 2f), new CalmeNo.Point3D(-4, 180, 15), 45, 0, 0, OnCarTVCamera.CarGFX.Shell),
			new OnCarTVCamera(new CalmeNo.Point3D(-0.65f, 0.32f, -1.1f), new CalmeNo.Point3D(0, -10, 10), 50, 0, 0, OnCarTVCamera.CarGFX.Shell),
		};
	}
}
