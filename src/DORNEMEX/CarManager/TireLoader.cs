using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Globals;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// Loads the tires of every valid league and of the pace car, the rim materials and the rim
    /// instancing data from the tire bundle, and builds tires and wheel graphics from them.
    /// </summary>
    public class TireLoader
    {
        /// <summary>
        /// The rim materials of the tire bundle, by asset name. A car appearance names its rim by
        /// the part between "Rim_" and "_Mat" (its tire colour).
        /// </summary>
        public enum RIM_MAT_NAMES
        {
            Rim_BlackYellow_Mat,
            Rim_Black_Mat,
            Rim_Chrome_Mat,
            Rim_White_Mat,
            Rim_Red_Mat,
            Rim_Blue_Mat,
            Rim_Gold_Mat
        }

        private const string BUNDLE_NAME = "tires.rab";
        private const string TIRES_DATA_SUFFIX = "_TiresData.asset";
        private const string PACECAR_TIRES_DATA = "PaceCar" + TIRES_DATA_SUFFIX;
        private const string INSTANCING_DATA = "TireInstancingData.asset";
        private const string RIM_PREFIX = "Rim_";
        private const string RIM_SUFFIX = "_Mat";
        private const int TIRE_COUNT = 4;

        private bool m_done_loading = false;
        private readonly Dictionary<LeagueType, TiresData> m_tires = new Dictionary<LeagueType, TiresData>();
        private readonly Dictionary<LeagueType, WheelGraphics[]> m_wheel_graphics = new Dictionary<LeagueType, WheelGraphics[]>();
        private TiresData m_pacecar_tires;
        private WheelGraphics[] m_pacecar_wheel_graphics;
        private TireInstancingData m_instancing;
        private Material[] m_rim_mats;

        public bool isDoneLoading()
        {
            return m_done_loading;
        }

        /// <summary>
        /// The tire colour a car appearance gives for a rim: "Rim_BlackYellow_Mat" gives
        /// "BlackYellow".
        /// </summary>
        public static string GetTireColorForCarAppearance(RIM_MAT_NAMES rim)
        {
            string n = rim.ToString();
            return n.Substring(RIM_PREFIX.Length, n.Length - RIM_PREFIX.Length - RIM_SUFFIX.Length);
        }

        private static string get_rim_mat_name(string tire_color)
        {
            return RIM_PREFIX + tire_color + RIM_SUFFIX;
        }

        /// <summary>
        /// Loads the tire data of each valid league (named by the league info's tire resource id),
        /// the pace car's, the instancing data and every rim material, then unloads the bundle.
        /// </summary>
        public IEnumerator LoadAssets()
        {
            m_done_loading = false;
            LoadingIndicator.PushLoad("Tire Loader");

            yield return AssetBundleManager.LoadBundleAsync(BUNDLE_NAME);

            LeagueType[] leagues = LeagueManager.GetValidLeagues();
            for (int i = 0; i < leagues.Length; i++)
            {
                ILeagueInfo info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(leagues[i]);
                AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<TiresData>(BUNDLE_NAME, info.tiresResourceId + TIRES_DATA_SUFFIX);
                yield return req;
                m_tires[leagues[i]] = req.asset as TiresData;
            }

            {
                AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<TiresData>(BUNDLE_NAME, PACECAR_TIRES_DATA);
                yield return req;
                m_pacecar_tires = req.asset as TiresData;
            }

            {
                AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<TireInstancingData>(BUNDLE_NAME, INSTANCING_DATA);
                yield return req;
                m_instancing = req.asset as TireInstancingData;
            }

            Array names = Enum.GetValues(typeof(RIM_MAT_NAMES));
            m_rim_mats = new Material[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<Material>(BUNDLE_NAME, names.GetValue(i).ToString());
                yield return req;
                m_rim_mats[i] = req.asset as Material;
            }

            AssetBundleManager.UnloadBundle(BUNDLE_NAME);

            m_done_loading = true;
            LoadingIndicator.PopLoad("Tire Loader");
        }

        public Material GetRimMat(RIM_MAT_NAMES name)
        {
            return m_rim_mats[(int)name];
        }

        /// <summary>
        /// The league's forced rim material if its tire data has one, else the rim material named
        /// by the appearance's tire colour; null when no rim material has that name.
        /// </summary>
        public Material GetRimMatUsingCarAppearance(ICarAppearance appearance)
        {
            TiresData tires;
            if (m_tires.TryGetValue(appearance.league, out tires) && tires != null && tires.forceRimMaterial != null)
            {
                return tires.forceRimMaterial;
            }

            string rim_name = get_rim_mat_name(appearance.tireColor);
            for (int i = 0; i < m_rim_mats.Length; i++)
            {
                if (m_rim_mats[i] != null && ((RIM_MAT_NAMES)i).ToString() == rim_name)
                {
                    return m_rim_mats[i];
                }
            }
            return null;
        }

        private ITireLoaderData get_tire_data(TiresData tires, int tire_idx)
        {
            return tires.tires[tire_idx];
        }

        /// <summary>
        /// A display tire of the league for tire slot tire_idx (0 left front, 1 right front, 2 left
        /// rear, 3 right rear).
        /// </summary>
        public GameObject MakeUITire(LeagueType league, int tire_idx)
        {
            ITireLoaderData data = get_tire_data(m_tires[league], tire_idx);
            GameObject tire = UnityEngine.Object.Instantiate(data.uiPrefab);
            tire.name = "Tire" + tire_idx;
            return tire;
        }

        /// <summary>
        /// A display tire for the appearance's league with the appearance's rim material on it.
        /// </summary>
        public GameObject MakeUITireUsingCarAppearance(CarAppearanceId id, int tire_idx)
        {
            ICarAppearance appearance = CarAppearanceManager.GetCarAppearance(id);
            GameObject tire = MakeUITire(appearance.league, tire_idx);

            Material rim = GetRimMatUsingCarAppearance(appearance);
            if (rim != null)
            {
                new MaterialManager<MeshRenderer>(tire).SwapMaterial(RIM_PREFIX, rim);
            }
            return tire;
        }

        /// <summary>
        /// The rim values the instanced wheel shader takes for the appearance's rim material; the
        /// first entry of the instancing data when the rim is not listed there.
        /// </summary>
        public WheelInstanceData GetWheelInstanceData(CarAppearanceId id, int wheel_idx)
        {
            ICarAppearance appearance = CarAppearanceManager.GetCarAppearance(id);
            if (m_instancing == null || m_instancing.InstanceDataArray.Length == 0)
            {
                return new WheelInstanceData();
            }

            Material rim = GetRimMatUsingCarAppearance(appearance);
            string rim_name = rim != null ? rim.name : get_rim_mat_name(appearance.tireColor);
            int idx = Array.IndexOf(m_instancing.RimMaterialName, rim_name);
            return m_instancing.InstanceDataArray[idx < 0 ? 0 : idx];
        }

        /// <summary>
        /// Mesh and materials of one wheel: submesh 0 is the tire (the slow or the motion-blurred
        /// material), submesh 1 the rim.
        /// </summary>
        private static WheelGraphics make_wheel_graphics(ITireLoaderData data, Material rim_mat)
        {
            WheelGraphics gfx = new WheelGraphics();
            MeshFilter filter = data.prefab != null ? data.prefab.GetComponentInChildren<MeshFilter>(true) : null;
            Mesh mesh = filter != null ? filter.sharedMesh : null;

            gfx.normal.mesh = mesh;
            gfx.normal.mats[0] = data.lowSpeedMaterial;
            gfx.normal.mats[1] = rim_mat;

            gfx.speed.mesh = mesh;
            gfx.speed.mats[0] = data.highSpeedMaterial;
            gfx.speed.mats[1] = rim_mat;
            return gfx;
        }

        /// <summary>
        /// The instanced wheel graphics of the league for one wheel slot; the rim is the instanced
        /// rim material, which picks each wheel's rim from its instance data.
        /// </summary>
        public WheelGraphics GetWheelGraphicsForInstancing(LeagueType league, int wheel_idx)
        {
            WheelGraphics[] gfx;
            if (!m_wheel_graphics.TryGetValue(league, out gfx))
            {
                TiresData tires = m_tires[league];
                Material rim = m_instancing != null ? m_instancing.InstancedRimMaterial : null;
                gfx = new WheelGraphics[TIRE_COUNT];
                for (int i = 0; i < TIRE_COUNT; i++)
                {
                    gfx[i] = make_wheel_graphics(get_tire_data(tires, i), rim);
                }
                m_wheel_graphics[league] = gfx;
            }
            return gfx[wheel_idx];
        }

        /// <summary>
        /// The pace car's wheel graphics for one wheel slot; it is drawn on its own, with its forced
        /// rim material.
        /// </summary>
        public WheelGraphics GetWheelGraphicsForPacecar(int wheel_idx)
        {
            if (m_pacecar_wheel_graphics == null)
            {
                m_pacecar_wheel_graphics = new WheelGraphics[TIRE_COUNT];
                for (int i = 0; i < TIRE_COUNT; i++)
                {
                    m_pacecar_wheel_graphics[i] = make_wheel_graphics(get_tire_data(m_pacecar_tires, i), m_pacecar_tires.forceRimMaterial);
                }
            }
            return m_pacecar_wheel_graphics[wheel_idx];
        }
    }
}
