/*
 * Sets up and runs one race session's physics and game-master services, exposing them through a
 * single global instance. Awake only subscribes do_awake, do_start, do_fixedUpdate, do_onGUI and
 * do_update to the race message relayer, so the real work runs when the relayer raises those
 * events. do_awake claims the global slot, prepares the options hub and car list, builds the
 * providers and feeds them, with the value-file collections, into the physics initializer.
 * do_start builds game options, creates overlays and the pitbox controller, and starts the game
 * master between PreEnable and Enable. OnDestroy tears everything down and clears the global slot
 * last.
 */
using DORNEMEX;
using System.Collections.Generic;
using System.Xml.Serialization;
using DLLBridge;
using UnityEngine;
using NHostData;
using GameState = DORNEMEX.GameState;

public class DORNEMEXProviderManager : MonoBehaviour
{
	/// <summary>
	/// Collects every provider in start_phys_dll; attempt_destroy destroys it after the game
	/// master.
	/// </summary>
	private CPhysInitializer m_phys_subsys = null;
	private DORNEMEXGhostDataRecorder m_ghostdata_recorder = null;
	private DORNEMEXOptionsHub m_options_hub = null; 
	/// <summary>
	/// Created in do_awake, started in do_start, and nulled in attempt_destroy; most per-frame and
	/// getter calls assume it is non-null.
	/// </summary>
	private JalvoTixMaster m_gm = null;
	/// <summary>
	/// The same collection that start_phys_dll builds as value_files; CreateTrackInfoValueTable
	/// reads track info objects from it.
	/// </summary>
	private IValueFileObjectCollectionProvider m_vfoc = null;
	private DiagnosticGFXProvider m_diag_gfx = null;
	private CRecordProvider m_record = null;
	private CEventProvider m_event_p = null; 
    private DORNEMEXCenterlineProvider m_centerline = null;
    private DORNEMEXGhostDataProvider m_ghostdata = null;	
	private DORNEMEXPitStallProvider m_pitstall = null;
	private CPitInfoProvider m_pitinfo = null;
    private CPitTasksProvider m_pittasks = null;
	private DORNEMEXPhysXProvider m_px = null; 
	private TVCamProvider m_tvcam = null;
	private GarageSetupManager m_garage_setup_manager = null;
	private DORNEMEXTerrainProvider m_terrain_provider = null;
    private DORNEMEX.PreRaceAnimations m_prerace_animations = null;
    private DORNEMEX.RaceIntroCutScene m_race_intro_cutscene = null;
    private DORNEMEX.RaceStoryManager m_race_story_manager = null;
	private TimeWarp m_timewarp;

	/// <summary>
	/// The default chassis and transmission come from the league's default car data in
	/// start_phys_dll.
	/// </summary>
	private PhysicsObjects.Chassis m_default_chassis;
	private PhysicsObjects.Transmission m_default_transmission;
	/// <summary>
	/// Taken from the track physics table's engine name, or from the default car data when that
	/// lookup fails.
	/// </summary>
	private PhysicsObjects.Engine m_example_engine;
	/// <summary>
	/// Default physics values after the track's tweaks for the current league, kept from
	/// add_track_info_objects.
	/// </summary>
	private D2DConvertedDataWarehouse.Physics m_track_physics_table;

	[Header("Critically Important Information")]
	[SerializeField] string m_trackname = null;
	[SerializeField] HangoutZones m_hangout_zones = null;

	[Header("Game Options For Testing")]
	[SerializeField] private DORNEMEX.LeagueType m_league;
	[SerializeField] private EventInfo m_event = null;
	/// <summary>
	/// Any nonzero value switches the AI to AI_CUSTOM; a value outside 85..105, for example 110,
	/// only logs a warning and is still used.
	/// </summary>
	[Tooltip("Set to 85->105, or zero")] [SerializeField] private int m_custom_ai_strength = 0;
	[SerializeField] private PhysType.Rules m_rules;
	[SerializeField] private PhysType.DamageMode m_damage_mode;
	[Tooltip("Not available in splitscreen")]
	[HideInInspector]
	[SerializeField] private PhysType.QualifyType m_qualify_type;
	[SerializeField] [HideInInspector] private bool m_fake_stages = false;
	/// <summary>
	/// Counts toward the larger car limit in do_awake and also sets the HeatOverride flag in
	/// do_start.
	/// </summary>
	[SerializeField] private bool m_disable_heats = false;
	/// <summary>
	/// Decides whether the fabricated car list has two humans or one.
	/// </summary>
	[SerializeField] private bool m_is_split_screen = false;
	/// <summary>
	/// A positive value overrides race, heat and B-main laps together; zero keeps the options hub
	/// values.
	/// </summary>
	[SerializeField] private int m_race_laps = 0;
	[Tooltip("Override default AI Car Count")]
	[SerializeField] private bool m_custom_ai_car_count = false;
	/// <summary>
	/// Read only when m_custom_ai_car_count is set; otherwise the count comes from the league's
	/// maximum.
	/// </summary>
	[SerializeField] private int m_ai_car_count;
	/// <summary>
	/// Used only when greater than zero.
	/// </summary>
	[SerializeField] [HideInInspector] private float m_wear_factor = 0.0f;

