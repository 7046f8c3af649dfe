using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.UI.Screens.Common_CharacterCreator;
using DORNEMEX.UI.Screens.Common_GridMainMenu;
using DORNEMEX.UI.Screens.Common_PaintKit;
using DORNEMEX.Utility.MemCard;
using UnityEngine;

namespace DORNEMEX.Globals
{
    /// <summary>
    /// The boot: the first object of the program. It lives for the whole run, owns the system
    /// objects and brings the game's systems up in the order they need each other.
    /// </summary>
    public class AppManager : MonoBehaviour
    {
        /// <summary>
        /// GAME_PROJECT is the whole game from its front end; TRACK_PROJECT is a race scene run on
        /// its own, with the boot made by that scene.
        /// </summary>
        public enum AppRunMode
        {
            GAME_PROJECT,
            TRACK_PROJECT
        }

        private const string CAR_MANAGER_PREFAB = "Cars/CarManager";
        private const string UI_CAR_PREFAB = "Cars/UICar";
        private const string FRONT_END_PREFABS = "FrontEnd/";

        /// <summary>
        /// Split screen is played by two local players.
        /// </summary>
        private const int SPLIT_SCREEN_PLAYERS = 2;

        private static AppManager s_instance;

        [SerializeField] private AppRunMode m_run_mode = AppRunMode.GAME_PROJECT;

        private bool m_inited = false;

        public static bool IsInited()
        {
            return s_instance != null && s_instance.m_inited;
        }

        public static bool AppRunModeIsGameProject()
        {
            return s_instance != null && s_instance.m_run_mode == AppRunMode.GAME_PROJECT;
        }

        public static GameObject GetAppManagerGameObject()
        {
            return s_instance.gameObject;
        }

        /// <summary>
        /// A system object lives under the app manager, so it outlives every scene.
        /// </summary>
        public static GameObject CreateSysGameObject(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(s_instance.transform);
            return go;
        }

        private void Awake()
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Start()
        {
            LoadingIndicator.PushLoad("Boot");

            // The platform first: the Steam features make their system object here.
            yield return PlatformProxy.PlatformInit();

            // Every game state registers its save block as it is made.
            Util.Ignore(BaseSingleton<MemCardSystem>.Instance);

            // The league data: every other system reads its league, events and personas.
            LeagueManager league_manager = (LeagueManager)InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            yield return league_manager.Init();
            BaseSingleton<GameDataManager>.Instance.InitializeGameData();

            CreateSysGameObject("GSProxy").AddComponent<GSProxy>();
            while (!GSProxy.IsInited())
            {
                yield return null;
            }

            // The cars after the league data; the UI car waits for them.
            Instantiate(Resources.Load<GameObject>(CAR_MANAGER_PREFAB), transform);
            yield return CarAppearanceManager.Instance.SetupManager();

            yield return PlatformProxy.UserBegin();
            yield return MemCardSystem.Load();
            yield return update_dlc();

            create_front_end_objects();

            LoadingIndicator.PopLoad("Boot");
            m_inited = true;

            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
            yield return run_main_menu_loop();
        }

        /// <summary>
        /// The DLC the signed-in user owns: its unlocks count from the main menu on. The unlock
        /// manager is made first, as it joins the DLC update when it is made.
        /// </summary>
        private static IEnumerator update_dlc()
        {
            Util.Ignore(BaseSingleton<DLCUnlockManager>.Instance);
            yield return DLCManager.UpdateDLC();
        }

        /// <summary>
        /// A front-end object under the app manager. The front-end scene that holds them is not
        /// in content: each is made from its own prefab (Resources/FrontEnd/&lt;script&gt;) where
        /// content has one, else as a blank view of its script, as UI_Attach makes its missing
        /// points.
        /// </summary>
        private T create_front_end_object<T>() where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(FRONT_END_PREFABS + typeof(T).Name);
            if (prefab != null)
            {
                return Instantiate(prefab, transform).GetComponent<T>();
            }
            return (T)Player.BlankView(typeof(T), transform);
        }

        /// <summary>
        /// The front end's objects: where screens attach, the UI scenes, default art, styles, the
        /// paint kit's texture builder, the driver's portrait camera, the car shown behind the menus (its prefab) and the garage
        /// it stands in, and the movie player.
        /// </summary>
        private void create_front_end_objects()
        {
            CreateSysGameObject("UI_Attach").AddComponent<UI_Attach>();
            create_front_end_object<UISceneWrangler>();
            create_front_end_object<UIAssetWarehouse>();
            create_front_end_object<MachStyleSupplier>();
            create_front_end_object<PaintKitCarTextureBuilder>();
            create_front_end_object<CharacterSnapshotCamera>();
            Instantiate(Resources.Load<GameObject>(UI_CAR_PREFAB), transform);
            create_front_end_object<UIGarageScene>();
            // A plain singleton is made on first use; here it is made in its turn.
            MoviePlayer movie_player = Singleton<MoviePlayer>.Instance;
            CreateSysGameObject("UISceneManager").AddComponent<UISceneManager>();
        }

