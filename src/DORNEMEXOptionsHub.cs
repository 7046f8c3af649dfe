/*
 * Holds one global set of race-day options and turns it into the physics engine's GameOptions.
 * Setters write into a private FriendlyGameOptions record or into hub fields. InitRaceDay builds a
 * track rating controller from the league, track settings, the player's result and the event's
 * track type. MakePhysicsGameOptions then copies the record and uses that controller's effective
 * rating as a custom AI strength. Create always replaces the global instance,
 * MaybeCreateFakeOptionsHub fills it only when empty, and Destroy clears it.
 */
using DORNEMEX.GameState;
using DORNEMEX.Game;
using PhysType;
using DORNEMEX;

public class DORNEMEXOptionsHub
{
    /// <summary>
    /// reset_game_options replaces this whole record, so every choice made through the setters
    /// returns to these defaults.
    /// </summary>
    private class FriendlyGameOptions
    {
        public QualifyType qualify_type;
        public LapCounts lap_counts;
        public GhostCarType ghost_type;
        public DamageMode damage_mode;
        public BreakdownMode breakdown_mode;
        public Rules rules;

        public AIPackSpread ai_pack_spread;
        public AITireWear ai_tire_wear;
        public AIFuelConsumption ai_fuel_consumption;

        public PlayerTireWear player_tire_wear;
        public PlayerTireWearGripFalloff player_tire_wear_grip_falloff;

        public DraftInfluenceFactor draft_influence_factor;

        public float physics_wear_factor;

        public bool is_practice_enabled;
        public bool is_mp_trn;

        public bool is_showcase_race;

        /// <summary>
        /// Defaults: 10 laps for every lap count, no damage, no breakdowns, no ghost car, wear
        /// factor 1, and practice on.
        /// </summary>
        public FriendlyGameOptions()
        {
            qualify_type = QualifyType.QT_CLASSIC_2002_STYLE;
            lap_counts.SetAll(10);
            ghost_type = GhostCarType.GC_NONE;
            damage_mode = DamageMode.DM_DISABLED;
            breakdown_mode = BreakdownMode.BKDN_OFF;
            rules = Rules.FLAGS_NONE;

            ai_pack_spread = AIPackSpread.AIPS_NORMAL;

            physics_wear_factor = 1;
            is_practice_enabled = true;
            is_mp_trn = false;

            ai_tire_wear = AITireWear.ATW_NORMAL;
            ai_fuel_consumption = AIFuelConsumption.AFC_NORMAL;

            player_tire_wear = PlayerTireWear.PTW_NORMAL;
            player_tire_wear_grip_falloff = PlayerTireWearGripFalloff.PTG_NORMAL;

            draft_influence_factor = DraftInfluenceFactor.DIF_NORMAL;

            is_showcase_race = false;
        }
    }

	private static DORNEMEXOptionsHub g_global = null;

    private FriendlyGameOptions m_go;
    private DORNEMEXTrackRatingController m_track_rating_controller;
    private DORNEMEXForcedTrackRatingManager m_forced_track_rating_manager;
    private RaceResultsHandler m_race_results_handler;
    private IEventInfo m_event_info;

    private bool m_is_single_lap_race;

    private string m_driving_backwards_rule;

    private DORNEMEXScenario m_scenario;
    private LeagueType m_league;

    private StageConfiguration m_stage_cfg;

    /// <summary>
    /// Calls reset_game_options so m_go is set from the start; the track rating controller stays
    /// null until InitRaceDay.
    /// </summary>
    private DORNEMEXOptionsHub(IEventInfo default_event_info)
    {
        reset_game_options();
        m_scenario = null;
        m_driving_backwards_rule = string.Empty;
        m_is_single_lap_race = false;
        m_race_results_handler = new RaceResultsHandler();
        m_forced_track_rating_manager = new DORNEMEXForcedTrackRatingManager();
        m_event_info = default_event_info;
        m_league = LeagueType.CUP; // sane default.
        m_stage_cfg = StageConfiguration.CreateEmpty();
    }

    /// <summary>
    /// Every league case gives 40; the result drops to 25 when heats are assumed disabled or
    /// Policy.ProfileEachEvent returns true. Example: TRUCK with false and the policy off gives 40,
    /// and any league with true gives 25.
    /// </summary>
    public static int GetMaxRacingCars(LeagueType lt, bool assume_heats_are_disabled)
    {
        int proddiv = 0;
        switch (lt)
        {
            case LeagueType.CUP: proddiv = 40; break;
            case LeagueType.XFINITY: proddiv = 40; break;
            case LeagueType.TRUCK: proddiv = 40; break;
            default: proddiv = 40; break;
        }
        if (assume_heats_are_disabled || DORNEMEX.Policy.ProfileEachEvent())
            proddiv = 25;
        return proddiv;
    }

