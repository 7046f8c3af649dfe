// Stands in for the native physics engine's race: a plain model behind the PhysDLL calls. Cars run
// whole laps at a fixed pace: in qualifying each car's pace comes from its skill, in a race every
// car keeps its grid slot, the cars further back running a little slower, so the field finishes in
// grid order. Practice is timed, qualifying is one timed lap per car, races are lapped; a race
// under full flags has one caution at half distance and a yellow at each stage end, and cars that
// asked for a stop pit under it. "[Physics]" lines in the log tell how each session goes.
using System;
using System.Collections.Generic;
using PhysType;

namespace PhysicsSDK
{
    /// <summary>
    /// Models a race weekend as per-car records whose track position is a pure function of the
    /// clock: a car's laps run are (time − start_offset) / pace, so nothing is integrated and
    /// moving a car means rewriting start_offset. RaceSim holds all shared state in static fields.
    /// Begin must run before AddCar, since Begin reads the track lap time that new cars take as
    /// their pace. RestartRaceMode either starts a session at once or queues it behind an intro
    /// countdown that Step runs down. Step moves the clock and the pit and caution timers, then
    /// feeds every line crossing inside the step to cross_line in time order, which updates laps,
    /// records, flags and finishes. Qualifying places carry into the race grid through grid_key.
    /// </summary>
    internal class SimCar
    {
        public int idx;
        public bool is_player;
        public float skill;

        public bool on_track;
        public int grid_slot;
        public float pace;
        public float start_offset;

        public int laps;
        public float lap_start;
        public float last_lap;
        public float fastest_lap;
        public bool finished;
        public float race_time;
        public int laps_led;

        public bool qual_valid;
        public float qual_time;
        public int qual_place;

        public bool intends_to_pit;
        public bool pit_requested;
        public YellowFlagCarActionSummary yf_action;
        public PitStopStatus pit_status;
        public float pit_total;
        public float pit_elapsed;

        public float Position(float t)
        {
            return on_track ? Math.Max(0f, (t - start_offset) / pace) : 0f;
        }
    }

    /// <summary>
    /// The state of the whole engine. One race weekend runs between PhysicsBegin and PhysicsEnd.
    /// </summary>
    internal static class RaceSim
    {
        public const float DEFAULT_LAP_TIME = 20f;
        public const float PRACTICE_TIME = 600f;
        public const float QUALIFY_TIME = 600f;
        public const float GREEN_COUNTDOWN = 3f;
        public const float INTRO_TIME = 5f;
        public const float CAUTION_TIME = 30f;
        public const float PIT_TIME = 12f;
        public const float PIT_OPENS = 5f;
        public const float GRID_GAP = 0.25f;
        public const float SLOT_SLOWDOWN = 0.001f;
        public const int TIMED_LAP_CNT = 1001;

        public static bool s_begun;
        public static bool s_running;
        public static bool s_paused;
        public static bool s_raceday;
        public static GameOptions s_options;
        public static string s_track = string.Empty;
        public static int s_seed;
        public static float s_lap_time = DEFAULT_LAP_TIME;
        public static readonly List<SimCar> s_cars = new List<SimCar>();

        public static RaceMode s_mode = RaceMode.RM_PRACTICE;
        public static RaceMode s_pending_mode;
        public static float s_intro_left;
        public static bool s_contest_active;
        public static bool s_contest_over;
        public static float s_time;
        public static int s_tick;
        public static int s_contest_laps;
        public static float s_time_limit;
        public static RaceFlag s_flag = RaceFlag.RF_INVALID;
        public static bool s_post_race;

        public static float s_yellow_left;
        public static bool s_caution_thrown;
        public static float s_yellow_started;

        public static StageConfiguration s_stage_cfg = StageConfiguration.CreateEmpty();
        public static int s_stage_idx;
        public static StageState s_stage_state = StageState.StageInactive;

        public static QualifyStatus s_qstatus;
        public static int s_goal_place;

        public static NHostData.IRecordProvider s_record;
        public static NHostData.IPitTasksProvider s_pit_tasks;
        public static NHostData.IValueFileObjectCollectionProvider s_value_files;

        public static readonly int[] s_focus = new int[4];
        public static readonly Dictionary<int, float> s_driving_aids = new Dictionary<int, float>();