        /// <summary>
        /// The main menu, then the mode picked there, then the main menu again, for the rest of
        /// the run. A return to a starting screen (ApplicationState) drops the mode and its
        /// screens wherever they are.
        /// </summary>
        private IEnumerator run_main_menu_loop()
        {
            HandlerAction enter_action = HandlerAction.HA_PRESENT;
            while (true)
            {
                Common_GridMainMenuHandler main_menu = new Common_GridMainMenuHandler(enter_action);
                yield return run_until_return_to_screen(MachUIWindowManager.DoScreen(main_menu));
                if (!ApplicationState.ShouldReturnToScreen())
                {
                    yield return run_until_return_to_screen(run_main_menu_selection(main_menu.GetReturnValue().selection));
                }
                if (ApplicationState.ShouldReturnToScreen())
                {
                    yield return return_to_screen();
                }

                GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
                enter_action = HandlerAction.HA_BACK;
            }
        }

        /// <summary>
        /// Runs the routine a frame at a time until it ends or a return to a starting screen is
        /// asked for.
        /// </summary>
        private static IEnumerator run_until_return_to_screen(IEnumerator routine)
        {
            MachUIWindowManager.CoroutineStepper stepper = new MachUIWindowManager.CoroutineStepper(routine);
            while (!ApplicationState.ShouldReturnToScreen() && stepper.Step())
            {
                yield return null;
            }
        }

        /// <summary>
        /// The mode of a main menu entry; null for the entries with no mode of their own.
        /// </summary>
        private static IEnumerator run_main_menu_selection(Common_GridMainMenuReturn.ReturnValue selection)
        {
            switch (selection)
            {
                case Common_GridMainMenuReturn.ReturnValue.RACE:
                    return new RaceRunner(1).Run();
                case Common_GridMainMenuReturn.ReturnValue.RACE_SPLITSCREEN:
                    return new RaceRunner(SPLIT_SCREEN_PLAYERS).Run();
                case Common_GridMainMenuReturn.ReturnValue.CHAMPIONSHIP:
                    return new ChampionshipRunner().Run();
                case Common_GridMainMenuReturn.ReturnValue.CHALLENGES:
                    return new ChallengeRunner().Run();
                case Common_GridMainMenuReturn.ReturnValue.CAREER:
                    return new CareerRunner().Run();
                case Common_GridMainMenuReturn.ReturnValue.MULTIPLAYER:
                    return new MultiplayerRunner().Run();
                case Common_GridMainMenuReturn.ReturnValue.OPTIONS:
                    return new OptionsRunner().Run();
                case Common_GridMainMenuReturn.ReturnValue.DLC_PACKS:
                    return StoreRunner.RunStore();
                case Common_GridMainMenuReturn.ReturnValue.MY_DRIVER:
                    return MachUIWindowManager.DoScreen(new Common_CharacterCreatorHandler(true));
                case Common_GridMainMenuReturn.ReturnValue.MY_CARS:
                    return run_paint_kit();
                case Common_GridMainMenuReturn.ReturnValue.SWITCH_TO_PRESENT:
                    ApplicationState.SwitchGameYearAndReturnToMainMenu(GameYearManager.GameYear.PRESENT);
                    return null;
                case Common_GridMainMenuReturn.ReturnValue.SWITCH_TO_FUTURE:
                    ApplicationState.SwitchGameYearAndReturnToMainMenu(GameYearManager.GameYear.FUTURE);
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// My Cars: the paint kit on the current series and its saved make, again on the series
        /// and make picked in it for as long as the player switches them.
        /// </summary>
        private static IEnumerator run_paint_kit()
        {
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            CarManager.CarModel make = GSProxy.playerState.GetCarModelForLeague(league);
            bool make_is_saved_make = true;
            while (true)
            {
                Common_PaintKitHandler paint_kit = new Common_PaintKitHandler(league, make, -1, make_is_saved_make, true);
                yield return MachUIWindowManager.DoScreen(paint_kit);

                Common_PaintKitReturn ret = paint_kit.GetReturnValue();
                if (ret.selection != Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE)
                {
                    yield break;
                }
                league = ret.league_type_selected;
                make = ret.make_selected;
                make_is_saved_make = make == GSProxy.playerState.GetCarModelForLeague(league);
            }
        }

        /// <summary>
        /// Leaves everything the front end shows; a return to the title signs the user out and in
        /// again and loads the user's save before the main menu comes back.
        /// </summary>
        private static IEnumerator return_to_screen()
        {
            MachUIWindowManager.CloseAllScreens();
            LoadingIndicator.PopAllLoad();
            if (ApplicationState.GetReturnScreen() == ApplicationState.ScreenState.TITLE)
            {
                yield return PlatformProxy.UserEnd();
                yield return PlatformProxy.UserBegin();
                yield return MemCardSystem.Load();
                yield return update_dlc();
            }
            yield return ApplicationState.CompleteReturnToScreen();
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
