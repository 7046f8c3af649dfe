// Stands in for the native physics engine's entry points: the PhysDLL calls the game's code makes.
// The race behind them is the plain model in RaceSim and HeatManager.
using System.Collections.Generic;
using PhysType;
using PhysicsSDK;

public static class PhysDLL
{
    // Lifetime.

    /// <summary>
    /// Starts a race weekend; the stages configured before it are kept.
    /// </summary>
    public static void PhysicsBegin(GameOptions go, string track_name, string driving_backwards_rule, int random_seed)
    {
        StageConfiguration sc = RaceSim.s_stage_cfg;
        RaceSim.Reset();
        RaceSim.s_stage_cfg = sc;
        RaceSim.Begin(go, track_name, random_seed);
    }

    /// <summary>
    /// Adds the next car; cars are numbered in the order they are added. skill runs from 0 to 1.
    /// </summary>
    public static void CarCreate(bool is_player, float skill)
    {
        RaceSim.AddCar(is_player, skill);
    }

    public static void PhysicsStart()
    {
        RaceSim.s_running = true;
        RaceSim.RestartRaceMode(RaceMode.VRM_SLEEPY_PRACTICE);
    }

    public static void PhysicsStop()
    {
        RaceSim.s_running = false;
    }

    public static void PhysicsEnd()
    {
        RaceSim.Reset();
    }

    public static void PhysicsPause()
    {
        RaceSim.s_paused = true;
    }

    public static void PhysicsUnpause()
    {
        RaceSim.s_paused = false;
    }

    public static bool _PhysicsIsPaused()
    {
        return RaceSim.s_paused;
    }

    public static void PhysicsSetRaceday(bool b)
    {
        RaceSim.s_raceday = b;
    }

    /// <summary>
    /// Runs the engine for dt seconds of race time.
    /// </summary>
    public static void PhysicsStep(float dt)
    {
        RaceSim.Step(dt);
    }

    /// <summary>
    /// Starts the given session from its beginning. The sleepy practice (the session behind the
    /// race-day menus, and the player's practice) is a practice.
    /// </summary>
    public static void PhysicsRestartRaceMode(RaceMode rm)
    {
        RaceSim.RestartRaceMode(rm);
    }

    /// <summary>
    /// Ends the session's action once its results are taken.
    /// </summary>
    public static void PhysicsPostRace()
    {
        RaceSim.PostRace();
    }

    public static RaceMode GetRaceMode()
    {
        return RaceSim.GetRaceMode();
    }

    // Live state.

    /// <summary>
    /// Fills the packet for num_viewports viewports and every car.
    /// </summary>
    public static void LMPhysicsGetPacket(LPhysicsPacket pkt, int num_viewports)
    {
        List<SimCar> order = RaceSim.RunningOrder();
        pkt.gameinfo.tick = RaceSim.s_tick;
        pkt.gameinfo.approximate_time_to_green = RaceSim.GetRaceMode() == RaceMode.RM_RACE ? System.Math.Max(0f, RaceSim.GREEN_COUNTDOWN - RaceSim.s_time) : RaceSim.s_intro_left;
        pkt.gameinfo.time_to_syf = RaceSim.s_yellow_left;
        if (pkt.car_stats.Length != RaceSim.s_cars.Count)
        {
            pkt.car_stats = new LCarStats[RaceSim.s_cars.Count];
        }
        for (int i = 0; i < RaceSim.s_cars.Count; ++i)
        {
            pkt.car_stats[i] = RaceSim.MakeStats(RaceSim.s_cars[i], order);
        }
        if (pkt.viewport.Length != num_viewports)
        {
            pkt.viewport = new LViewportPacket[num_viewports];
        }
        for (int v = 0; v < num_viewports; ++v)
        {
            int focus = v < RaceSim.s_focus.Length ? RaceSim.s_focus[v] : 0;
            int p = order.FindIndex(c => c.idx == focus);
            pkt.viewport[v].focus_car = focus;
            pkt.viewport[v].ahead_car0 = p > 0 ? order[p - 1].idx : -1;
            pkt.viewport[v].behind_car0 = (p >= 0 && p + 1 < order.Count) ? order[p + 1].idx : -1;
        }
    }