	[Header("Developer Tools")]
	[SerializeField] public float OverrideFOV;
	[SerializeField] private bool m_record_ghostcar;
	[SerializeField] private bool m_show_tvcam_info;
	[SerializeField] private bool m_test_scenario = false;
	[SerializeField] private bool m_ai_pit_logging = false;
	[SerializeField] private bool m_ai_diagnostics = false;
	[SerializeField] private bool m_ai_enthusiastic_practice = false;
	[SerializeField] private bool m_disable_catchup_mode = false;
	[SerializeField] private bool m_export_player_setup = false;
	/// <summary>
	/// When true, do_awake creates the per-frame logger; otherwise m_mpf_log stays null and each
	/// use is skipped.
	/// </summary>
	static private bool ENABLE_FPS_LOG = false;
	private MillisecondsPerFrameLogger m_mpf_log = null;

	/// <summary>
	/// Toggled with the L key in the editor and mirrored to the physics library.
	/// </summary>
	private bool m_player_uses_lite_physics = false;

	/// <summary>
	/// do_awake asserts this slot is empty, and attempt_destroy clears it last, so only one manager
	/// may be live at a time.
	/// </summary>
	static private DORNEMEXProviderManager g_global = null;
	
	private void OnDrawGizmos()
	{
		// The diagnostic provider exists only after do_awake, and gizmos can be drawn before that.
		if (m_diag_gfx != null)
		{
			m_diag_gfx.RenderGizmos();
		}
	}
	
	/// <summary>
	/// Subscribed to the record provider's lap event in do_awake; non-player cars and lap 0 are
	/// ignored.
	/// </summary>
	private void notify_new_lap(int car, int lap, float time, int pos)
	{
		if (!m_gm.IsPlayerCar(car)) return;
		if (0 == lap) return;

		if (m_ghostdata_recorder != null)
		{
			m_ghostdata_recorder.NotifyNewPlayerLap();
		}

		if (m_mpf_log != null)
		{
			m_mpf_log.NotifyFinishLap(lap);
		}	
	}

	/// <summary>
	/// Gathers AIException components from the direct children of the game data's exception root
	/// into an "aiexcept.val" collection. Children without the component are skipped, and a null
	/// root adds nothing. A root with no children still adds an empty collection.
	/// </summary>
	private static void add_ai_exceptions(CValueFileObjectCollectionProvider dst, PhysDLLGameDataObjects pdg)
	{
		GameObject c = pdg.ai_exceptions;
		if (c == null) return;
		CValueFileObjectCollection vfoc = new CValueFileObjectCollection("aiexcept.val");
		for (int i = 0; i < c.transform.childCount; ++i)
		{
			GameObject g = c.transform.GetChild(i).gameObject;
			AIException ai_e = g.GetComponent<AIException>();
			if (ai_e == null) continue;
			vfoc.AddObject("Exception", ai_e.GetBGAIExceptionObject());
		}
		dst.AddCollection(vfoc);
	}
	
