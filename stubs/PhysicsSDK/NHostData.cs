// Stands in for the native physics engine's interop types: the NHostData types the game's code uses
// (setups, upgrades, pit tasks) and the host interfaces the engine calls back
// through (records, pit tasks, value files).
namespace NHostData
{
    /// <summary>
    /// The upgrade factors the host hands the engine for one car. Each factor is added to by the
    /// game's upgrade deltas; a default car starts from the values the car data provider gives.
    /// </summary>
    public struct CarUpgrades
    {
        public float redline_factor;
        public float torque_peak_rpm_factor;
        public float power_peak_rpm_factor;
        public float power_factor;
        public float mass_factor;
        public float drag_factor;
        public float front_downforce;
        public float rear_downforce;
        public float front_grip;
        public float rear_grip;
        public float front_compliance;
        public float rear_compliance;
        public float brake_force;
        public float damage_factor;
        public float breakdown_factor;
        public float pitcrew_speed;
        public float pitcrew_accuracy;
    }

    /// <summary>
    /// One car's garage setup. Most values are normalized 0 to 1 positions within the range the
    /// car's physics data allows; tire pressures are in psi and rear_end_ratio is the final drive.
    /// </summary>
    public struct GarageSetup
    {
        public struct AxleSetup
        {
            public float swaybar;
            public float toe;
            public float height;
            public float spoiler;
            public float spoiler_z;
            public float stagger;
        }

        public struct WheelSetup
        {
            public float spring;
            public float preload;
            public float bump;
            public float rebound;
            public float camber;
            public float tire_pressure;
            public float offset_x;
        }

        public AxleSetup front;
        public AxleSetup rear;
        public WheelSetup wheel_lf;
        public WheelSetup wheel_rf;
        public WheelSetup wheel_lr;
        public WheelSetup wheel_rr;
        public float wheel_lock;
        public float brake_bias;
        public float gearbox_0;
        public float gearbox_1;
        public float gearbox_2;
        public float gearbox_3;
        public float gearbox_4;
        public float gearbox_5;
        public float gearbox_6;
        public float rear_end_ratio;
        public float wedge;
        public float left_weight;
        public float nose_weight;
        public float trim;
        public float trackbar_l;
        public float trackbar_r;
    }

    public enum PitFuel
    {
        PIT_FUEL_NONE,
        PIT_FUEL_HALF,
        PIT_FUEL_FULL
    }

    public enum PitTires
    {
        PIT_TIRES_NONE,
        PIT_TIRES_RIGHT,
        PIT_TIRES_LEFT,
        PIT_TIRES_FOUR
    }

    public enum PitDamage
    {
        PIT_DAMAGE_NOREPAIR,
        PIT_DAMAGE_REPAIR
    }

    /// <summary>
    /// What the crew does at a player's stop. A value of 1e31 or more leaves that adjustment
    /// unchanged.
    /// </summary>
    public struct PitTasks
    {
        public PitFuel fuel;
        public PitTires tires;
        public PitDamage damage;
        public float wedge;
        public float pressure_lf;
        public float pressure_rf;
        public float pressure_lr;
        public float pressure_rr;
        public float tape;
        public float debug_force_pit_task_duration;
    }

    /// <summary>
    /// The host's store of each player's pit tasks. The engine reads it when a player's car stops.
    /// </summary>
    public interface IPitTasksProvider
    {
        void NotifyInit(PitTasks p, int player_id);
        void NotifyFinished(int player_id);
        void NotifyDamageRepaired(int car_idx);
        void Get(out PitTasks p, int player_id);
    }

    /// <summary>
    /// Timing callbacks from the engine. They may come from the engine's thread, so a host queues
    /// them and hands them on from its own frame. Places are zero-based.
    /// </summary>
    public interface IRecordProvider
    {
        void NotifyNewContest(PhysType.RaceMode rm, int car_cnt);
        void NotifyNewLap(int car, int lap, float lap_time, int place);
        void NotifyLapLed(int car, int lap);
        void NotifyCarFinished(int car, int place, int laps_down, float race_time);
        void NotifyDamage(int car, DamageReport damage);
    }

    /// <summary>
    /// One named object of a value file.
    /// </summary>
    public interface IValueFileObject
    {
        string GetName();
        object GetData();
    }

    /// <summary>
    /// A value file the host builds from objects: named entries the engine reads by key.
    /// </summary>
    public interface IValueFileObjectCollection
    {
        string GetName();
        int GetCount();
        IValueFileObject GetByIndex(int idx);
        /// <summary>
        /// The data of the first object with this name, or null.
        /// </summary>
        object GetObject(string name);
    }

    /// <summary>
    /// Every value file the host offers the engine, and the track info objects by name.
    /// </summary>
    public interface IValueFileObjectCollectionProvider
    {
        IValueFileObjectCollection GetObjectCollection(string name);
        IValueFileObject GetTrackInfoObject(string name);
    }

    /// <summary>
    /// Where the engine writes its log lines, and whom it tells before it stops on a fatal error.
    /// </summary>
    public interface ILogProvider
    {
        void LogString(string s);
        void AbnormallyTerminate();
    }

    /// <summary>
    /// Option values the engine asks the host for: per game, per player and per controller. The
    /// current value passed in is the default the host keeps when it has none of its own.
    /// </summary>
    public interface IOptionsProvider
    {
        bool GetGameBool(string item, bool current_value);
        bool GetPlayerBool(int player_idx, string item, bool current_value);
        bool GetControllerBool(int controller_idx, string item, bool current_value);
        float GetControllerReal(int controller_idx, string item, float current_value);
    }
}