    /// <summary>
    /// Tells the engine which car a viewport follows.
    /// </summary>
    public static void ViewportSetFocusCar(int viewport, int car)
    {
        if (viewport >= 0 && viewport < RaceSim.s_focus.Length)
        {
            RaceSim.s_focus[viewport] = car;
        }
    }

    public static void LMPhysicsGetPlaceList(out LPlaceList pl)
    {
        List<SimCar> order = RaceSim.RunningOrder();
        pl.cnt = order.Count;
        pl.car_by_place = new int[order.Count];
        for (int i = 0; i < order.Count; ++i)
        {
            pl.car_by_place[i] = order[i].idx;
        }
    }

    public static void LMPhysicsGetCarComponentStatus(out LCarComponentStatus s, int car)
    {
        SimCar c = RaceSim.Get(car);
        s.water_temp = 190f;
        s.oil_temp = 200f;
        s.oil_pressure = 60f;
        s.fuel = c == null ? 0f : System.Math.Max(0f, 1f - 0.01f * c.laps);
    }

    public static void LMPhysicsGetPitStopStatus(out LCarPitStopStatus s, int car)
    {
        SimCar c = RaceSim.Get(car);
        s.status = c == null ? PitStopStatus.Inactive : c.pit_status;
        s.total_pit_time = c == null ? 0f : c.pit_total;
        s.elapsed_time = c == null ? 0f : c.pit_elapsed;
    }

    public static void DeityGetMessage(LDeityMessage m)
    {
        m.race_mode = RaceSim.GetRaceMode();
        m.race_flag = RaceSim.s_flag;
        m.num_laps = RaceSim.s_contest_laps;
        m.leader_lap = RaceSim.LeaderLap();
        m.time_remaining = RaceSim.TimeRemaining();
        m.hard_time_remaining = RaceSim.TimeRemaining();
        m.is_contest_over = RaceSim.IsContestOver();
    }

    // Stages.

    public static void StageConfigure(ref StageConfiguration sc)
    {
        RaceSim.s_stage_cfg = sc;
    }

    public static void StageGetStatus(StageStatus s)
    {
        s.state = RaceSim.s_stage_state;
        s.stage_idx = RaceSim.s_stage_idx;
        s.stage_cnt = RaceSim.s_stage_cfg.stage_cnt;
    }

    // Cautions.

    public static void YFGetLeaderboard(out YFLeaderboard lb)
    {
        List<SimCar> order = RaceSim.RunningOrder();
        lb.cnt = order.Count;
        lb.e = new YFLeaderboardEntry[order.Count];
        for (int i = 0; i < order.Count; ++i)
        {
            lb.e[i].car = order[i].idx;
            lb.e[i].place = i + 1;
            lb.e[i].laps_down = System.Math.Max(0, order[0].laps - order[i].laps);
            lb.e[i].intends_to_pit = order[i].intends_to_pit;
            lb.e[i].action_summary = order[i].yf_action;
        }
    }

    /// <summary>
    /// A player's choice under a caution: true brings the car in for its pit tasks.
    /// </summary>
    public static void YFSetIntendsToPit(int car, bool b)
    {
        RaceSim.SetIntendsToPit(car, b);
    }

    /// <summary>
    /// Ends the caution at once; stops in progress are completed.
    /// </summary>
    public static void YFSkipCaution()
    {
        RaceSim.SkipYellow();
    }

    // Qualifying.

    public static void QMStartQualifySequence()
    {
        RaceSim.QMStart();
    }

    public static void QMGetQualifyStatus(out QualifyStatus qs)
    {
        qs = RaceSim.s_qstatus;
    }

    public static void QMNotifyQualifyStageIsComplete(bool abandoned)
    {
        RaceSim.QMStageComplete(abandoned);
    }

    public static QMAdvanceResult QMAdvance()
    {
        return RaceSim.QMAdvance();
    }