	/// <summary>
	/// Adjusts the track-tweaked AI table by the player's settings. Stability scales the existing
	/// values: with a bump_force of 1.0, Low gives 0.25 and doubles the aftershock, High gives 1.8
	/// and halves it, and any other setting leaves both as they are.
	/// </summary>
	private void adjust_ai_settings(D2DConvertedDataWarehouse.AI dst)
	{
		var ps = GameState.GSProxy.playerState;
		GameState.Settings.Data sd = ps.GetSettingsData();
		switch (sd.aiStability)
		{
			case PhysType.AIStability.Low:
				dst.bump_force = dst.bump_force * 0.25f;
				dst.bump_aftershock *= 2.0f;
				break;
			case PhysType.AIStability.High:
				dst.bump_force *= 1.8f;
				dst.bump_aftershock *= 0.5f;
				break;
		}
		// Recovery replaces the spin factor outright instead of scaling it, so a higher setting
		// yields a smaller value, from 10 down to about 1.67.
		switch (sd.aiRecovery)
		{
			case PhysType.AIRecovery.Low:
				dst.bump_aftershock_spin_f = 10.0f;
				break;
			case PhysType.AIRecovery.Normal:
				dst.bump_aftershock_spin_f = 3.33333333f;
				break;
			case PhysType.AIRecovery.High:
				dst.bump_aftershock_spin_f = 1.6666666f;
				break;
		}
		// The grid spread setting applies only when there is no net game model; networked races
		// keep the track's value.
		bool islocalRace = (GameState.GSProxy.gameState.GetNetGameModel() == null);
		if (islocalRace)
		{
			switch (sd.aiStartingGridSpread)
			{
				case PhysType.AIStartingGridSpread.Low:
					dst.ym_restart_intercar = dst.ym_restart_intercar * 0.25f;
					break;
				case PhysType.AIStartingGridSpread.High:
					dst.ym_restart_intercar = dst.ym_restart_intercar * 1.5f;
					break;
			}
		}


		PhysType.AIMechanicalFailures mfail = sd.aiMechanicalFailures;
		// Competition mode forces Low whatever the player chose. None replaces hog_f with -1,
		// while Low and High scale it: 4 becomes 8 or 2.
		if (DORNEMEX.CompetitionMode.IsCompetitionModeEnabled()) mfail = PhysType.AIMechanicalFailures.Low;
		switch (mfail)
		{
		case PhysType.AIMechanicalFailures.None:
			dst.hog_f = -1.0f;
			break;
		case PhysType.AIMechanicalFailures.Low:
			dst.hog_f = dst.hog_f*2.0f;
			break;
		case PhysType.AIMechanicalFailures.High:
			dst.hog_f = dst.hog_f*0.5f;
			break;
		}
		// This setting can only disable draft buddies, never enable them.
		if (!(sd.enableDraftBuddies))
			dst.enable_draftbuddy = false;
	}

	/// <summary>
	/// Adds the Physics, AI and three skill tables as track info objects, tweaked for the current
	/// league. The engine lookup reads from dst, so start_phys_dll calls this only after
	/// AddSomeGameObjects has filled it.
	/// </summary>
	private void add_track_info_objects(CValueFileObjectCollectionProvider dst, ID2DConvertedTrackData td)
	{
        DORNEMEX.LeagueType l = DORNEMEXOptionsHub.GetGlobal().GetLeague();	
        D2DConvertedDataWarehouse.Physics phys = D2DConvertedDataWarehouse.Physics.MakeDefault();
		td.TweakPhysics(phys, l);
		dst.AddTrackInfoObject("Physics", phys);

        m_track_physics_table = phys;
        IValueFileObjectCollectionProvider temp = dst;
        IValueFileObjectCollection engine_collection = temp.GetObjectCollection("stock.car/physics.val");
        // The as-cast yields null when the name is missing or not an engine; only a warning is
        // logged here, and start_phys_dll supplies the default engine afterwards.
        m_example_engine = engine_collection.GetObject(phys.engine_name) as PhysicsObjects.Engine;
        if (m_example_engine == null)
		{
            DORNEMEXDebug.LogWarn("Incomplete physics");
		}

		D2DConvertedDataWarehouse.AI ai = D2DConvertedDataWarehouse.AI.MakeDefault();
		td.TweakAI(ai, l);
		adjust_ai_settings(ai);
		dst.AddTrackInfoObject("AI", ai);
		// Index i is cast to the Skill enum, so the order of these names must match skill values
		// 0, 1 and 2.
		string[] skills = { "AIEasySimCup", "AIMediumSimCup", "AIHardSimCup" };
		for (var i = 0; i < skills.Length; ++i)
		{
			var s = (D2DConvertedDataWarehouse.Skill)i;
			D2DConvertedDataWarehouse.SkillTable sk = td.GetSkillTable(s, l);
			dst.AddTrackInfoObject(skills[i], sk);
		}
	}

