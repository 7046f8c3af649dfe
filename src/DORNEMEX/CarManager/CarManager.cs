/*
 * Keeps one car loader per valid league, plus shared tire and pace car loaders, and builds cars
 * from them through static methods that forward to the singleton Instance. Awake creates the
 * league loaders and starts their loads alongside the tire and pace car loads. IsReady reports
 * when all of them have finished. Display cars come from a league shell, with the body moved to
 * the league chassis offset and four tires placed by a UICarConfig layout. Race cars get a
 * paintjob, an index and an optional driver name, and CarModel.MAX becomes the pace car. League
 * assets can be unloaded down to the current league for a race, reloaded, or rebuilt from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace DORNEMEX.CarManager
{
    public class CarManager : MonoPersistentSingleton<CarManager>
    {
        /// <summary>
        /// Cockpit prefabs indexed by the numeric value of LeagueType (see get_cockpit), so their
        /// order in the inspector must match the enum.
        /// </summary>
        [SerializeField] private GameObject[] m_cockpits;
        [SerializeField] private CustomDriverNameBuilder m_drivername_builder;

        /// <summary>
        /// One loader per league returned by LeagueManager.GetValidLeagues, in that order; slots
        /// are null between destroy_league_loaders and create_league_loaders.
        /// </summary>
        private CarLoader[] m_car_loader;
        private TireLoader m_tire_loader;
        private PacecarLoader m_pacecar_loader;

        /// <summary>
        /// Extra Y rotation per tire index, added in create_ui_car: indices 1 and 3, which sit at
        /// positive x in OldTirePositions, are turned 180 degrees, while 0 and 2 keep their
        /// rotation.
        /// </summary>
        static Vector3[] TireRotations = new Vector3[]
        {
            new Vector3(0,     0, 0),
            new Vector3(0,   180, 0),
            new Vector3(0,     0, 0),
            new Vector3(0,   180, 0),
        };

        /// <summary>
        /// Fixed local tire positions for the PitStop layout, the same for every league: indices 0
        /// and 1 at z = 1.397, 2 and 3 at z = -1.397, even indices at x = -0.7905, odd at x =
        /// 0.7905, all at y = 0.
        /// </summary>
        static Vector3[] OldTirePositions = new Vector3[]
        {
            new Vector3(-0.7905f, 0, 1.397f),
            new Vector3(0.7905f, 0, 1.397f),
            new Vector3(-0.7905f, 0, -1.397f),
            new Vector3(0.7905f, 0, -1.397f)
        };

        /// <summary>
        /// Chooses the tire layout in get_tire_positions: PitStop uses OldTirePositions,
        /// VictorySequence uses the league offsets with y flattened to 0, and UI and TrackGarage
        /// use the league offsets unchanged.
        /// </summary>
        public enum UICarConfig
        {
            PitStop,
            VictorySequence,
            UI,
            TrackGarage
        }

        private static string get_game_year_string(GameYearManager.GameYear y)
        {
            switch (y)
            {
                case GameYearManager.GameYear.PRESENT:
                {
                    return "2017";
                }

                case GameYearManager.GameYear.FUTURE:
                {
                    return "2018";
                }

                default:
                {
                    return "INVALID_YEAR";
                }
            }
        }

        private static string get_current_game_year_string()
        {
            GameYearManager.GameYear y = LazySingleton<GameYearManager>.Instance.GetCurrentYear();
            return get_game_year_string(y);
        }

        /// <summary>
        /// True once every league car loader reports loaded and both the tire and pace car loaders
        /// are done; with no league loaders it depends only on those two. It reads Instance fields,
        /// so the loaders must already exist from Awake.
        /// </summary>
        public static bool IsReady()
        {
            for (int i = 0; i < Instance.m_car_loader.Length; i++)
            {
                if (Instance.m_car_loader[i].IsLoaded() == false)
                {
                    return false;
                }
            }
            return Instance.m_tire_loader.isDoneLoading() && Instance.m_pacecar_loader.isDoneLoading();
        }


        /// <summary>
        /// idx is handed to CarInstance.SetIndex and also indexes CarList.GetGlobal() for the
        /// player car check.
        /// </summary>
        public static GameObject CreateSimCar(CarAppearanceId id, int idx)
        {
            GameObject car = Instance.create_sim_car(id, idx);
            return car;
        }

        public static CarInstanceUI CreateUICarForPitStop(CarModel model, LeagueType league)
        {
            return Instance.create_ui_car(model, league, UICarConfig.PitStop);
        }

        public static CarInstanceUI CreateUICarForVictorySequence(CarModel model, LeagueType league)
        {
            return Instance.create_ui_car(model, league, UICarConfig.VictorySequence);
        }

        public static CarInstanceUI CreateUICar(CarModel model, LeagueType league)
        {
            return Instance.create_ui_car(model, league, UICarConfig.UI);
        }

        public static CarInstanceUI CreateUICarForTrackGarage(CarModel model, LeagueType league)
        {
            return Instance.create_ui_car(model, league, UICarConfig.TrackGarage);
        }

        public static GameObject CreateTireUsingCarAppearance(CarAppearanceId id, int tire_idx)
        {
            GameObject tire = Instance.m_tire_loader.MakeUITireUsingCarAppearance(id, tire_idx);
            return tire;
        }

        /// <summary>
        /// Returns a new copy of the cockpit prefab for the appearance's league; the prefab in
        /// m_cockpits is left untouched and the caller owns the copy.
        /// </summary>
        public static GameObject CreateCockpit(ICarAppearance appearance)
        {
            LeagueType league = appearance.league;
            GameObject original = Instance.get_cockpit(league);
            GameObject instance = Instantiate(original);
            return instance;
        }

        public static WheelInstanceData GetWheelInstanceDataUsingCarAppearance(CarAppearanceId id, int wheel_idx)
        {
            WheelInstanceData data = Instance.m_tire_loader.GetWheelInstanceData(id, wheel_idx);
            return data; 
        }

        public static TireLoader GetTireLoader()
        {
            return Instance.m_tire_loader;
        }

        public static Material GetRimPaintjob(TireLoader.RIM_MAT_NAMES name)
        {
            Material m = Instance.m_tire_loader.GetRimMat(name);
            return m;
        }

        public static Material GetRimPaintjob(ICarAppearance appearance)
        {
            Material m = Instance.m_tire_loader.GetRimMatUsingCarAppearance(appearance);
            return m;
        }

        /// <summary>
        /// Unloads every league loader except the one for the current league; the loaders stay in
        /// m_car_loader, so ReloadAllLeaguesForFrontEnd can later load any whose IsLoaded reports
        /// false.
        /// </summary>
        public static void UnloadUnusedLeaguesForRace()
        {
            LeagueType curr_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            for (int i = 0; i < Instance.m_car_loader.Length; i++)
            {
                if (Instance.m_car_loader[i].GetLeague() != curr_league)
                {
                    Instance.m_car_loader[i].UnloadAssets();
                }
            }
        }

        public static IEnumerator ReloadAllLeaguesForFrontEnd()
        {
            yield return Instance.load_league_assets();
        }

        /// <summary>
        /// Not an iterator, so the old loaders are torn down and new ones built as soon as this is
        /// called; only the returned load_league_assets coroutine is deferred, and nothing loads
        /// until the caller runs it.
        /// </summary>
        public static IEnumerator ResetLoaders()
        {
            Instance.destroy_league_loaders();
            Instance.create_league_loaders();
            return Instance.load_league_assets();
        }

        protected void Start()
        {

        }

        /// <summary>
        /// Loaders are created before any coroutine starts because load_league_assets walks
        /// m_car_loader; the league, tire and pace car loads then run as three concurrent
        /// coroutines.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            create_league_loaders();

            m_tire_loader = new TireLoader();
            m_pacecar_loader = new PacecarLoader();

            StartCoroutine(load_league_assets());
            StartCoroutine(m_tire_loader.LoadAssets());
            StartCoroutine(m_pacecar_loader.LoadAssets());
        }

        protected override void OnDestroy()
        {
            for (int i = 0; i < m_car_loader.Length; i++)
            {
                m_car_loader[i].UnloadAssets();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Taken by ref so the array slot itself is set to null; a loader that is not loaded is
        /// dropped without UnloadAssets, and an already null slot is skipped.
        /// </summary>
        private static void safe_destroy_loader(ref CarLoader c)
        {
            if (c != null)
            {
                if (c.IsLoaded() == true)
                {
                    c.UnloadAssets();
                }
                c = null;
            }
        }

        private void destroy_league_loaders()
        {
            for (int i = 0; i < m_car_loader.Length; i++)
            {
                safe_destroy_loader(ref m_car_loader[i]);
            }
        }

        /// <summary>
        /// Rebuilds m_car_loader to match the valid leagues, pairing each league with the resource
        /// id from its league info; nothing is loaded here.
        /// </summary>
        private void create_league_loaders()
        {
            LeagueType[] valid_leagues = LeagueManager.GetValidLeagues();
            int num_leagues = valid_leagues.Length;
            m_car_loader = new CarLoader[num_leagues];
            for (int i = 0; i < num_leagues; i++)
            {
                ILeagueInfo info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(valid_leagues[i]);

                string loader_id = info.carloaderResourceId;
                m_car_loader[i] = new CarLoader(valid_leagues[i], loader_id);
            }
        }

        /// <summary>
        /// Loads the loaders one after another, waiting for each to finish and skipping any already
        /// loaded, so rerunning it after unloading only some leagues reloads just those.
        /// </summary>
        private IEnumerator load_league_assets()
        {
            for (int i = 0; i < m_car_loader.Length; i++)
            {
                if (m_car_loader[i].IsLoaded() == false)
                {
                    yield return m_car_loader[i].LoadAssets();
                }
            }
        }

        private static bool always_create_custom_name(UICarConfig cfg)
        {
            return false;
        }

        private static Vector3[] get_tire_positions_for_league(LeagueType league)
        {
            var info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league);
            return info.uiTireOffset;
        }

        private static Vector3 get_chassis_position_for_league(LeagueType league)
        {
            var info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league);
            return info.uiChassisOffset;
        }

        /// <summary>
        /// Element-wise copy; Vector3 is a struct, so changing the copy never touches src.
        /// </summary>
        private static Vector3[] clone_v3d_array(Vector3[] src)
        {
            var ret = new Vector3[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                ret[i] = src[i];
            }
            return ret;
        }

        /// <summary>
        /// The PitStop and default cases return arrays without copying them, so callers must only
        /// read them; create_ui_car reads indices 0 to 3, so every layout needs at least four
        /// entries.
        /// </summary>
        private static Vector3[] get_tire_positions(UICarConfig cfg, LeagueType league)
        {
            switch (cfg)
            {
                case UICarConfig.PitStop:
                {
                    return OldTirePositions;
                }

                case UICarConfig.VictorySequence:
                {
                    // Copied before flattening so that setting y to 0 does not write into the
                    // array held by the league info; for example, an offset of (0.8, 0.3, 1.4)
                    // becomes (0.8, 0, 1.4).
                    var positions = clone_v3d_array(get_tire_positions_for_league(league));
                    for (int i = 0; i < positions.Length; i++)
                    {
                        positions[i].y = 0;
                    }
                    return positions;
                }

                default:
                {
                    return get_tire_positions_for_league(league);
                }
            }
        }

        private static bool current_game_state_uses_custom_names()
        {
            return false;
        }

        private GameObject attach_custom_name(GameObject body, LeagueType league, CarModel model)
        {
            return m_drivername_builder.CreateAndPositionCustomCarName(body.transform, league, model);
        }

        /// <summary>
        /// Builds a display car: a league shell with CarInstanceUI attached, the body at the league
        /// chassis offset, and four tires from the tire loader placed by cfg. The league must have
        /// a loader, because get_loader returns null otherwise.
        /// </summary>
        private CarInstanceUI create_ui_car(CarModel model, LeagueType league, UICarConfig cfg)
        {
            CarLoader loader = get_loader(league);
            GameObject shell = loader.MakeShell(model, false);
            CarInstanceUI car = shell.AddComponent<CarInstanceUI>();

            GameObject custom_namer_obj = null;

            // A driver name is attached only when one of these checks returns true; otherwise
            // custom_namer_obj stays null and the offset step below skips it.
            if (always_create_custom_name(cfg) || current_game_state_uses_custom_names())
            {
                custom_namer_obj = attach_custom_name(shell, league, model);
            }

            // The first LODGroup in the shell's children is taken as the body mesh root; the name
            // object gets the same offset so it stays placed relative to the body.
            Transform body_mesh_parent = shell.GetComponentInChildren<LODGroup>().gameObject.transform;
            var v = get_chassis_position_for_league(league);
            body_mesh_parent.localPosition = v;
            if (custom_namer_obj != null)
            {
                custom_namer_obj.transform.localPosition = v;
            }

            Vector3[] tire_positions = get_tire_positions(cfg, league);

            for (int i = 0; i < 4; i++)
            {
                car.m_tires[i] = m_tire_loader.MakeUITire(league, i);
                car.m_tires[i].transform.SetParent(shell.transform);
                car.m_tires[i].transform.localPosition = tire_positions[i];
                // Rotate adds to whatever rotation the tire prefab already has rather than
                // replacing it.
                car.m_tires[i].transform.Rotate(TireRotations[i]);
                car.m_tires[i].gameObject.layer = LayerMask.NameToLayer("WheelTireGfxPrefab");
            }

            return car;

        }

        /// <summary>
        /// Builds a race car from the appearance registered for id. A non-pace car gets a league
        /// shell built with the event track's mirrorPitBoxes flag and a CarInstance carrying the
        /// paintjob and idx. For the player car, when custom names are on, it also gets a name
        /// object whose first MeshRenderer is handed to the car. The pace car gets no CarInstance,
        /// and idx is ignored.
        /// </summary>
        private GameObject create_sim_car(CarAppearanceId id, int idx)
        {
            ICarAppearance appearance = CarAppearanceManager.GetCarAppearance(id);

            if (appearance.model == CarModel.MAX)
            {
                //it's the pace car
                return m_pacecar_loader.MakeShell();
            }

            CarLoader loader = get_loader(appearance.league);
            GameObject shell = loader.MakeShell(appearance.model, DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.mirrorPitBoxes);

            CarInstance car = shell.AddComponent<CarInstance>();
            car.SetPaintjob(appearance);
            car.SetIndex(idx);
            
            if (CarList.GetGlobal()[idx].IsPlayerCar() && current_game_state_uses_custom_names())
            {
                         GameObject custom_namer_obj  = attach_custom_name(shell, appearance.league, appearance.model);
                if (custom_namer_obj != null)
                {
                    MeshRenderer renderer = custom_namer_obj.GetComponentInChildren<MeshRenderer>();
                    car.SetCustomDriverNameRenderer(renderer);
                }
            }

            return shell;
        }

        /// <summary>
        /// Linear search by league; returns null when no loader has that league.
        /// </summary>
        private CarLoader get_loader(LeagueType ltype)
        {
            for (int i = 0; i < m_car_loader.Length; i++)
            {
                if(m_car_loader[i].GetLeague() == ltype)
                {
                    return m_car_loader[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Casts the league to its enum value to index m_cockpits; for example, a league whose
        /// value is 2 picks m_cockpits[2].
        /// </summary>
        private GameObject get_cockpit(LeagueType ltype)
        {
            int idx = (int)ltype; 
            return m_cockpits[idx];
        }

        /// <summary>
        /// Only the three listed models count as racing cars; any other value, including the MAX
        /// pace car marker, returns false.
        /// </summary>
        public static bool IsValidRacingCarModel(CarModel cm)
        {
            return (cm == CarModel.FORD || cm == CarModel.CHEVY || cm == CarModel.TOYOTA);
        }
    }
}