    public static void QMGetQualifyResult(out DetailedQualifyResult r, int car)
    {
        SimCar c = RaceSim.Get(car);
        r.is_valid = c != null && c.qual_valid;
        r.place = r.is_valid ? c.qual_place + 1 : 0;
        r.lap_time = r.is_valid ? c.qual_time : 0f;
    }

    public static void QMSetGoalPlace(int place)
    {
        RaceSim.s_goal_place = place;
    }

    public static float QMGetGoalTime()
    {
        return RaceSim.QMGoalTime();
    }

    // Heats.

    public static bool HMHeatsAreEnabled()
    {
        return RaceSim.HeatsEnabled();
    }

    public static bool HMHeatsAreActive()
    {
        return HeatManager.IsActive();
    }

    public static void HMActivateHeats()
    {
        HeatManager.Activate();
    }

    public static void HMAdvance()
    {
        HeatManager.Advance();
    }

    public static int HMGetStageCount()
    {
        return HeatManager.GetStageCount();
    }

    public static int HMGetPendingStageIdx()
    {
        return HeatManager.GetPendingStageIdx();
    }

    public static int HMGetCurrentStageIdx()
    {
        return HeatManager.GetCurrentStageIdx();
    }

    public static HMStageType HMGetStageType(int stage)
    {
        HeatStage s = HeatManager.GetStage(stage);
        return s == null ? HMStageType.MAIN : s.type;
    }

    public static bool HMIsCarParticipatingInStage(int stage, int car)
    {
        HeatStage s = HeatManager.GetStage(stage);
        return s != null && s.field.Contains(car);
    }

    public static bool HMStageHasResults(int stage)
    {
        HeatStage s = HeatManager.GetStage(stage);
        return s != null && s.results.Count > 0;
    }

    /// <summary>
    /// Zero-based finishing place in the stage, or -1.
    /// </summary>
    public static int HMGetStageResultForCar(int stage, int car)
    {
        HeatStage s = HeatManager.GetStage(stage);
        return s == null ? -1 : s.results.IndexOf(car);
    }

    /// <summary>
    /// Zero-based starting place in the stage, or -1.
    /// </summary>
    public static int HMGetStageStartingPositionForCar(int stage, int car)
    {
        HeatStage s = HeatManager.GetStage(stage);
        return s == null ? -1 : s.field.IndexOf(car);
    }

    public static int HMGetFinalResultsPlaceByCar(int car)
    {
        return HeatManager.FinalPlace(car);
    }

    public static void HMInvalidateCurrentStageResults()
    {
        HeatManager.InvalidateCurrent();
    }

    /// <summary>
    /// Gives a stage that is not raced its results: the field finishes in starting order.
    /// </summary>
    public static void HMSimulateStage(int stage)
    {
        HeatManager.SimulateStage(stage);
    }

    // AI, players and cameras.

    public static void PhysTaskReloadAISkill(AIStrength s, int custom_strength)
    {
        RaceSim.s_options.ai_strength = s;
        RaceSim.s_options.ai_custom_strength = custom_strength;
    }

    public static void AISetHatingCar(int car, int hated_car)
    {
    }

    public static void AIConfigureDraftBuddy(int car, float vs_player_active_t, float vs_player_inactive_t)
    {
    }

    /// <summary>
    /// No car in the plain race has an incident.
    /// </summary>
    public static AIIncidentType AIIsAngryIncidentTriggered(int car)
    {
        return AIIncidentType.None;
    }

    public static void PlayerCarForceAI(bool b)
    {
    }

    /// <summary>
    /// A player car's level (0 to 1) of one driving aid. The plain race drives every car alike, so
    /// the levels are only kept.
    /// </summary>
    public static void PlayerCarSetDrivingAid(int car, int aid, float level)
    {
        RaceSim.s_driving_aids[car * 8 + aid] = level;
    }

    public static void PlayerCarSetLitePhysics(bool b)
    {
    }

    public static void CameraConfigureTV(TVCamFlags flags)
    {
    }

    /// <summary>
    /// The next queued spotter phrase (a SpotterPhraseID); 0 when none is queued.
    /// </summary>
    public static int SpotterGrabNextPhrase()
    {
        return Spotter.Next();
    }
}