        public static void Reset()
        {
            s_begun = s_running = s_paused = s_raceday = false;
            s_cars.Clear();
            s_mode = RaceMode.RM_PRACTICE;
            s_contest_active = s_contest_over = s_post_race = false;
            s_time = 0f;
            s_tick = 0;
            s_flag = RaceFlag.RF_INVALID;
            s_stage_cfg = StageConfiguration.CreateEmpty();
            s_qstatus = new QualifyStatus();
            s_goal_place = 0;
            s_lap_time = DEFAULT_LAP_TIME;
            s_driving_aids.Clear();
            HeatManager.Reset();
            Spotter.Clear();
        }

        static void log(string s)
        {
            UnityEngine.Debug.Log("[Physics] " + s);
        }

        static string session_name(RaceMode rm)
        {
            return rm == RaceMode.RM_RACE ? "race" : rm == RaceMode.RM_QUALIFY ? "qualifying" : "practice";
        }

        public static void Begin(GameOptions go, string track, int seed)
        {
            s_options = go;
            s_track = track ?? string.Empty;
            s_seed = seed;
            s_begun = true;
            s_lap_time = read_track_lap_time();
            s_qstatus.state = QMState.Uninitialized;
            s_qstatus.round_cnt = 1;
        }

        /// <summary>
        /// The track's spotter target is the time to beat plus three seconds; the engine laps at that
        /// time to beat.
        /// </summary>
        static float read_track_lap_time()
        {
            if (s_value_files == null)
            {
                return DEFAULT_LAP_TIME;
            }
            NHostData.IValueFileObject o = s_value_files.GetTrackInfoObject("Physics");
            object data = o == null ? null : o.GetData();
            System.Reflection.FieldInfo fi = data == null ? null : data.GetType().GetField("spotter_time_to_beat");
            if (fi == null)
            {
                return DEFAULT_LAP_TIME;
            }
            float t = Convert.ToSingle(fi.GetValue(data)) - 3f;
            return (t > 1f && t < 900f) ? t : DEFAULT_LAP_TIME;
        }

        public static void AddCar(bool is_player, float skill)
        {
            SimCar c = new SimCar();
            c.idx = s_cars.Count;
            c.is_player = is_player;
            c.skill = Math.Max(0f, Math.Min(1f, skill));
            c.grid_slot = c.idx;
            c.pace = s_lap_time;
            s_cars.Add(c);
        }

        public static int GetCarCount()
        {
            return s_cars.Count;
        }

        /// <summary>
        /// Best one-lap pace of a car: 2% slower than the track time for a top driver, 7% for the
        /// weakest, shaded a little by the AI strength and a seeded draw per car.
        /// </summary>
        public static float QualifyPace(SimCar c)
        {
            float strength = s_options.ai_strength == AIStrength.AI_CUSTOM ? s_options.ai_custom_strength : 95f;
            float ai_f = c.is_player ? 1f : 1f - (strength - 95f) * 0.002f;
            System.Random r = new System.Random(s_seed * 31 + c.idx);
            float jitter = (float)r.NextDouble() * 0.01f;
            return s_lap_time * (1.02f + (1f - c.skill) * 0.05f + jitter) * ai_f;
        }

        public static bool HeatsEnabled()
        {
            return !s_options.HasFlag(GameOptionFlags.HeatOverride) && s_options.field_type != FieldType.FI_SCENARIO && s_cars.Count > HeatManager.NO_HEATS_MAX_CARS;
        }

        // Race modes.

        public static void RestartRaceMode(RaceMode rm)
        {
            s_contest_active = false;
            s_contest_over = false;
            s_post_race = false;
            s_flag = RaceFlag.RF_INVALID;
            s_yellow_left = 0f;
            s_caution_thrown = false;
            s_stage_idx = 0;
            s_stage_state = StageState.StageInactive;
            Spotter.Clear();
            switch (rm)
            {
                case RaceMode.VRM_RACE_LONG_INTRO:
                case RaceMode.VRM_PLAYER_ENTERING_ACTIVE_EVENT:
                case RaceMode.VRM_ENTERING_ACTIVE_EVENT_NONINTERACTIVE:
                    s_mode = rm;
                    s_pending_mode = RaceMode.RM_RACE;
                    s_intro_left = INTRO_TIME;
                    break;
                case RaceMode.VRM_SLEEPY_PRACTICE:
                case RaceMode.VRM_RESTARTING_INTERACTIVE_PRACTICE_MODE:
                    start_contest(RaceMode.RM_PRACTICE);
                    break;
                case RaceMode.RM_PRACTICE:
                case RaceMode.RM_QUALIFY:
                case RaceMode.RM_RACE:
                    start_contest(rm);
                    break;
                default:
                    s_mode = rm;
                    foreach (SimCar c in s_cars)
                    {
                        c.on_track = false;
                    }
                    break;
            }
        }