	/// <summary>
	/// The game project gets the standard creator; other run modes get a track-project creator
	/// built from the chassis name.
	/// </summary>
	private static ICarGraphicalObjectCreator get_car_goc(string chassis_name)
	{
		if (DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
			return new CarGraphicalObjectCreator();
		else
			return new TrackProjectCarGraphicalObjectCreator(chassis_name);
	}

	private static DORNEMEX.Pitboxes.IPitboxGraphicalObjectCreator get_pit_goc()
	{
		return new DORNEMEX.Pitboxes.PlaceholderPitboxGraphicalObjectCreator();
	}

	/// <summary>
	/// Unity's Awake only wires up relayer events; nothing is initialised here.
	/// </summary>
	private void Awake()
	{
        DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.e_OnAwake += this.do_awake;
        DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.e_OnStart += this.do_start;
        DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.e_OnFixedUpdate += this.do_fixedUpdate;
        DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.e_OnGUI += this.do_onGUI;
        DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.e_OnUpdate += this.do_update;
	}

	private static DORNEMEX.LeagueType validate_league(DORNEMEX.LeagueType l)
	{
		if (LeagueManager.IsValidLeague(l)) return l;
		return DORNEMEX.LeagueType.CUP;
	}

	/// <summary>
	/// Outside game-project mode, this waits until the app manager is ready, sets the current
	/// league, and checks that the inspector event belongs to it. The restrictor's predicate reads
	/// the captured is_done, which becomes true only after those steps have finished.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		if (!DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
		{
			bool is_done = false;
			DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.TryAddRestrictor(new DORNEMEX.TrackSupport.GenericMessageRestrictor(() => is_done));
			while (!DORNEMEX.Globals.AppManager.IsInited())
			{
				// must wait for LeagueManager to be ready
				yield return null;
			}
			m_league = validate_league(m_league);
			if (m_test_scenario)
			{
				DORNEMEXScenario sc = find_test_scenario();
				if (sc == null)
					DORNEMEXDebug.LogWarn("DORNEMEXScenario is null");
				
				yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(sc.GetLeague());
			}
			else
			{
				yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(m_league);
			}
			
			// A missing event only logs a warning; m_event itself is not changed.
			if (m_event != null)
			{
				ILeagueDataProvider ldp = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueDataProvider();
				DORNEMEX.EventList eventList = ldp.eventList;
				bool found = false;
				for (int i = 0; i < eventList.Count; ++i)
				{
					if (eventList[i].id == m_event.id)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					DORNEMEXDebug.LogWarn("Provided event {0} not found in current league (Using default event)", m_event.id);
				}
			}
			is_done = true;
		}
    }

	/// <summary>
	/// Registers every provider that do_awake built with a new physics initializer, then builds the
	/// value-file collection from the default car data, the track tables and the AI exceptions. The
	/// providers must already exist, and the car list must already be filled, because the pit info
	/// provider reads the racing car count.
	/// </summary>
	private void start_phys_dll(PhysDLLGameDataObjects gdp)
	{
		m_phys_subsys = new CPhysInitializer();
		m_phys_subsys.AddItem( gameObject.AddComponent<DORNEMEXConsoleProvider>() );
		m_phys_subsys.AddItem( new LogProvider() );
		m_phys_subsys.AddItem( m_diag_gfx );
		m_phys_subsys.AddItem( m_centerline ); // add centerline sp to items
		m_phys_subsys.AddItem( m_ghostdata );
		m_phys_subsys.AddPitTasksItem( m_pittasks, new DORNEMEXPitPhobProvider() );
		m_phys_subsys.AddItem( m_record );
		m_phys_subsys.AddItem( m_event_p );
		m_phys_subsys.AddItem( m_px );
		m_phys_subsys.AddItem( m_tvcam );
		m_phys_subsys.AddItem( new CMGIInputControlProvider() );
		m_phys_subsys.AddItem( m_terrain_provider );
		var options_p = new COptionsProvider();
		D2DOptionsBridge.AddInitialOptions(options_p);
		m_phys_subsys.AddItem(options_p);
		
		// now the important stuff
		ID2DConvertedTrackData td = D2DConvertedDataWarehouse.Finder.GetTrackData(m_trackname);
		// Everything below reads from td, so an unknown track name stops here.
		DORNEMEXDebug.Assert(td != null);
		m_phys_subsys.AddItem( new CarDataProvider(td) );
		PhysicsObjects.ICarPhysicsData stockcar = DLLGameDataHelper.GetDefaultChassisData(m_options_hub.GetLeague());
		m_default_chassis = stockcar.MakeChassis();
		m_default_transmission = stockcar.MakeTransmission();
		{
			m_px.InitCollisionData( new CarCollisionSetupData(stockcar.FriendlyName()) );
			m_px.SetCarGOC(get_car_goc(stockcar.FriendlyName()) );
		}
		IEventInfo ei = m_options_hub.GetEventInfo();
		var value_files = new CValueFileObjectCollectionProvider();
		// The collection is fully filled before the initializer receives it and before
		// CPitInfoProvider, which also reads it, is built.
		DLLGameDataHelper.AddSomeGameObjects(value_files, stockcar, ei.track.driverRankingCategory, ei.track.highlineCategory);
		add_track_info_objects(value_files, td);
		add_ai_exceptions(value_files, gdp);
		m_phys_subsys.AddItem( value_files );
		// Runs after add_track_info_objects, which left the engine null when the named engine was
		// not found.
		if (m_example_engine == null) {
			// use the default engine instead (which should always be OK)
			m_example_engine = stockcar.MakeEngine();
		}
		m_vfoc = value_files;
		m_pitinfo = new CPitInfoProvider(m_centerline, value_files,
										 CarList.GetGlobal().GetRacingCarCount());
		m_phys_subsys.AddPitInfoItem( m_pitinfo, m_pitstall );
		if (DORNEMEX.Policy.IsEditor())
		{
			// The editor-only inspector reads the same value-file collection.
			var lpdi = gameObject.AddComponent<LivePhysDataInspector>();
			lpdi.Init(value_files);
		}
	}

