/*
 * Describes a sprint-midget car for the physics layer. Constants at the top feed builder methods
 * that return the chassis, engine, transmission, axles and camera lists. MakeChassis combines the
 * constants with three small static helpers. Both axles start from make_default_axle and then
 * overwrite fields, and the lite axle methods return the same axles as the full ones. Nothing is
 * stored on the instance, so the builders do not depend on the order in which they are called.
 */
using System.Collections.Generic;
using CalmeNo;

internal class SprintMidgetChassis : PhysicsObjects.ICarPhysicsData
{
  /// <summary>
  /// Scale that turns the downforce figures below into lift values. Because it is negative,
  /// positive downforce becomes negative lift: FRONT_DOWNFORCE 400 gives front_lift -0.92 and
  /// REAR_DOWNFORCE 500 gives rear_lift -1.15.
  /// </summary>
  private const float DOWNFORCE_UNIT = -0.0023f;
  private const float FRONT_DOWNFORCE = 400f;
  private const float REAR_DOWNFORCE = 500f;
  private const float CENTER_OF_MASS = 3f;
  private const float MASS = 900f;
  private const float MX = 15000f;
  private const float MY = 15000f;
  private const float MZ = 3000f;
  private const float M_FACTOR = 1f;
  private const float FRONT_TRACK = 50f;
  private const float REAR_TRACK = 50f;
  private const float WHEELBASE = 72f;
  private const float FRONTAL_AREA = 19f;
  private const float DRAG = 0.4f;
  private const float DRAG_LAT = 0.9f;
  private const float DRAG_VERT = 2f;
  private const float SPOILER_SIDEWAYS_DRAG = 0f;
  /// <summary>
  /// All spoiler lift and drag bounds are 0, so every spoiler lift and drag range built in
  /// MakeChassis runs from 0 to 0. Only the heights and offsets below place the spoilers.
  /// </summary>
  private const float SPOILER_LIFT_FRONT_MIN = 0f;
  private const float SPOILER_LIFT_FRONT_MAX = 0f;
  private const float SPOILER_DRAG_FRONT_MIN = 0f;
  private const float SPOILER_DRAG_FRONT_MAX = 0f;
  private const float SPOILER_FRONT_HEIGHT = 24f;
  private const float SPOILER_FRONT_AXLE_OFFSET = 0f;
  private const float SPOILER_LIFT_REAR_MIN = 0f;
  private const float SPOILER_LIFT_REAR_MAX = 0f;
  private const float SPOILER_DRAG_REAR_MIN = 0f;
  private const float SPOILER_DRAG_REAR_MAX = 0f;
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
  private const float FRONT_LEFT_TIRE_DIAMETER = 21.6f;
  private const float FRONT_RIGHT_TIRE_DIAMETER = 21.6f;
  private const float REAR_LEFT_TIRE_DIAMETER = 24.8f;
  private const float REAR_RIGHT_TIRE_DIAMETER = 24.8f;
  /// <summary>
  /// Read only as the upper bound of the rear axle's stagger range, which runs from 0 to 6.
  /// </summary>
  private const float REAR_STAGGER = 6f;
  private const float FRONT_RIDE_MIN = 12f;
  private const float FRONT_RIDE_MAX = 14f;
  private const float FRONT_RC_HEIGHT = 4f;
  private const float FRONT_SPRING_MIN = 200f;
  private const float FRONT_SPRING_MAX = 400f;
  private const float REAR_RIDE_MIN = 12f;
  private const float REAR_RIDE_MAX = 17f;
  private const float REAR_RC_HEIGHT = 4f;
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
  /// <summary>
  /// The front axle uses 50 to 250, while the rear axle's sway range runs from 0 up to
  /// FRONT_SWAY_MIN, that is 0 to 50.
  /// </summary>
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
  private const float GRIP_FADE = 0.5f;
  private const float GRIP_FADE_START = 8f;
  private const float GRIP_FADE_STOP = 14f;
  /// <summary>
  /// Sits 320 above the 8800 redline given in MakeEngine.
  /// </summary>
  private const float UI_DAMAGE_REDLINE = 9120f;

  /// <summary>
  /// This and the next two static helpers are read only by MakeChassis, for head_pos,
  /// netcar_cm_height_adjust and intercar_friction.
  /// </summary>
  static Point3D GetHeadPos()
  {
    return new Point3D(-17.46f, 25.6f, -35f);
  }

