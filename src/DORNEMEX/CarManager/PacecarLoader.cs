using System.Collections;
using DORNEMEX.Globals;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// Loads the pace car from its bundle and builds its shell. The pace car carries no paint job,
    /// index or name plate.
    /// </summary>
    public class PacecarLoader
    {
        private const string BUNDLE_NAME = "pacecar.rab";
        private const string ASSET_NAME = "PaceCar.asset";
        private const string INVALID_CAR_RESOURCE_PATH = "PhysicsPrefabs/InvalidCar";

        private bool m_done_loading = false;
        private CarData m_car_data;

        public bool isDoneLoading()
        {
            return m_done_loading;
        }

        public IEnumerator LoadAssets()
        {
            m_done_loading = false;
            LoadingIndicator.PushLoad("Pacecar Loader");

            yield return AssetBundleManager.LoadBundleAsync(BUNDLE_NAME);

            AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<BundledCarData>(BUNDLE_NAME, ASSET_NAME);
            yield return req;
            BundledCarData bundled_data = (BundledCarData)req.asset;
            if (bundled_data != null)
            {
                m_car_data = CarLoader.ProcessCarData(bundled_data);
                // The blend buffers stay with the car data; the asset itself is not needed any more.
                Object.DestroyImmediate(bundled_data, true);
            }

            AssetBundleManager.UnloadBundle(BUNDLE_NAME);

            m_done_loading = true;
            LoadingIndicator.PopLoad("Pacecar Loader");
        }

        /// <summary>
        /// The pace car's shell, or an inactive-car marker under an empty object when the bundle
        /// held no pace car.
        /// </summary>
        public GameObject MakeShell()
        {
            const string name = "PACE_CAR";
            if (m_car_data == null)
            {
                GameObject placeholder = new GameObject(name);
                GameObject invalid_car_marker = Resources.Load<GameObject>(INVALID_CAR_RESOURCE_PATH);
                if (invalid_car_marker != null)
                {
                    Object.Instantiate(invalid_car_marker).transform.SetParent(placeholder.transform);
                }
                return placeholder;
            }
            return CarLoader.MakeShellFromCarData(name, m_car_data);
        }
    }
}