	public PhysicsObjects.Chassis GetDefaultChassis()
	{
		return m_default_chassis;
	}

	public PhysicsObjects.Transmission GetDefaultTransmission()
	{
		return m_default_transmission;
	}

	public PhysicsObjects.Engine GetExampleEngine()
	{
		return m_example_engine;
	}

	public D2DConvertedDataWarehouse.Physics GetTrackPhysicsTable()
	{
		return m_track_physics_table;
	}

	private void create_overlaysys(Transform parent)
	{
		// Parented to the runtime tree passed in by do_start, so the overlay system lives and dies
		// with that tree.
		GameObject g = new GameObject("OverlaySys");
		g.AddComponent<OverlaySys>();
		g.transform.parent = parent;
	}

	// finds a DORNEMEXScenario in the parent (of __this__ object), assuming its the sibling of this gameobject
	// if none found, return null
	private DORNEMEXScenario find_test_scenario()
	{
		Transform t = this.transform.parent;
		DORNEMEXScenario sc = DORNEMEXUtil.GetChildComponent<DORNEMEXScenario>(t);
		return sc;
	}

	private T fabricate<T>(string name) where T : MonoBehaviour
	{
		// Each call adds a new child GameObject under this manager holding one component of type
		// T.
		GameObject go = new GameObject(name);
		T t = go.AddComponent<T>();
		go.transform.parent = this.transform;
		return t;
	}

