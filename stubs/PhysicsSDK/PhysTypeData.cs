// Stands in for the native physics engine's interop types: the PhysType structs and packets the
// engine fills for the game (options, stage configuration, live packets, qualifying, cautions, pit
// stops).
using System;

namespace PhysType
{
    /// <summary>
    /// Options the host starts the physics with. flags holds GameOptionFlags as bit positions.
    /// </summary>
    public struct GameOptions
    {
        public QualifyType qualify_type;
        public DamageMode damage_mode;
        public BreakdownMode breakdown_mode;
        public Rules rules;
        public FieldType field_type;
        public int heat_laps;
        public int b_main_laps;
        public int race_laps;
        public GhostCarType ghost_type;
        public AIStrength ai_strength;
        public int ai_custom_strength;
        public AIPackSpread ai_pack_spread;
        public AITireWear ai_tire_wear;
        public AIFuelConsumption ai_fuel_consumption;
        public PlayerTireWear player_tire_wear;
        public PlayerTireWearGripFalloff player_tire_wear_grip_falloff;
        public DraftInfluenceFactor draft_influence_factor;
        public float physics_wear_factor;
        public uint flags;
        public bool start_race_in_carlist_order;
        public bool mandatory_pitting;
        public bool showcase_race;

        public bool HasFlag(GameOptionFlags f)
        {
            return (flags & (1u << (int)f)) != 0;
        }
    }

    /// <summary>
    /// How a race is cut into stages. end_lap[i] is the zero-based lap on which stage i ends: 1 ends
    /// the stage when the leader completes lap 2. The last stage always runs to the finish, so its
    /// end lap is not used. One stage means the race is not staged.
    /// </summary>
    public struct StageConfiguration
    {
        public const int MAX_STAGES = 4;

        public int stage_cnt;
        public int[] end_lap;

        public static StageConfiguration CreateEmpty()
        {
            StageConfiguration sc = new StageConfiguration();
            sc.stage_cnt = 1;
            sc.end_lap = new int[MAX_STAGES];
            for (int i = 0; i < MAX_STAGES; ++i)
            {
                sc.end_lap[i] = -1;
            }
            return sc;
        }

        /// <summary>
        /// Three stages of equal length for testing: a 30 lap race ends its stages on laps 10 and
        /// 20. A race too short to split stays unstaged.
        /// </summary>
        public static StageConfiguration CreateBogus(int race_laps)
        {
            StageConfiguration sc = CreateEmpty();
            if (race_laps < 3)
            {
                return sc;
            }
            sc.stage_cnt = 3;
            sc.end_lap[0] = race_laps / 3 - 1;
            sc.end_lap[1] = 2 * race_laps / 3 - 1;
            return sc;
        }

        /// <summary>
        /// Scales the event's stage end laps (given for its full A main distance) to lap_count.
        /// The event is read through its stage1EndLap, stage2EndLap, stage3EndLap and aMainLaps
        /// properties; an end lap of zero or one at or past the finish ends the list of stages.
        /// </summary>
        public static StageConfiguration CreateFromEventInfo(object event_info, int lap_count)
        {
            StageConfiguration sc = CreateEmpty();
            int full_laps = read_int(event_info, "aMainLaps");
            if (full_laps <= 0 || lap_count <= 0)
            {
                return sc;
            }
            string[] names = { "stage1EndLap", "stage2EndLap", "stage3EndLap" };
            int prev = -1;
            for (int i = 0; i < names.Length; ++i)
            {
                int full_end = read_int(event_info, names[i]);
                if (full_end <= 0 || full_end >= full_laps)
                {
                    break;
                }
                int end = (int)Math.Round((double)full_end * lap_count / full_laps) - 1;
                if (end <= prev || end >= lap_count - 1)
                {
                    break;
                }
                sc.end_lap[sc.stage_cnt - 1] = end;
                sc.stage_cnt++;
                prev = end;
            }
            return sc;
        }

        static int read_int(object o, string property)
        {
            if (o == null)
            {
                return 0;
            }
            System.Reflection.PropertyInfo pi = null;
            foreach (Type t in all_types(o.GetType()))
            {
                pi = t.GetProperty(property);
                if (pi != null)
                {
                    break;
                }
            }
            return pi == null ? 0 : Convert.ToInt32(pi.GetValue(o));
        }

        static System.Collections.Generic.IEnumerable<Type> all_types(Type t)
        {
            yield return t;
            foreach (Type i in t.GetInterfaces())
            {
                yield return i;
            }
        }