        static void start_contest(RaceMode rm)
        {
            s_mode = rm;
            s_time = 0f;
            s_contest_active = true;
            s_contest_over = false;
            s_flag = RaceFlag.RF_GREEN;
            List<SimCar> field = new List<SimCar>();
            if (rm == RaceMode.RM_RACE && HeatManager.IsActive())
            {
                field = HeatManager.GetStartingField(HeatManager.GetCurrentStageIdx());
                s_contest_laps = HeatManager.GetStageLaps(HeatManager.GetCurrentStageIdx());
            }
            else
            {
                field.AddRange(s_cars);
                if (rm == RaceMode.RM_RACE)
                {
                    field.Sort((a, b) => grid_key(a).CompareTo(grid_key(b)));
                }
                s_contest_laps = rm == RaceMode.RM_RACE ? Math.Max(1, s_options.race_laps) : TIMED_LAP_CNT;
            }
            s_time_limit = rm == RaceMode.RM_PRACTICE ? PRACTICE_TIME : rm == RaceMode.RM_QUALIFY ? QUALIFY_TIME : 0f;
            foreach (SimCar c in s_cars)
            {
                c.on_track = false;
                c.laps = 0;
                c.last_lap = 0f;
                c.fastest_lap = 0f;
                c.finished = false;
                c.race_time = 0f;
                c.laps_led = 0;
                c.lap_start = 0f;
                c.pit_status = PitStopStatus.Inactive;
                c.pit_total = c.pit_elapsed = 0f;
                c.intends_to_pit = c.pit_requested = false;
                c.yf_action = YellowFlagCarActionSummary.Undecided;
            }
            for (int slot = 0; slot < field.Count; ++slot)
            {
                SimCar c = field[slot];
                c.on_track = true;
                c.grid_slot = slot;
                if (rm == RaceMode.RM_RACE)
                {
                    c.pace = s_lap_time * (1f + SLOT_SLOWDOWN * slot);
                    c.start_offset = GREEN_COUNTDOWN + GRID_GAP * slot;
                }
                else
                {
                    c.pace = QualifyPace(c);
                    c.start_offset = 0f;
                }
                c.lap_start = c.start_offset;
            }
            if (rm == RaceMode.RM_RACE)
            {
                s_stage_state = s_stage_cfg.stage_cnt > 1 && !HeatManager.IsActive() ? StageState.StageGreen : StageState.StageInactive;
                log(string.Format("{0}: race starts, {1} cars, {2} laps{3}", s_track, field.Count, s_contest_laps,
                    s_stage_state == StageState.StageGreen ? ", " + s_stage_cfg.stage_cnt + " stages" : ""));
            }
            else
            {
                log(string.Format("{0}: {1} starts, {2} cars, {3:0} s{4}", s_track, session_name(rm), field.Count, s_time_limit,
                    rm == RaceMode.RM_QUALIFY ? ", one timed lap each" : ""));
            }
            if (s_record != null)
            {
                s_record.NotifyNewContest(rm, s_cars.Count);
            }
            Spotter.OnContestStart(rm, s_cars.Exists(c => c.is_player && c.on_track));
        }

        /// <summary>
        /// Race grid: the qualifying order when there is one, else the car list order.
        /// </summary>
        static int grid_key(SimCar c)
        {
            return c.qual_valid ? c.qual_place : 10000 + c.idx;
        }

        public static RaceMode GetRaceMode()
        {
            return s_mode;
        }

        // Time.