    /// <summary>
    /// The field type, AI strength and start order come from the caller and the rest from go; heat
    /// laps map to heat_laps, bMain to b_main_laps and aMain to race_laps.
    /// </summary>
    private static GameOptions make_game_options(FriendlyGameOptions go, PhysType.AIStrength ais, int ai_custom_strength, FieldType ft, bool start_race_in_car_list_order)
    {
        GameOptions cgo = new GameOptions();
        cgo.qualify_type = go.qualify_type;
        cgo.damage_mode = go.damage_mode;
        cgo.breakdown_mode = go.breakdown_mode;
        cgo.rules = go.rules;
        cgo.field_type = ft;
        cgo.heat_laps = go.lap_counts.heat;
        cgo.b_main_laps = go.lap_counts.bMain;
        cgo.race_laps = go.lap_counts.aMain;
        cgo.ghost_type = go.ghost_type;
        cgo.ai_strength = ais;
        cgo.ai_custom_strength = ai_custom_strength;
        cgo.ai_pack_spread = go.ai_pack_spread;
        cgo.ai_tire_wear = go.ai_tire_wear;
        cgo.ai_fuel_consumption = go.ai_fuel_consumption;
        cgo.player_tire_wear = go.player_tire_wear;
        cgo.player_tire_wear_grip_falloff = go.player_tire_wear_grip_falloff;
        cgo.draft_influence_factor = go.draft_influence_factor;
        cgo.physics_wear_factor = go.physics_wear_factor;

        // Flags start at 1 and gain 4 for a multiplayer tournament, giving 1 or 5;
        // mandatory_pitting is set false.
        cgo.flags = 1;
        if (go.is_mp_trn)
            cgo.flags |= 4;
        cgo.start_race_in_carlist_order = start_race_in_car_list_order;
        cgo.mandatory_pitting = false;
        cgo.showcase_race = go.is_showcase_race;
        return cgo;
    }

    private void reset_game_options()
    {
        m_go = new FriendlyGameOptions();
    }

    static bool should_test_stages() { return false; }
    static bool should_start_in_first_place() { return false; } // for debugging
    /// <summary>
    /// should_start_in_first_place returns false, so the result depends on multiplayer and the
    /// consistent-start policy.
    /// </summary>
    private static bool should_start_in_car_list_order()
    {
        return IsMultiplayer() || should_start_in_first_place() || DORNEMEX.Policy.ForceConsistentStart();
    }

    public bool IsPracticeEnabled()
    {
        return m_go.is_practice_enabled;
    }

    public void SetPracticeEnabled(bool b)
    {
        m_go.is_practice_enabled = b;
    }

    public void SetMPTournament(bool is_mp_trn)
    {
        m_go.is_mp_trn = is_mp_trn;
    }

    /// <summary>
    /// Maps each wear setting to a multiplier from 1 to 4; any other value keeps the previous
    /// factor.
    /// </summary>
    public void SetWearFactor(TrackSettingsConfig.WearFactorType t)
    {
        switch (t)
        {
            case TrackSettingsConfig.WearFactorType.WEAR_1X: m_go.physics_wear_factor = 1.0f; break;
            case TrackSettingsConfig.WearFactorType.WEAR_2X: m_go.physics_wear_factor = 2.0f; break;
            case TrackSettingsConfig.WearFactorType.WEAR_3X: m_go.physics_wear_factor = 3.0f; break;
            case TrackSettingsConfig.WearFactorType.WEAR_4X: m_go.physics_wear_factor = 4.0f; break;
            default: break;
        }
    }

    public void SetRules(PhysType.Rules r)
    {
        m_go.rules = r;
    }

    public QualifyType GetQualifyType()
    {
        return m_go.qualify_type;
    }

    public void SetQualifyType(QualifyType q)
    {
        m_go.qualify_type = q;
    }

    public void SetLeague(LeagueType l)
    {
        m_league = l;
    }

    public LeagueType GetLeague()
    {
        return m_league;
    }

    public void SetDamageMode(PhysType.DamageMode d)
    {
        m_go.damage_mode = d;
    }

    public void SetPlayerTireWear(PhysType.PlayerTireWear tw)
    {
        m_go.player_tire_wear = tw;
    }

    public void SetPlayerTireWearGripFalloff(PhysType.PlayerTireWearGripFalloff g)
    {
        m_go.player_tire_wear_grip_falloff = g;
    }

    public void SetDraftInfluenceFactor(PhysType.DraftInfluenceFactor d)
    {
        m_go.draft_influence_factor = d;
    }

    public void SetMiscellaneousAIOptions(PhysType.AIPackSpread ps, PhysType.AIFuelConsumption fc, PhysType.AITireWear tw)
    {
        m_go.ai_pack_spread = ps;
        m_go.ai_fuel_consumption = fc;
        m_go.ai_tire_wear = tw;
    }

    public void SetRaceResultsHandler(RaceResultsHandler race_results_handler)
    {
        m_race_results_handler = race_results_handler;
    }

    public RaceResultsHandler GetRaceResultsHandler()
    {
        return m_race_results_handler;
    }

    public IEventInfo GetEventInfo()
    {
        return m_event_info;
    }

