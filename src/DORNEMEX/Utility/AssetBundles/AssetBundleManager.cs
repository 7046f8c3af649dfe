using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Utility.AssetBundles
{
    /// <summary>
    /// Loads the game's asset bundles by name and hands out their assets. A bundle loaded by
    /// several callers stays loaded until each of them has unloaded it.
    /// </summary>
    public static class AssetBundleManager
    {
        private class LoadedBundle
        {
            public AssetBundle bundle;
            public int users;
            public bool loading;
        }

        private static readonly Dictionary<string, LoadedBundle> s_bundles = new Dictionary<string, LoadedBundle>();

        public static bool IsBundleLoaded(string bundle_name)
        {
            LoadedBundle lb;
            return s_bundles.TryGetValue(bundle_name, out lb) && !lb.loading && lb.bundle != null;
        }

        /// <summary>
        /// Loads the bundle, or counts one more user when it is loaded already. A bundle that cannot
        /// be opened is logged; its assets then come back null.
        /// </summary>
        public static IEnumerator LoadBundleAsync(string bundle_name)
        {
            LoadedBundle lb;
            if (s_bundles.TryGetValue(bundle_name, out lb))
            {
                lb.users++;
                while (lb.loading)
                {
                    yield return null;
                }
                yield break;
            }

            lb = new LoadedBundle();
            lb.users = 1;
            lb.loading = true;
            s_bundles.Add(bundle_name, lb);

            AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(bundle_name);
            yield return req;

            lb.bundle = req.assetBundle;
            lb.loading = false;

            if (lb.bundle == null)
            {
                UnityEngine.Debug.LogError("AssetBundleManager: could not load bundle " + bundle_name);
            }
        }

        private static AssetBundle get_bundle(string bundle_name)
        {
            LoadedBundle lb;
            if (!s_bundles.TryGetValue(bundle_name, out lb) || lb.bundle == null)
            {
                UnityEngine.Debug.LogError("AssetBundleManager: bundle " + bundle_name + " is not loaded");
                return null;
            }
            return lb.bundle;
        }

        /// <summary>
        /// A request for one asset of a loaded bundle; its asset is null when the bundle is not
        /// loaded or does not hold the asset.
        /// </summary>
        public static AssetBundleRequest GetAssetFromBundleAsync<T>(string bundle_name, string asset_name) where T : Object
        {
            AssetBundle bundle = get_bundle(bundle_name);
            if (bundle == null)
            {
                return new AssetBundleRequest();
            }
            return bundle.LoadAssetAsync<T>(asset_name);
        }

        /// <summary>
        /// A request for every asset of type T in a loaded bundle, in allAssets.
        /// </summary>
        public static AssetBundleRequest GetAssetsFromBundleAsync<T>(string bundle_name) where T : Object
        {
            AssetBundle bundle = get_bundle(bundle_name);
            if (bundle == null)
            {
                return new AssetBundleRequest();
            }
            return bundle.LoadAllAssetsAsync<T>();
        }

        /// <summary>
        /// Drops one user of the bundle and unloads it when none is left. The assets already taken
        /// from it stay. False when the bundle was not loaded.
        /// </summary>
        public static bool UnloadBundle(string bundle_name)
        {
            LoadedBundle lb;
            if (!s_bundles.TryGetValue(bundle_name, out lb))
            {
                return false;
            }

            lb.users--;
            if (lb.users > 0)
            {
                return true;
            }

            s_bundles.Remove(bundle_name);
            if (lb.bundle != null)
            {
                lb.bundle.Unload(false);
            }
            return true;
        }
    }
}
