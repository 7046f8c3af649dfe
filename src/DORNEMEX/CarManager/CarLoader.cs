/*
 * Loads per-model car data for one league from an asset bundle and turns it into shells that can
 * be instantiated. LoadAssets is a coroutine that reads a normal and a mirrored BundledCarData for
 * each CarModel, converts each through ProcessCarData into CarData holding GPU blend buffers,
 * destroys the bundled asset, and finally unloads the bundle. MakeShell picks the normal or
 * mirrored entry and builds a shell whose CarBlender gets those buffers, falling back to a
 * placeholder when data is missing. UnloadAssets disposes the buffers and clears the loaded flag.
 */
using System.Collections;
using DORNEMEX.Globals;
using DORNEMEX.Utility;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// Asset-bundled data for a single car.
    /// </summary>
    public class CarData
    {
        /// <summary>
        /// The prefab that MakeShellFromCarData instantiates; cleared on unload.
        /// </summary>
        public GameObject shell;

        // Indices are LOD, then damage_level
        public ComputeBuffer[,] blend_buffers = new ComputeBuffer[(int)CarLOD.MAX, (int)CarDamageLevel.MAX];

        public CarData() { }
    };

    public class CarLoader
    {
        const string INVALID_CAR_RESOURCE_PATH = "PhysicsPrefabs/InvalidCar";

        /// <summary>
        /// Set only after the whole LoadAssets coroutine finishes, and cleared by UnloadAssets.
        /// </summary>
        bool m_is_loaded = false;

        /// <summary>
        /// Indexed by CarModel; an entry stays null when its model's asset was missing.
        /// </summary>
        CarData[] m_car_data;
        CarData[] m_mirrored_car_data;

        readonly string m_resource_id;
        LeagueType m_league;

        public CarLoader(LeagueType lt, string resource_id)
        {
            m_car_data = new CarData[(int)CarModel.MAX];
            m_mirrored_car_data = new CarData[(int)CarModel.MAX];
            m_resource_id = resource_id;
            m_is_loaded = false;
            m_league = lt;
        }

        public LeagueType GetLeague()
        {
            return m_league;
        }

        public IEnumerator LoadAssets()
        {
            // Example: resource id "cup" gives the bundle "cars_cup.rab" and, for FORD, the files
            // "cup_FORD.asset" and "cup_FORD_mirrored.asset"; the model part comes from the enum
            // name.
            string bundle_name = "cars_" + m_resource_id + ".rab";
            // The same label is popped at the end, so the indicator entry lasts for the whole
            // load.
            LoadingIndicator.PushLoad("Car Loader [" + m_resource_id + "]");

            // Load the asset bundle for all car data:
            yield return AssetBundleManager.LoadBundleAsync(bundle_name);

            for (var model = CarModel.FORD; (int)model < (int)CarModel.MAX; ++model)
            {
                string model_file = string.Format("{0}_{1}.asset", m_resource_id, model);

                // Load all cars into one asset bundle now, too
                var ab_req = AssetBundleManager.GetAssetFromBundleAsync<BundledCarData>(bundle_name, model_file);
                yield return ab_req;
                BundledCarData bundled_data = (BundledCarData)ab_req.asset;
                // A missing asset leaves its slot null, which MakeShell turns into a placeholder.
                if (bundled_data != null)
                {
                    m_car_data[(int)model] = ProcessCarData(bundled_data);

                    // Immediately destroy the asset now, to avoid having to wait a few frames for the asset-bundle to process all the destruction tasks. The blend buffers remain!
                    Object.DestroyImmediate(bundled_data, true);
                }

                string mirrored_model_file = string.Format("{0}_{1}_mirrored.asset", m_resource_id, model);
                ab_req = AssetBundleManager.GetAssetFromBundleAsync<BundledCarData>(bundle_name, mirrored_model_file);
                yield return ab_req;
                BundledCarData mirrored_bundled_data = (BundledCarData)ab_req.asset;

                if (mirrored_bundled_data != null)
                {
                    // Do the general bunding processing now on all mirrored assets
                    m_mirrored_car_data[(int)model] = ProcessCarData(mirrored_bundled_data);

                    // Immediately destroy the asset now, to avoid having to wait a few frames for the asset-bundle to process all the destruction tasks. The blend buffers remain!
                    Object.DestroyImmediate(mirrored_bundled_data, true);
                }
            }

            // Unloaded only after every model, normal and mirrored, has been requested and
            // processed.
            AssetBundleManager.UnloadBundle(bundle_name);
            m_is_loaded = true;
            LoadingIndicator.PopLoad("Car Loader [" + m_resource_id + "]");
        }

        /// <summary>
        /// Static, so it can be used without a loader instance.
        /// </summary>
        static public CarData ProcessCarData(BundledCarData bundled_data)
        {
            CarData temp_data = new CarData();
            temp_data.shell = bundled_data.shell;
            
            if (bundled_data.lods != null && bundled_data.lods.Length > 0)
            {
                // Bounded by both CarLOD.MAX and the number of bundled LODs, so a bundle with
                // fewer LODs leaves the remaining LOD slots null.
                for (int lod = 0; lod < (int)CarLOD.MAX && lod < bundled_data.lods.Length; ++lod)
                {
                    // Levels start at LIGHT, so any array slots below it are not filled here.
                    for (CarDamageLevel level = CarDamageLevel.LIGHT; level < CarDamageLevel.MAX; ++level)
                    {
                        VertexBlendData[] datas = bundled_data.lods[lod].damage_levels[(int)level].vertex_data;
                        // The buffer holds eight 8-byte elements per blend entry: 1000 entries
                        // give 8000 elements, or 64000 bytes.
                        ComputeBuffer buffer = new ComputeBuffer(datas.Length * 8, 8, ComputeBufferType.Raw);
                        buffer.SetData(datas);  // This blasts the payload over PCI Express; NOT efficient!

                        temp_data.blend_buffers[lod, (int)level] = buffer;
                    }
                }
            }
            
            return temp_data;
        }

        void unload_car_data(CarData cd)
        {
            // A model that never loaded has no data, so a null entry is ignored.
            if (cd == null) return;

            cd.shell = null;
            for (int lod = 0; lod < (int)CarLOD.MAX; ++lod)
            {
                for (int level = 0; level < (int)CarDamageLevel.MAX; ++level)
                {
                    ComputeBuffer buffer = cd.blend_buffers[lod, level];
                    if (buffer != null)
                    {
                        // Explicitly release the GPU memory
                        buffer.Dispose();
                        // Nulling the slot makes a second unload of the same data skip this
                        // buffer.
                        cd.blend_buffers[lod, level] = null;
                    }
                }
            }
        }

        public void UnloadAssets()
        {
            // Releases both the normal and the mirrored table for each model.
            for (CarModel model = CarModel.FORD; (int)model < (int)CarModel.MAX; ++model)
            {
                unload_car_data(m_car_data[(int)model]);
                unload_car_data(m_mirrored_car_data[(int)model]);
            }

            m_is_loaded = false;
        }

        public bool IsLoaded() { return m_is_loaded; }

        public GameObject MakeShell(CarModel model, bool gas_mirrored = false)
        {
            string model_name = model.ToString();

            // gas_mirrored selects the mirrored table; the same model index is used in both
            // tables.
            CarData data = (gas_mirrored ? m_mirrored_car_data : m_car_data)[(int)model];
            
            if (data == null)
            {
                // Create an inactive placeholder if we get bogus data:
                GameObject placeholder = new GameObject();
                placeholder.name = model_name;
                // The placeholder is named after the model and holds an instance of the InvalidCar
                // prefab as its child.
                GameObject invalid_car_marker = Resources.Load<GameObject>(INVALID_CAR_RESOURCE_PATH);
                GameObject new_instance = Object.Instantiate<GameObject>(invalid_car_marker);
                new_instance.transform.SetParent(placeholder.transform);
                return placeholder;
            }
            else
            {
                return MakeShellFromCarData(model_name, data);
            }
        }

        /// <summary>
        /// Returns an empty root named after the model with the instantiated shell as its child;
        /// the blender receives every LOD and damage slot, null ones included.
        /// </summary>
        public static GameObject MakeShellFromCarData(string name, CarData data)
        {
            GameObject shell = new GameObject();
            shell.name = name;

            // Create the shell gameobect
            GameObject asset_shell = data.shell;
            GameObject vis_shell = Object.Instantiate<GameObject>(asset_shell);
            vis_shell.name = name;

            // Setup the blend shape buffers
            CarBlender cb = vis_shell.GetComponent<CarBlender>();
            if (cb != null)
            {
                for (int lod = 0; lod < (int)CarLOD.MAX; ++lod)
                {
                    for (int level = 0; level < (int)CarDamageLevel.MAX; ++level)
                    {
                        // Each shell is handed the loader's own buffer objects, and these are the
                        // same objects that UnloadAssets disposes.
                        ComputeBuffer buffer = data.blend_buffers[lod, level];
                        cb.SetDamageBuffer((CarLOD)lod, (CarDamageLevel)level, buffer);
                    }
                }
            }

            // Add the visual shell to the car object
            vis_shell.transform.SetParent(shell.transform);
            return shell;
        }
    }
}