  static float GetNetCarCenterOfMassAdjustment()
  {
    return -5f;
  }

  static float GetIntercarFriction()
  {
    return 0.3f;
  }

  string PhysicsObjects.ICarPhysicsData.FriendlyName()
  {
    return "SprintMidget";
  }

  /// <summary>
  /// The spoiler lift ranges are scaled by DOWNFORCE_UNIT like the body lift, but they stay 0. One
  /// sideways-drag constant feeds both spoilers. wheel_lock spans 0 to 45. cm_height is 3, and the
  /// net-car adjustment of -5 is supplied separately. model_offset shifts the model by MODEL_OFFSET
  /// on y only.
  /// </summary>
  PhysicsObjects.Chassis PhysicsObjects.ICarPhysicsData.MakeChassis()
  {
    return new PhysicsObjects.Chassis()
    {
      mass = MASS,
      mx = MX,
      my = MY,
      mz = MZ,
      ftrack = FRONT_TRACK,
      rtrack = REAR_TRACK,
      wheelbase = WHEELBASE,
      cm_height = CENTER_OF_MASS,
      netcar_cm_height_adjust = SprintMidgetChassis.GetNetCarCenterOfMassAdjustment(),
      wheel_lock = new Point2D(0f, 45f),
      fuel_capacity = FUEL_CAPACITY,
      frontal_area = FRONTAL_AREA,
      drag = DRAG,
      lat_drag = DRAG_LAT,
      vert_drag = DRAG_VERT,
      front_lift = DOWNFORCE_UNIT * FRONT_DOWNFORCE,
      rear_lift = DOWNFORCE_UNIT * REAR_DOWNFORCE,
      fspoiler_pos = new Point3D(SPOILER_FRONT_AXLE_OFFSET, SPOILER_FRONT_HEIGHT, 0f),
      rspoiler_pos = new Point3D(SPOILER_REAR_AXLE_OFFSET, SPOILER_REAR_HEIGHT, 0f),
      fspoiler_lift = new Point2D(SPOILER_LIFT_FRONT_MIN * DOWNFORCE_UNIT, SPOILER_LIFT_FRONT_MAX * DOWNFORCE_UNIT),
      fspoiler_drag = new Point2D(SPOILER_DRAG_FRONT_MIN, SPOILER_DRAG_FRONT_MAX),
      rspoiler_lift = new Point2D(SPOILER_LIFT_REAR_MIN * DOWNFORCE_UNIT, SPOILER_LIFT_REAR_MAX * DOWNFORCE_UNIT),
      rspoiler_drag = new Point2D(SPOILER_DRAG_REAR_MIN, SPOILER_DRAG_REAR_MAX),
      fspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG,
      rspoiler_sideways_drag = SPOILER_SIDEWAYS_DRAG,
      intercar_friction = SprintMidgetChassis.GetIntercarFriction(),
      model_offset = new Point3D(0f, MODEL_OFFSET, 0f),
      head_pos = SprintMidgetChassis.GetHeadPos(),
      head_pitch = 0f,
      max_arm_y_lf = 10f,
      max_arm_y_lr = 10f,
      max_arm_y_rf = 10f,
      max_arm_y_rr = 10f,
      min_extents = new Point3D(-0.8102594f, -0.1303747f, -1.971322f),
      max_extents = new Point3D(0.8143193f, 1.204684f, 1.499452f)
    };
  }

  /// <summary>
  /// Adds no extra objects, so the collection passed in is left unchanged.
  /// </summary>
  void PhysicsObjects.ICarPhysicsData.AddExtraObjects(CValueFileObjectCollection dst)
  {
  }

  /// <summary>
  /// Peak power of 350 at 8200 rpm sits below the 8800 redline, and peak torque of 280 comes at
  /// 3000 rpm. Idle speed is 800, or 1500 when cold. oil_pressure packs three values, 15, 10 and
  /// 60, into one Point3D.
  /// </summary>
  PhysicsObjects.Engine PhysicsObjects.ICarPhysicsData.MakeEngine()
  {
    return new PhysicsObjects.Engine()
    {
      power_max = 350f,
      power_rpm = 8200f,
      torque_max = 280f,
      torque_rpm = 3000f,
      redline = 8800f,
      ui_damage_redline = UI_DAMAGE_REDLINE,
      idle_speed = 800f,
      inertia = 10f,
      drag = 0.045f,
      fuel_consumption = 0.0032533333f,
      cold_idle_speed = 1500f,
      engine_temp = 180f,
      oil_pressure = new Point3D(15f, 10f, 60f)
    };
  }