	/// <summary>
	/// Order matters: options hub and car list first, then the providers, race day, shared game
	/// data, the physics initializer, player setups and finally the event hooks.
	/// </summary>
	private void do_awake()
	{
		// A second live manager would trip this assert before it overwrites the slot.
		DORNEMEXDebug.Assert(g_global == null);
		g_global = this;

		// Bootstrap Fake Options Hub
		DORNEMEXOptionsHub.MaybeCreateFakeOptionsHub(m_event);

		// General
		m_options_hub = DORNEMEXOptionsHub.GetGlobal(); 

		// Sub-Components
		if (!DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
		{
			fabricate<DORNEMEXRumbleController>("rumble-controller");
			fabricate<DORNEMEXForceFeedbackController>("ff-controller");
			if (m_test_scenario)
			{
				GameState.GSProxy.SetCurrentGameMode(GameState.GSProxy.GameMode.CHALLENGES);
				DORNEMEXScenario sc = find_test_scenario();
				if (sc == null)
					DORNEMEXDebug.LogWarn("DORNEMEXScenario is null");
				m_options_hub.SetLeague(sc.GetLeague());
				m_options_hub.SetScenario(sc);

				IScenarioManager scenarioManager = GameState.GSProxy.gameState.GetScenarioManager();
				scenarioManager.PrepareToLaunchScenarioForTesting(sc);
				CarList.GetGlobal().SetParticipants(scenarioManager.MakeParticipantList());
			}
			else
			{
				GameState.GSProxy.SetCurrentGameMode(GameState.GSProxy.GameMode.QUICK_RACE);
				m_league = validate_league(m_league);
				m_options_hub.SetLeague(m_league);
				int n_humans = (m_is_split_screen ? 2 : 1);
				// With a league maximum of 40 and one human, 39 AI cars are made; split screen
				// gives 38, and it also selects the larger limit, as disabling heats does.
				int n_ai = m_custom_ai_car_count ? m_ai_car_count : DORNEMEXOptionsHub.GetMaxRacingCars(m_league, m_is_split_screen || m_disable_heats) - n_humans;
				CarList.GetGlobal().FabricateNewCarList(n_ai, n_humans);
				if (m_qualify_type != PhysType.QualifyType.QT_NEW_STYLE || CarList.GetGlobal().CountPlayers() == 1)
					m_options_hub.SetQualifyType(m_qualify_type);
			}
		}

		// Physics Subsystem Components
		m_centerline = new DORNEMEXCenterlineProvider();
		m_px = new DORNEMEXPhysXProvider(); 
		m_pitstall = new DORNEMEXPitStallProvider();
		m_ghostdata = new DORNEMEXGhostDataProvider();
		m_record = new CRecordProvider(); 
		m_event_p = new CEventProvider();
		m_diag_gfx = new DiagnosticGFXProvider();
		m_gm = new JalvoTixMaster();
		m_tvcam = new TVCamProvider();
		m_pittasks = new CPitTasksProvider();
		m_terrain_provider = new DORNEMEXTerrainProvider();
        m_prerace_animations = new DORNEMEX.PreRaceAnimations();
        m_race_intro_cutscene = new DORNEMEX.RaceIntroCutScene();
        m_race_story_manager = new DORNEMEX.RaceStoryManager();
        LoadPhysCam.DoLoadPhysCam(this.transform);
        
		m_options_hub.InitRaceDay(m_trackname);

		// Compatibility with old game
		var gdp = new PhysDLLGameDataObjects();
		gdp.CompatibilityInit(m_hangout_zones);	
		m_ghostdata.NotifyAwake(gdp);

		// Init physics subsystem
		start_phys_dll(gdp);
		// One garage setup is applied per player car, by index from 0 to player_cars - 1.
		int player_cars = CarList.GetGlobal().CountPlayers();
		CarDataProvider car_data = CarDataProvider.GetGlobal();
		
		// Garage setup (get most recently played setup)
		m_garage_setup_manager = new GarageSetupManager(m_options_hub.GetEventInfo().track.id, player_cars, m_options_hub.GetLeague());
		for (int setup_index = 0; setup_index < player_cars; ++setup_index)
		{
			car_data.SetPlayerSetup(setup_index, m_garage_setup_manager.GetCurrentSetupInfo(setup_index).setup);			
		}

		// LeaveTrack removes the lap handler; the race mode handler stays attached.
		m_gm.RestartNewRaceModeEvent += new System.Action<PhysType.RaceMode>(notify_new_race_mode);
		m_record.NewLapEvent += new CRecordProvider.f_NotifyNewLap(notify_new_lap);
		m_centerline.NotifyAwake(gdp);
		m_px.NotifyAwake(m_gm);
		m_pitstall.NotifyAwake(gdp);
		m_pitinfo.NotifyAwake(gdp);
		// Support objects hang under the physics provider's runtime tree, as does everything else
		// this class instantiates.
		DORNEMEXPhysicsPrefabWarehouse.GetGlobal().CreateVariousRuntimeSupportObjects( m_px.GetRootRuntimeTree().transform );
		// The ghost recorder exists only outside game-project mode, so notify_new_lap and do_start
		// check it for null.
		if (m_record_ghostcar && !DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
		{
			m_ghostdata_recorder = DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateGhostDataRecorder( m_px.GetRootRuntimeTree().transform );
			m_ghostdata_recorder.SetGamedata(gdp);
		}
		if (ENABLE_FPS_LOG)
			m_mpf_log = new MillisecondsPerFrameLogger(m_trackname);
	}
    
	/// <summary>
	/// Requires do_awake to have run, and creates the time warp that do_fixedUpdate relies on.
	/// </summary>
	private void do_start()
	{
		PhysType.GameOptions gop = m_options_hub.MakePhysicsGameOptions();
		if (!DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
		{
			// Inspector overrides apply only outside game-project mode; otherwise the options hub
			// values stand.
			if (m_wear_factor > 0.0f) gop.physics_wear_factor = m_wear_factor; 
			if (m_race_laps > 0) { gop.race_laps = m_race_laps; gop.heat_laps = m_race_laps; gop.b_main_laps = m_race_laps; }
			gop.rules = m_rules;
			if (m_custom_ai_strength != 0)
			{
				if (m_custom_ai_strength > 105 || m_custom_ai_strength < 85)
					DORNEMEXDebug.LogWarn("AI Strength maybe out of bounds for artificial opponent. Unexpected Results. Going with unset value though");
				
				gop.ai_strength = PhysType.AIStrength.AI_CUSTOM;
				gop.ai_custom_strength = m_custom_ai_strength;
			}
			if (m_fake_stages)
				m_options_hub.SetStageConfiguration(PhysType.StageConfiguration.CreateBogus(gop.race_laps));
			// Each flag sets the bit at its enum value, so a value of 3 ORs in 8, keeping any bits
			// already set.
			if (m_ai_pit_logging)
				gop.flags = gop.flags | (1u << (int)PhysType.GameOptionFlags.LogAIPits);
            if (m_ai_enthusiastic_practice)
                gop.flags = gop.flags | (1u << (int)PhysType.GameOptionFlags.AIPractices);
            if (m_disable_catchup_mode)
                gop.flags = gop.flags | (1u << (int)PhysType.GameOptionFlags.DisableAggro);
            if (m_disable_heats)
                gop.flags = gop.flags | (1u << (int)PhysType.GameOptionFlags.HeatOverride);
			gop.damage_mode = m_damage_mode;
		}
		// Runs in every mode, so the car blender always gets the final damage mode.
		DORNEMEX.CarManager.CarBlender.SetDamageMode(gop.damage_mode);

		DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateInGameOverlays( m_px.GetRootRuntimeTree().transform );


		{
			// final item
			var pitboxController = DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiatePitBoxController( m_px.GetRootRuntimeTree().transform );
			pitboxController.Init(get_pit_goc(), m_pitstall);
		}
		// PreEnable must come before the game master's Startup, and Enable after it.
		m_px.PreEnable();

		m_gm.Startup( m_trackname, gop, m_record, m_options_hub.GetDrivingBackwardsRule() );
		m_px.Enable();

		m_timewarp = new TimeWarp();

		if (m_ghostdata_recorder != null)
		{
			// The recorder always follows car 0.
			m_ghostdata_recorder.SetPlayerCar( m_px.GetRigidBody(0), 0 );
		}
        // kick off these stories before the lights are on at the start of a race as a few have a building sequence
        m_race_story_manager.BeginRaceStories();

        DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateTrainingLine( m_px.GetRootRuntimeTree().transform );
		create_overlaysys(m_px.GetRootRuntimeTree().transform);
	}

	private void do_fixedUpdate()
	{
		// m_timewarp is first assigned in do_start, so this runs correctly only once do_start has
		// completed.
		m_px.NotifyFixedUpdate();
		m_timewarp.NotifyFixedUpdate();
	}

	private void do_onGUI()
	{
		// Any key press is forwarded to the game master, in every mode.
		var ev_ty = Event.current.GetTypeForControl(0);
		if ( ev_ty == EventType.KeyDown )
		{
			m_gm.NotifyKeyEvent();
		}
		if ( DORNEMEX.Policy.IsEditor() )
		{
			if (ev_ty == EventType.KeyDown)
			{
				if ( Event.current.keyCode == KeyCode.L )
				{
					m_player_uses_lite_physics = !m_player_uses_lite_physics;
					PhysDLL.PlayerCarSetLitePhysics(m_player_uses_lite_physics);
				}
				
				if ( Event.current.keyCode == KeyCode.D )
				{
					// enable ai diagnostic for all cars
					for (int i = 0; i < CarList.GetGlobal().GetRacingCarCount(); ++i)
					{
						m_px.GetRigidBody(i).GetComponent<MGIAIDiagnostic>().BecomeEnabled();
					}
				}
			}
			if ( m_player_uses_lite_physics )
			{
				// The label blinks: it is white for the first half of each real-time second and
				// green for the second half.
				GUI.color = (Time.realtimeSinceStartup%1.0f < 0.5f) ? Color.white : Color.green;
				var r = new Rect(Screen.width/2, Screen.height/4, 100.0f, 40.0f);
				GUI.Label( r, "LITE" );
			}
			if (m_show_tvcam_info)
			{
				// Only viewport 0's camera is checked for TV camera info.
				m_tvcam.NotifyOnGUI( m_gm.GetCameraProperties(0).IsTVCamera() );
			}
		}
	}
	
	private void notify_new_race_mode(PhysType.RaceMode rm)
	{
		// Each race mode change restarts the frame-time log.
		if (m_mpf_log != null)
		{
			m_mpf_log.Reset();
		}
	}

	/// <summary>
	/// Members are nulled as they are destroyed, so a second call skips them; each story, cutscene
	/// and animation singleton is destroyed only while still instantiated. The game master goes
	/// first and the global slot is cleared last.
	/// </summary>
	private void attempt_destroy()
	{
        if (m_gm != null) 
        { 
            m_gm.Destroy(); 
            m_gm = null; 
        }
	    
        if (m_phys_subsys != null) 
        { 
            m_phys_subsys.Destroy(); 
            m_phys_subsys = null; 
        }
	    
        if (m_px != null) 
        { 
            m_px.Destroy(); 
            m_px = null; 
        }

		if (m_options_hub != null)
		{
			m_options_hub.CleanUpRaceDay();
		}

        if (m_prerace_animations != null)
        {
            if (DORNEMEX.Types.BaseSingleton<DORNEMEX.PreRaceAnimations>.isInstantiated)
                m_prerace_animations.Destroy();

            m_prerace_animations = null;
        }

        if (m_race_intro_cutscene != null)
        {
            if (DORNEMEX.Types.BaseSingleton<DORNEMEX.RaceIntroCutScene>.isInstantiated)
                m_race_intro_cutscene.Destroy();

            m_race_intro_cutscene = null;
        }

        if (m_race_story_manager != null)
        {
            if (DORNEMEX.Types.BaseSingleton<DORNEMEX.RaceStoryManager>.isInstantiated)
            {
                m_race_story_manager.EndRaceStories();
                m_race_story_manager.Destroy();
            }

            m_race_story_manager = null;
        }

		g_global = null; // last thing to do!
	}

	public void LeaveTrack()
	{
		// Removal works with a new delegate because delegates compare equal by target and method.
		m_record.NewLapEvent -= new CRecordProvider.f_NotifyNewLap(notify_new_lap);
	}

	private void OnDestroy()
	{
		attempt_destroy();
	}
	
	public static DORNEMEXProviderManager GetGlobal()
	{
		// This is null before do_awake and after attempt_destroy.
		return g_global;
	}

	public Rigidbody GetFocusRigidbody(int viewport)
	{
		// The game master picks the focus car index for the viewport, and the physics provider
		// maps that index to its rigidbody.
		return m_px.GetRigidBody(m_gm.GetFocusCar(viewport));
	}

	public DORNEMEXGhostDataProvider GetGhostDataProvider()
	{
		return m_ghostdata;
	}

	public CRecordProvider GetRecordProvider()
	{
		return m_record;
	}

	public DORNEMEXPhysXProvider GetPhysXProvider()
	{
		return m_px;
	}

	public JalvoTixMaster GetGameMaster()
	{
		return m_gm;
	}

	public DORNEMEXPitStallProvider GetPitStallProvider()
	{
		return m_pitstall;
	}

    public CPitTasksProvider GetPitTasksProvider()
    {
        return m_pittasks;
    }

	public CEventProvider GetEventProvider()
	{
		return m_event_p;
	}

	public IPitInfoProvider GetPitInfoProvider()
	{
		return m_pitinfo;
	}

	public GarageSetupManager GetGarageSetupManager()
	{
		return m_garage_setup_manager;
	}

	public DORNEMEXTerrainProvider GetTerrainProvider()
	{
		return m_terrain_provider;
	}
	
	public bool IsSoundEnabled()
	{
		// This returns true in every case.
		return true;
	}
    private void do_update()
	{
		// The physics provider is updated before the game master, then the optional frame logger.
		m_px.NotifyUpdate();
		m_gm.NotifyUpdate();
		if (m_mpf_log != null) {	
			m_mpf_log.NotifyUpdate();
		}		
	}

	public bool IsForcingHardAI()
	{
		// Any nonzero custom strength counts, but only outside game-project mode.
		return m_custom_ai_strength != 0 && !DORNEMEX.Globals.AppManager.AppRunModeIsGameProject();
	}

	public string GetTrackname()
	{
		return this.m_trackname;
	}
	
	public IValueTable CreateTrackInfoValueTable(string name)
	{
		// Valid names are those added by add_track_info_objects, such as "Physics", "AI" and the
		// skill table names; the collection exists only after start_phys_dll.
		IValueFileObject ivfo = m_vfoc.GetTrackInfoObject(name);
		CReflectionValueTable rvt = new CReflectionValueTable(name, ivfo);
		return rvt;
	}

	public bool ShouldEnableAIDiagnostics()
	{
		// Both developer toggles take effect only when the policy reports the editor.
		return DORNEMEX.Policy.IsEditor() && m_ai_diagnostics; 
	}

	public bool ShouldExportPlayerSetups()
	{
		return DORNEMEX.Policy.IsEditor() && m_export_player_setup; 
	}

	public Bounds GetCenterlineBounds()
	{
		return m_centerline.GetBounds();
	}

	/// <summary>
	/// Forwards physics log strings to the debug log; an abnormal termination request does nothing.
	/// </summary>
	private class LogProvider : ILogProvider
	{
		public LogProvider() {}
		void ILogProvider.AbnormallyTerminate() { }
		void ILogProvider.LogString(string s) { DORNEMEXDebug.DebugLogFormat(s); }		
	}
}