        /// <summary>
        /// One to MAX_STAGES stages whose end laps rise strictly.
        /// </summary>
        public bool IsValid()
        {
            if (end_lap == null || stage_cnt < 1 || stage_cnt > MAX_STAGES)
            {
                return false;
            }
            for (int i = 0; i < stage_cnt - 1; ++i)
            {
                if (end_lap[i] < 0 || (i > 0 && end_lap[i] <= end_lap[i - 1]))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A point or direction in the engine's coordinates, as Unity lays out a Vector3.
    /// </summary>
    public struct LVector3
    {
        public float x, y, z;

        public LVector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        public UnityEngine.Vector3 Convert() { return new UnityEngine.Vector3(x, y, z); }
    }

    public struct LQuaternion
    {
        public float x, y, z, w;

        public static LQuaternion Identity { get { LQuaternion q; q.x = 0f; q.y = 0f; q.z = 0f; q.w = 1f; return q; } }
        public UnityEngine.Quaternion Convert() { return new UnityEngine.Quaternion(x, y, z, w); }
    }

    /// <summary>
    /// A position and an orientation.
    /// </summary>
    public struct LFrame
    {
        public LVector3 pos;
        public LQuaternion q;
    }

    public struct LWheelPacket
    {
        public LFrame f;
        public LVector3 contact_point;
        public LVector3 contact_normal;
        public float speed;
        public float lat_terrain_speed;
        public float skid_amount;
        public SurfaceType surface;
        public LWheelFlags wheel_flags;
    }

    /// <summary>
    /// One car's state for the graphics. Bit 6 of status_flags marks a stopped car.
    /// </summary>
    public struct LCarPacket
    {
        public const int STATUS_STOPPED = 1 << 6;

        public LFrame model_f;
        public LVector3 velocity;
        public LWheelPacket wheel_lf;
        public LWheelPacket wheel_rf;
        public LWheelPacket wheel_lr;
        public LWheelPacket wheel_rr;
        public int status_flags;
        public int gear;
        public float speed;
        public float rpm;
        public float ui_damage_redline_adjusted_rpm;

        /// <summary>
        /// The car's place in the running order, one-based as in LCarStats.
        /// </summary>
        public int place;

        /// <summary>
        /// How solid the car is drawn: 1 for a racing car, less for a see-through one.
        /// </summary>
        public float alpha;
    }

    /// <summary>
    /// Gauge readings of a car.
    /// </summary>
    public struct LCarComponentStatus
    {
        public float water_temp;
        public float oil_temp;
        public float oil_pressure;
        public float fuel;
    }

    /// <summary>
    /// Live timing of one car. place is one-based; cur_lap is the lap being run, one more than the
    /// laps completed; lap times are zero until set.
    /// </summary>
    public struct LCarStats
    {
        public int car;
        public int place;
        public int cur_lap;
        public int laps_down;
        public float fastest_lap;
        public float last_laptime;
        public float elapsed_lap_time;
        public float race_time;
        /// <summary>
        /// How far round the current lap the car is, 0 at the line to 1; laps_per_second is its
        /// pace.
        /// </summary>
        public float lap_fraction;
        public float laps_per_second;
        public bool on_track;
        public bool is_pit_open;
        public bool is_finished;
    }

    /// <summary>
    /// Per viewport: the car it follows and the cars just ahead and behind it.
    /// </summary>
    public struct LViewportPacket
    {
        public int focus_car;
        public int ahead_car0;
        public int behind_car0;
    }

    public struct LGameInfo
    {
        public int tick;
        public float approximate_time_to_green;
        /// <summary>
        /// Seconds until a skippable yellow flag ends by itself.
        /// </summary>
        public float time_to_syf;
    }

    /// <summary>
    /// What the engine reports each frame: the game info, one entry per viewport and every car's
    /// stats by car index.
    /// </summary>
    public class LPhysicsPacket
    {
        public LGameInfo gameinfo;
        public LViewportPacket[] viewport = new LViewportPacket[0];
        public LCarStats[] car_stats = new LCarStats[0];
    }

    /// <summary>
    /// The race director's state: flag, lap count (above 1000 when the session is timed) and the
    /// time left.
    /// </summary>
    public class LDeityMessage
    {
        public RaceMode race_mode;
        public RaceFlag race_flag = RaceFlag.RF_INVALID;
        public int num_laps;
        public int leader_lap;
        public float time_remaining;
        public float hard_time_remaining;
        public bool is_contest_over;
    }

    public class StageStatus
    {
        public StageState state;
        public int stage_idx;
        public int stage_cnt;
    }

    /// <summary>
    /// place is one-based and meaningful only when is_valid.
    /// </summary>
    public struct DetailedQualifyResult
    {
        public bool is_valid;
        public int place;
        public float lap_time;
    }

    public struct QualifyStatus
    {
        public QMState state;
        public int current_round;
        public int round_cnt;
    }

    public struct YFLeaderboardEntry
    {
        public int car;
        public int place;
        public int laps_down;
        public bool intends_to_pit;
        public YellowFlagCarActionSummary action_summary;
    }

    /// <summary>
    /// The running order under a caution. Only the first cnt entries are valid.
    /// </summary>
    public struct YFLeaderboard
    {
        public int cnt;
        public YFLeaderboardEntry[] e;
    }

    /// <summary>
    /// Cars by place: car_by_place[0] is the leader.
    /// </summary>
    public struct LPlaceList
    {
        public int cnt;
        public int[] car_by_place;
    }

    public struct LCarPitStopStatus
    {
        public PitStopStatus status;
        public float total_pit_time;
        public float elapsed_time;
    }

    /// <summary>
    /// How long an AI car keeps drafting with the player while the player is active or inactive.
    /// </summary>
    public struct DraftBuddyConfiguration
    {
        public float vs_player_active_t;
        public float vs_player_inactive_t;
    }
}