        public static void Step(float dt)
        {
            if (!s_running || s_paused || dt <= 0f)
            {
                return;
            }
            ++s_tick;
            if (s_intro_left > 0f)
            {
                s_intro_left -= dt;
                if (s_intro_left <= 0f)
                {
                    s_intro_left = 0f;
                    start_contest(s_pending_mode);
                }
                return;
            }
            if (!s_contest_active)
            {
                return;
            }
            float t0 = s_time;
            s_time += dt;
            update_pits(dt);
            if (s_yellow_left > 0f)
            {
                s_yellow_left -= dt;
                if (s_yellow_left <= 0f)
                {
                    end_yellow();
                }
            }
            // Lap crossings are handled in the order they happen within the step.
            List<KeyValuePair<float, SimCar>> crossings = new List<KeyValuePair<float, SimCar>>();
            foreach (SimCar c in s_cars)
            {
                if (!c.on_track || c.finished)
                {
                    continue;
                }
                int before = (int)Math.Floor(c.Position(t0));
                int after = (int)Math.Floor(c.Position(s_time));
                for (int lap = before + 1; lap <= after; ++lap)
                {
                    crossings.Add(new KeyValuePair<float, SimCar>(c.start_offset + lap * c.pace, c));
                }
            }
            crossings.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<float, SimCar> x in crossings)
            {
                if (!x.Value.finished)
                {
                    cross_line(x.Value, x.Key);
                }
            }
            if (s_time_limit > 0f && s_time >= s_time_limit)
            {
                end_timed_session();
            }
        }

        static void cross_line(SimCar c, float at)
        {
            c.laps++;
            float lap_time = at - c.lap_start;
            c.lap_start = at;
            c.last_lap = lap_time;
            if (c.is_player && !(s_mode == RaceMode.RM_QUALIFY && c.qual_valid))
            {
                Spotter.OnPlayerLap(s_mode, c.laps, s_contest_laps, lap_time, c.fastest_lap);
            }
            if (c.fastest_lap <= 0f || lap_time < c.fastest_lap)
            {
                c.fastest_lap = lap_time;
            }
            List<SimCar> order = RunningOrder();
            int place = order.IndexOf(c);
            if (s_record != null)
            {
                s_record.NotifyNewLap(c.idx, c.laps, lap_time, place);
                if (s_mode == RaceMode.RM_RACE && place == 0)
                {
                    s_record.NotifyLapLed(c.idx, c.laps);
                }
            }
            if (place == 0 && s_mode == RaceMode.RM_RACE)
            {
                c.laps_led++;
            }
            if (s_mode == RaceMode.RM_QUALIFY)
            {
                if (!c.qual_valid)
                {
                    c.qual_valid = true;
                    c.qual_time = lap_time;
                    c.on_track = false;
                    rank_qualifying();
                    if (s_record != null)
                    {
                        s_record.NotifyCarFinished(c.idx, c.qual_place, 0, lap_time);
                    }
                }
                if (all_on_track_done())
                {
                    finish_contest();
                }
                return;
            }
            if (s_mode != RaceMode.RM_RACE)
            {
                return;
            }
            SimCar leader = order[0];
            if (place == 0)
            {
                if (c.laps == s_contest_laps - 1)
                {
                    s_flag = RaceFlag.RF_WHITE;
                    log(string.Format("lap {0}: white flag", c.laps));
                }
                maybe_throw_yellow(c.laps);
            }
            if (c == leader && c.laps >= s_contest_laps && s_flag != RaceFlag.RF_CHECKERED)
            {
                s_flag = RaceFlag.RF_CHECKERED;
                log(string.Format("lap {0}: checkered flag, car {1} wins", c.laps, c.idx));
                s_yellow_left = 0f;
            }
            if (s_flag == RaceFlag.RF_CHECKERED)
            {
                c.finished = true;
                c.race_time = at - c.start_offset;
                if (c.is_player)
                {
                    Spotter.OnPlayerFinish(place);
                }
                if (s_record != null)
                {
                    s_record.NotifyCarFinished(c.idx, place, Math.Max(0, leader.laps - c.laps), c.race_time);
                }
                if (all_on_track_done())
                {
                    finish_contest();
                }
            }
        }