    public void SetStageConfiguration(StageConfiguration cfg)
    {
        // While should_test_stages returns false, cfg is stored as given.
        if (should_test_stages())
        {
            StageConfiguration sc = StageConfiguration.CreateEmpty();
            sc.stage_cnt = 3;
            sc.end_lap[0] = 0;
            sc.end_lap[1] = 1; // "ends at last lap of lap 2"
            m_stage_cfg = sc;
        }
        else
        {
            m_stage_cfg = cfg;
        }
    }

    public StageConfiguration GetStageConfiguration()
    {
        return m_stage_cfg;
    }

    /// <summary>
    /// The single-lap flag wins over the stage test, and the stage test wins over the given counts;
    /// the constructor sets the flag false.
    /// </summary>
    public void SetRaceLaps(DORNEMEX.LapCounts laps)
    {
        if (m_is_single_lap_race)
        {
            m_go.lap_counts.SetAll(1);
        }
        else if (should_test_stages())
        {
            m_go.lap_counts.SetAll(3);
        }
        else
        {
            m_go.lap_counts = laps;
        }
    }

    public string GetDrivingBackwardsRule()
    {
        return m_driving_backwards_rule;
    }

    public void SetDrivingBackwardsRule(string s)
    {
        m_driving_backwards_rule = s;
    }

    public DORNEMEXScenario GetScenario()
    {
        return m_scenario;
    }

    /// <summary>
    /// Forces rules to FLAGS_BLACK_ONLY, replacing any earlier SetRules; other rules must be set
    /// after this call.
    /// </summary>
    public void SetScenario(DORNEMEXScenario sc)
    {
        m_scenario = sc;
        SetRules(Rules.FLAGS_BLACK_ONLY);
    }

    public bool GetIsShowcase()
    {
        return m_go.is_showcase_race;
    }

    public void SetIsShowcase(bool is_showcase)
    {
        m_go.is_showcase_race = is_showcase;
    }

    /// <summary>
    /// A non-null net game model in the game state counts as multiplayer.
    /// </summary>
    public static bool IsMultiplayer()
    {
        INetGameModel gm = GSProxy.gameState.GetNetGameModel();
        return gm != null;
    }

    public static bool GlobalObjectExists()
    {
        return g_global != null;
    }

    public static DORNEMEXOptionsHub GetGlobal()
	{
		return g_global;
	}

    /// <summary>
    /// Keeps an existing global and then ignores e; a null e falls back to the default track
    /// project event info.
    /// </summary>
    public static void MaybeCreateFakeOptionsHub(IEventInfo e)
    {
        if (g_global == null)
        {
            if (e == null)
            {
                e = GSProxy.GetDefaultTrackProjectEventInfo();
            }
            g_global = new DORNEMEXOptionsHub(e);
        }
    }

    /// <summary>
    /// Replaces any existing global without calling Destroy on it.
    /// </summary>
    public static void Create(IEventInfo e)
    {
        g_global = new DORNEMEXOptionsHub(e);
    }

    /// <summary>
    /// Clears the global slot whether or not this instance fills it; with the handler null, a later
    /// InitRaceDay on this instance fails at GetPlayerResult.
    /// </summary>
    public void Destroy()
    {
        m_race_results_handler = null;
        g_global = null;
    }

    /// <summary>
    /// The rating controller becomes null, so InitRaceDay must run again before
    /// MakePhysicsGameOptions.
    /// </summary>
    public void CleanUpRaceDay()
    {
        m_track_rating_controller = null;
        reset_game_options();
    }

    public DORNEMEXTrackRatingController GetTrackRatingController()
    {
        return m_track_rating_controller;
    }

    public DORNEMEXForcedTrackRatingManager GetForcedTrackRatingManager()
    {
        return m_forced_track_rating_manager;
    }

    public void InitRaceDay(string trackname)
    {
        int[] weightTTC = new int[0];
        TrackSettings.Data tsData = GSProxy.gameState.GetTrackSettingsData();
        // With no track settings data, the AI factor falls back to NORMAL.
        TrackSettingsConfig.AIFactorType aiFactor = (tsData != null) ? tsData.aiFactor : TrackSettingsConfig.AIFactorType.NORMAL;
        int trackRating = m_race_results_handler.GetPlayerResult().TrackRating;
        bool ratings_for_superspeedway_events_start_at_50 =
            m_event_info.track.trackType == DORNEMEX.TrackData.TrackType.SUPERSPEEDWAY;
        m_track_rating_controller = new DORNEMEXTrackRatingController(m_league, weightTTC, aiFactor, trackRating,
            ratings_for_superspeedway_events_start_at_50);
    }

    public PhysType.GameOptions MakePhysicsGameOptions()
    {
        PhysType.FieldType ft = IsMultiplayer() ? PhysType.FieldType.FT_FULL_FIELD :
            PhysType.FieldType.FT_SIP_OPPS;

        // Needs InitRaceDay since construction or the last CleanUpRaceDay, because the controller
        // is null until then.
        int ai_strength = m_track_rating_controller.GetEffectiveRating();

        PhysType.GameOptions cgo =
            make_game_options(m_go, PhysType.AIStrength.AI_CUSTOM, ai_strength, ft, should_start_in_car_list_order());

        return cgo;
    }
}