  /// <summary>
  /// Declares a single gear, with fstiff and rstiff both 10, cstiff 0, clutch torque 1600 and
  /// clutch rpm 400.
  /// </summary>
  PhysicsObjects.Transmission PhysicsObjects.ICarPhysicsData.MakeTransmission()
  {
    return new PhysicsObjects.Transmission()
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

  /// <summary>
  /// Base axle that both MakeFrontAxle and MakeRearAxle start from. Fields they never overwrite
  /// keep these values on both axles, so editing one of them here changes front and rear together.
  /// These include brake_force (0 to MZ, that is 3000), bump, rebound, the friction and grip-fade
  /// terms, the magic coefficients, moment, width and tire_diameter 28.5.
  /// </summary>
  private static PhysicsObjects.Axle make_default_axle()
  {
    return new PhysicsObjects.Axle()
    {
      anti_pitch = 0.1f,
      aspect = 54.5f,
      brake_force = new Point2D(0.0f, MZ),
      bump = new Point2D(BUMP_MIN, BUMP_MAX),
      bump_camber = -0.2f,
      bump_toe = -0.4f,
      camber = new Point2D(0.0f, 0.0f),
      camber_grip = 0.09f,
      camber_peak = 5f,
      camber_stiff = 0.065f,
      caster = FRONT_CASTER,
      compliance_camber = 0.6f,
      compliance_steer = 0f,
      damage_impulse = 0.5f,
      frict_k1 = FRICT_K1,
      frict_k2 = FRICT_K2,
      frict_load1 = 800f,
      frict_load2 = 2000f,
      friction = 10f,
      grip_fade = GRIP_FADE,
      grip_fade_start = GRIP_FADE_START,
      grip_fade_stop = GRIP_FADE_STOP,
      long_frict = FRICT_LONG,
      long_stiff = STIFF_LONG,
      magic_b = MAGIC_B,
      magic_c = 1f,
      magic_d = 1f,
      magic_e = 0f,
      mass = FRONT_CASTER,
      moment = 350f,
      rate = new Point2D(FRONT_SPRING_MIN, FRONT_SPRING_MAX),
      rc_height = FRONT_RC_HEIGHT,
      rebound = new Point2D(REBOUND_MIN, REBOUND_MAX),
      ref_width = 355f,
      removal_impulse = 0.6f,
      resistance = 0.11f,
      ride = new Point2D(FRONT_RIDE_MIN, FRONT_RIDE_MAX),
      rubber_height = FRONT_RUBBER_HEIGHT,
      rubber_rate = FRONT_RUBBER_RATE,
      solid_axle = false,
      stagger = new Point2D(0.0f, 0.0f),
      stiff_c1 = 102f,
      stiff_c2 = 158f,
      stiff_load1 = 800f,
      stiff_load2 = 2000f,
      sway = new Point2D(FRONT_SWAY_MIN, FRONT_SWAY_MAX),
      tire_diameter = 28.5f,
      toe = new Point2D(-4f, 4f),
      torque_steer = 0f,
      trackbar_split = 0f,
      width = 355f
    };
  }

  /// <summary>
  /// Most assignments here repeat the default values. The ones that change something are anti_pitch
  /// (0.1 to 0), bump_camber (-0.2 to 0), bump_toe (-0.4 to 0) and compliance_camber (0.6 to 0).
  /// Left and right tire diameters of 21.6 and extra_rightside_ride_height 0 are also added, since
  /// the default does not set them.
  /// </summary>
  PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeFrontAxle()
  {
    PhysicsObjects.Axle axle = SprintMidgetChassis.make_default_axle();
    axle.anti_pitch = 0f;
    axle.aspect = 54.5f;
    axle.bump_camber = 0f;
    axle.bump_toe = 0f;
    axle.camber = new Point2D(0.0f, 0.0f);
    axle.camber_grip = 0.09f;
    axle.camber_stiff = 0.065f;
    axle.caster = FRONT_CASTER;
    axle.compliance_camber = 0f;
    axle.extra_rightside_ride_height = 0f;
    axle.ltire_diameter = 21.6f;
    axle.mass = FRONT_CASTER;
    axle.rate = new Point2D(FRONT_SPRING_MIN, FRONT_SPRING_MAX);
    axle.rc_height = FRONT_RC_HEIGHT;
    axle.ride = new Point2D(FRONT_RIDE_MIN, FRONT_RIDE_MAX);
    axle.rtire_diameter = 21.6f;
    axle.rubber_height = FRONT_RUBBER_HEIGHT;
    axle.rubber_rate = FRONT_RUBBER_RATE;
    axle.solid_axle = false;
    axle.stagger = new Point2D(0.0f, 0.0f);
    axle.stiff_c1 = 102f;
    axle.stiff_c2 = 158f;
    axle.sway = new Point2D(FRONT_SWAY_MIN, FRONT_SWAY_MAX);
    axle.toe = new Point2D(-4f, 4f);
    axle.torque_steer = 0f;
    axle.extra_rightside_ride_height = 0f;
    return axle;
  }

  /// <summary>
  /// Compared with the default, the rear becomes a solid axle with caster 0 and aspect 51.7. It
  /// gets a stagger range of 0 to 6, a sway range of 0 to 50 and toe limited to -0.5 to 0.5. It
  /// also takes stiff_c1 103.2 and stiff_c2 157.7, tire diameters of 24.8 and ride 12 to 17. Like
  /// the front, it zeroes anti_pitch, bump camber, bump toe and compliance camber.
  /// </summary>
  PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeRearAxle()
  {
    PhysicsObjects.Axle axle = SprintMidgetChassis.make_default_axle();
    axle.anti_pitch = 0f;
    axle.aspect = 51.7f;
    axle.bump_camber = 0f;
    axle.bump_toe = 0f;
    axle.camber = new Point2D(0.0f, 0.0f);
    axle.camber_grip = 0.09f;
    axle.camber_stiff = 0.065f;
    axle.caster = REAR_CASTER;
    axle.compliance_camber = 0f;
    axle.extra_rightside_ride_height = 0f;
    axle.ltire_diameter = 24.8f;
    axle.mass = SPOILER_FRONT_HEIGHT;
    axle.rate = new Point2D(REAR_SPRING_MIN, REAR_SPRING_MAX);
    axle.rc_height = REAR_RC_HEIGHT;
    axle.ride = new Point2D(REAR_RIDE_MIN, REAR_RIDE_MAX);
    axle.rtire_diameter = 24.8f;
    axle.rubber_height = REAR_RUBBER_HEIGHT;
    axle.rubber_rate = REAR_RUBBER_RATE;
    axle.solid_axle = true;
    axle.stagger = new Point2D(0.0f, REAR_STAGGER);
    axle.stiff_c1 = 103.2f;
    axle.stiff_c2 = 157.7f;
    axle.sway = new Point2D(0.0f, FRONT_SWAY_MIN);
    axle.toe = new Point2D(-0.5f, 0.5f);
    axle.torque_steer = REAR_TORQUE_STEER;
    axle.trackbar_split = 0f;
    axle.extra_rightside_ride_height = 0f;
    return axle;
  }

  /// <summary>
  /// The lite variants return exactly what the full builders return. A change to MakeRearAxle or
  /// MakeFrontAxle therefore applies to both versions.
  /// </summary>
  PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeLiteRearAxle()
  {
    // The cast is needed because the full builders are explicit interface implementations and
    // cannot be reached through this.
    PhysicsObjects.ICarPhysicsData icarPhysicsData = (PhysicsObjects.ICarPhysicsData) this;
    return icarPhysicsData.MakeRearAxle();
  }

  PhysicsObjects.Axle PhysicsObjects.ICarPhysicsData.MakeLiteFrontAxle()
  {
    PhysicsObjects.ICarPhysicsData icarPhysicsData = (PhysicsObjects.ICarPhysicsData) this;
    return icarPhysicsData.MakeFrontAxle();
  }

  /// <summary>
  /// Returns three cameras in this order: hood, alternate hood and bumper. The two hood cameras
  /// start from the library defaults, with y reduced by 0.225 and 0.21, z reduced by 0.3 and 0.7,
  /// and fov set to 60 and 50. x is left at the default.
  /// </summary>
  List<PhysicsObjects.FixedOnCarCamera> PhysicsObjects.ICarPhysicsData.GetFixedOnCarCameras()
  {
    List<PhysicsObjects.FixedOnCarCamera> fixedOnCarCameraList = new List<PhysicsObjects.FixedOnCarCamera>();
    PhysicsObjects.FixedOnCarCamera carCamera1 = PhysicsObjects.FixedOnCarCamera.GetDefaultHoodCamera();
    carCamera1.pos.x = carCamera1.pos.x;
    carCamera1.pos.y = carCamera1.pos.y - 0.225f;
    carCamera1.pos.z = carCamera1.pos.z - 0.3f;
    carCamera1.fov = 60f;
    fixedOnCarCameraList.Add(carCamera1);
    PhysicsObjects.FixedOnCarCamera carCamera2 = PhysicsObjects.FixedOnCarCamera.GetDefaultAltHoodCamera();
    carCamera2.pos.x = carCamera2.pos.x;
    carCamera2.pos.y = carCamera2.pos.y - 0.21f;
    carCamera2.pos.z = carCamera2.pos.z - 0.7f;
    carCamera2.fov = 50f;
    fixedOnCarCameraList.Add(carCamera2);
    // Built from a new object rather than a default, so camera_type, pos and fov are the only
    // fields set here.
    PhysicsObjects.FixedOnCarCamera carCamera3 = new PhysicsObjects.FixedOnCarCamera();
    carCamera3.camera_type = PhysType.CameraTypeEnum.CAMERA_BUMPER;
    carCamera3.pos = new Point3D(0.0f, 0.5f, 1.27f);
    carCamera3.fov = 60f;
    fixedOnCarCameraList.Add(carCamera3);
    return fixedOnCarCameraList;
  }

  /// <summary>
  /// Returns a single chase camera: the default near chase with extra_height raised by 0.7 and
  /// look_height by 0.35.
  /// </summary>
  List<PhysicsObjects.ChaseCamera> PhysicsObjects.ICarPhysicsData.GetChaseCameras()
  {
    List<PhysicsObjects.ChaseCamera> chaseCameraList = new List<PhysicsObjects.ChaseCamera>();
    PhysicsObjects.ChaseCamera chaseCamera = PhysicsObjects.ChaseCamera.GetDefaultNearChase();
    chaseCamera.extra_height += 0.7f;
    chaseCamera.look_height += 0.35f;
    chaseCameraList.Add(chaseCamera);
    return chaseCameraList;
  }

  /// <summary>
  /// Seven TV cameras, each given a position, a second Point3D, a value from 45 to 75, a pair that
  /// is either -25 and 25 or both 0, and a CarGFX of Shell or None. Three coordinates come from
  /// chassis constants: FRICT_K2 supplies 1.25, DRAG_LAT 0.9 and MAGIC_B 0.7. Changing those
  /// constants also moves these cameras.
  /// </summary>
  List<PhysicsObjects.OnCarTVCamera> PhysicsObjects.ICarPhysicsData.GetOnCarTVCameras()
  {
    return new List<PhysicsObjects.OnCarTVCamera>()
    {
      new PhysicsObjects.OnCarTVCamera(new Point3D(0.0f, 1.5f, -1.25f), new Point3D(5f, 0.0f, 0.0f), 70f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell),
      new PhysicsObjects.OnCarTVCamera(new Point3D(0.0f, 0.2f, FRICT_K2), new Point3D(0.0f, 0.0f, 0.0f), 70f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.None),
      new PhysicsObjects.OnCarTVCamera(new Point3D(0.0f, DRAG_LAT, -0.6f), new Point3D(0.0f, 0.0f, 0.0f), 45f, 0.0f, 0.0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell),
      new PhysicsObjects.OnCarTVCamera(new Point3D(-0.2f, 0.5f, -1.7f), new Point3D(0.0f, 180f, 0.0f), 75f, -25f, 25f, PhysicsObjects.OnCarTVCamera.CarGFX.None),
      new PhysicsObjects.OnCarTVCamera(new Point3D(-0.5f, 0.75f, -3f), new Point3D(0.0f, 0.0f, 10f), 60f, 0.0f, 0.0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell),
      new PhysicsObjects.OnCarTVCamera(new Point3D(-0.8f, 0.65f, 2f), new Point3D(-4f, 180f, 15f), 45f, 0.0f, 0.0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell),
      new PhysicsObjects.OnCarTVCamera(new Point3D(-0.68f, MAGIC_B, -0.9f), new Point3D(4f, -10f, 10f), 50f, 0.0f, 0.0f, PhysicsObjects.OnCarTVCamera.CarGFX.Shell)
    };
  }
}