        static bool all_on_track_done()
        {
            foreach (SimCar c in s_cars)
            {
                if (c.on_track && !c.finished && !(s_mode == RaceMode.RM_QUALIFY && c.qual_valid))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Cars on track by distance run; finished cars by the order they finished in.
        /// </summary>
        public static List<SimCar> RunningOrder()
        {
            List<SimCar> l = new List<SimCar>();
            foreach (SimCar c in s_cars)
            {
                if (c.on_track || c.finished || (s_mode == RaceMode.RM_QUALIFY && c.qual_valid))
                {
                    l.Add(c);
                }
            }
            if (s_mode == RaceMode.RM_QUALIFY)
            {
                l.Sort((a, b) => qual_compare(a, b));
            }
            else if (s_mode == RaceMode.RM_PRACTICE)
            {
                l.Sort((a, b) => practice_compare(a, b));
            }
            else
            {
                l.Sort((a, b) =>
                {
                    int r = b.laps.CompareTo(a.laps);
                    return r != 0 ? r : a.grid_slot.CompareTo(b.grid_slot);
                });
            }
            return l;
        }

        static int practice_compare(SimCar a, SimCar b)
        {
            bool va = a.fastest_lap > 0f, vb = b.fastest_lap > 0f;
            if (va != vb) return va ? -1 : 1;
            int r = va ? a.fastest_lap.CompareTo(b.fastest_lap) : 0;
            return r != 0 ? r : a.idx.CompareTo(b.idx);
        }

        static int qual_compare(SimCar a, SimCar b)
        {
            if (a.qual_valid != b.qual_valid) return a.qual_valid ? -1 : 1;
            int r = a.qual_valid ? a.qual_time.CompareTo(b.qual_time) : 0;
            return r != 0 ? r : a.idx.CompareTo(b.idx);
        }

        static void rank_qualifying()
        {
            List<SimCar> l = new List<SimCar>(s_cars);
            l.Sort(qual_compare);
            for (int i = 0; i < l.Count; ++i)
            {
                l[i].qual_place = i;
            }
        }

        static void end_timed_session()
        {
            finish_contest();
        }

        static void finish_contest()
        {
            s_contest_active = false;
            s_contest_over = true;
            if (s_mode == RaceMode.RM_RACE)
            {
                s_flag = RaceFlag.RF_CHECKERED;
                if (HeatManager.IsActive())
                {
                    HeatManager.RecordStageResults(HeatManager.GetCurrentStageIdx(), RunningOrder());
                }
            }
            List<SimCar> order = RunningOrder();
            List<string> cars = new List<string>();
            foreach (SimCar c in order)
            {
                cars.Add(c.idx.ToString());
            }
            log(string.Format("{0} over, cars by place: {1}", session_name(s_mode), string.Join(" ", cars)));
        }

        public static bool IsContestOver()
        {
            return s_contest_over;
        }

        public static void PostRace()
        {
            s_post_race = true;
            s_contest_active = false;
        }

        // Cautions and stages.

        static bool flags_allow_yellows()
        {
            return s_options.rules == Rules.FLAGS_ALL || s_options.rules == Rules.FLAGS_ALL_STRICT_YELLOWS || s_options.rules == Rules.FLAGS_ALL_MANUAL;
        }

        static void maybe_throw_yellow(int leader_laps)
        {
            if (s_flag == RaceFlag.RF_YELLOW || leader_laps >= s_contest_laps)
            {
                return;
            }
            if (s_stage_state == StageState.StageGreen && s_stage_idx < s_stage_cfg.stage_cnt - 1 && leader_laps == s_stage_cfg.end_lap[s_stage_idx] + 1)
            {
                s_stage_state = StageState.StageYellow;
                start_yellow("end of stage " + (s_stage_idx + 1));
                return;
            }
            if (!s_caution_thrown && flags_allow_yellows() && !HeatManager.IsActive() && s_contest_laps >= 4 && leader_laps == s_contest_laps / 2)
            {
                s_caution_thrown = true;
                start_yellow("half distance");
            }
        }

        static void start_yellow(string why)
        {
            log(string.Format("lap {0}: caution, {1}", LeaderLap(), why));
            s_flag = RaceFlag.RF_YELLOW;
            s_yellow_left = CAUTION_TIME;
            Spotter.Say(Spotter.YELLOW_FLAG);
            s_yellow_started = s_time;
            List<SimCar> order = RunningOrder();
            for (int i = 0; i < order.Count; ++i)
            {
                SimCar c = order[i];
                c.pit_requested = false;
                // The AI cars in the back half of the field come in.
                c.intends_to_pit = !c.is_player && i >= order.Count / 2;
                c.yf_action = c.is_player ? YellowFlagCarActionSummary.Undecided : (c.intends_to_pit ? YellowFlagCarActionSummary.Pitting : YellowFlagCarActionSummary.StayingOut);
            }
        }

        /// <summary>
        /// Green again: the field restarts in its running order, one gap apart, from the next lap.
        /// </summary>
        static void end_yellow()
        {
            s_yellow_left = 0f;
            if (s_flag == RaceFlag.RF_YELLOW)
            {
                s_flag = RaceFlag.RF_GREEN;
                log(string.Format("lap {0}: green", LeaderLap()));
                Spotter.Say(Spotter.GREEN_FLAG);
            }
            if (s_stage_state == StageState.StageYellow)
            {
                s_stage_idx++;
                s_stage_state = s_stage_idx >= s_stage_cfg.stage_cnt - 1 ? StageState.StageFinal : StageState.StageGreen;
            }
            // The field closes up behind the leader under the caution: a car on the lead lap that
            // has not yet taken the line the leader last took, takes it before the restart.
            List<SimCar> order = RunningOrder();
            SimCar leader = order.Count > 0 ? order[0] : null;
            foreach (SimCar c in order)
            {
                if (!c.finished && c.on_track && c.laps < leader.laps && leader.Position(s_time) - c.Position(s_time) < 1f)
                {
                    cross_line(c, s_time);
                }
            }
            order = RunningOrder();
            for (int i = 0; i < order.Count; ++i)
            {
                SimCar c = order[i];
                if (c.finished)
                {
                    continue;
                }
                int whole = c.laps;
                // Keeps the car's lap count and its place in the order; only the gaps close. The
                // gap is kept small enough that no car drops back across the line.
                float gap = Math.Min(GRID_GAP, 0.45f * c.pace / Math.Max(1, order.Count));
                c.start_offset = s_time + gap * i - (whole + 0.5f) * c.pace;
                c.lap_start = c.start_offset + whole * c.pace;
                c.intends_to_pit = false;
                c.yf_action = YellowFlagCarActionSummary.Undecided;
            }
        }

        public static void SkipYellow()
        {
            if (s_yellow_left > 0f)
            {
                log("the rest of the caution is skipped");
                foreach (SimCar c in s_cars)
                {
                    if (c.pit_status != PitStopStatus.Inactive)
                    {
                        finish_pit(c);
                    }
                }
                end_yellow();
            }
        }

        public static void SetIntendsToPit(int car, bool b)
        {
            SimCar c = Get(car);
            if (c == null || s_flag != RaceFlag.RF_YELLOW)
            {
                return;
            }
            c.intends_to_pit = b;
            c.yf_action = b ? YellowFlagCarActionSummary.Pitting : YellowFlagCarActionSummary.StayingOut;
            if (b && c.pit_status == PitStopStatus.Inactive)
            {
                begin_pit(c);
            }
        }

        /// <summary>
        /// Pit road opens a few seconds into a caution.
        /// </summary>
        public static bool IsPitOpen()
        {
            return s_flag == RaceFlag.RF_YELLOW && s_time - s_yellow_started > PIT_OPENS;
        }

        static void begin_pit(SimCar c)
        {
            c.pit_status = PitStopStatus.PitTasks;
            c.pit_total = PIT_TIME;
            c.pit_elapsed = 0f;
            if (c.is_player && s_pit_tasks != null)
            {
                NHostData.PitTasks tasks;
                s_pit_tasks.Get(out tasks, player_index(c));
                if (tasks.fuel == NHostData.PitFuel.PIT_FUEL_NONE && tasks.tires == NHostData.PitTires.PIT_TIRES_NONE)
                {
                    c.pit_total = tasks.damage == NHostData.PitDamage.PIT_DAMAGE_REPAIR ? PIT_TIME : 2f;
                    c.pit_status = tasks.damage == NHostData.PitDamage.PIT_DAMAGE_REPAIR ? PitStopStatus.DamageRepair : PitStopStatus.PitTasks;
                }
                if (tasks.debug_force_pit_task_duration > 0f)
                {
                    c.pit_total = tasks.debug_force_pit_task_duration;
                }
            }
            log(string.Format("car {0} pits for {1:0.0} s", c.idx, c.pit_total));
        }

        static void update_pits(float dt)
        {
            foreach (SimCar c in s_cars)
            {
                if (IsPitOpen() && c.intends_to_pit && c.pit_status == PitStopStatus.Inactive && c.yf_action == YellowFlagCarActionSummary.Pitting)
                {
                    begin_pit(c);
                }
                if (c.pit_status == PitStopStatus.Inactive)
                {
                    continue;
                }
                c.pit_elapsed += dt;
                if (c.pit_elapsed >= c.pit_total)
                {
                    finish_pit(c);
                }
            }
        }

        static void finish_pit(SimCar c)
        {
            bool repaired = c.pit_status == PitStopStatus.DamageRepair;
            c.pit_status = PitStopStatus.Inactive;
            c.intends_to_pit = false;
            c.yf_action = YellowFlagCarActionSummary.Pitted;
            log(string.Format("car {0} leaves its pit stall", c.idx));
            if (c.is_player && s_pit_tasks != null)
            {
                if (repaired)
                {
                    s_pit_tasks.NotifyDamageRepaired(c.idx);
                }
                s_pit_tasks.NotifyFinished(player_index(c));
            }
        }

        static int player_index(SimCar c)
        {
            int n = 0;
            foreach (SimCar o in s_cars)
            {
                if (o == c)
                {
                    return n;
                }
                if (o.is_player)
                {
                    n++;
                }
            }
            return -1;
        }

        public static SimCar Get(int car)
        {
            return (car >= 0 && car < s_cars.Count) ? s_cars[car] : null;
        }

        // Qualifying sequence.

        public static void QMStart()
        {
            s_qstatus.state = QMState.InProgress;
            s_qstatus.current_round = 0;
            s_qstatus.round_cnt = 1;
            foreach (SimCar c in s_cars)
            {
                c.qual_valid = false;
                c.qual_time = 0f;
            }
        }

        /// <summary>
        /// Closes the qualifying round. Cars that set no time get the time their pace would give,
        /// so the grid is complete whichever way the session ended.
        /// </summary>
        public static void QMStageComplete(bool abandoned)
        {
            foreach (SimCar c in s_cars)
            {
                if (!c.qual_valid)
                {
                    c.qual_valid = true;
                    c.qual_time = QualifyPace(c);
                }
            }
            rank_qualifying();
        }

        public static QMAdvanceResult QMAdvance()
        {
            s_qstatus.current_round++;
            if (s_qstatus.current_round >= s_qstatus.round_cnt)
            {
                s_qstatus.state = QMState.Complete;
                return QMAdvanceResult.IS_COMPLETE;
            }
            return QMAdvanceResult.HAS_NEXT_ROUND;
        }

        /// <summary>
        /// The lap time that would put a car in the goal place: the goal place's qualifying pace
        /// among the other cars.
        /// </summary>
        public static float QMGoalTime()
        {
            List<float> paces = new List<float>();
            foreach (SimCar c in s_cars)
            {
                if (!c.is_player)
                {
                    paces.Add(QualifyPace(c));
                }
            }
            if (paces.Count == 0)
            {
                return s_lap_time;
            }
            paces.Sort();
            int idx = Math.Max(0, Math.Min(paces.Count - 1, s_goal_place));
            return paces[idx];
        }

        // Packets.

        public static LCarStats MakeStats(SimCar c, List<SimCar> order)
        {
            LCarStats s = new LCarStats();
            s.car = c.idx;
            int p = order.IndexOf(c);
            s.place = p < 0 ? order.Count + 1 : p + 1;
            s.cur_lap = c.laps + 1;
            s.laps_down = order.Count > 0 && p >= 0 ? Math.Max(0, order[0].laps - c.laps) : 0;
            s.fastest_lap = c.fastest_lap;
            s.last_laptime = c.last_lap;
            s.elapsed_lap_time = (s_contest_active && c.on_track && !c.finished) ? Math.Max(0f, s_time - c.lap_start) : 0f;
            s.race_time = c.finished ? c.race_time : Math.Max(0f, s_time - c.start_offset);
            float pos = c.Position(s_time);
            s.lap_fraction = c.finished ? 0f : pos - (float)Math.Floor(pos);
            s.laps_per_second = (c.on_track && !c.finished && s_contest_active && s_time > c.start_offset && c.pit_status == PitStopStatus.Inactive) ? 1f / c.pace : 0f;
            s.on_track = c.on_track;
            s.is_pit_open = IsPitOpen();
            s.is_finished = c.finished;
            return s;
        }

        public static float TimeRemaining()
        {
            return s_time_limit > 0f ? Math.Max(0f, s_time_limit - s_time) : 0f;
        }

        public static int LeaderLap()
        {
            List<SimCar> order = RunningOrder();
            return order.Count > 0 ? order[0].laps : 0;
        }
    }
}
