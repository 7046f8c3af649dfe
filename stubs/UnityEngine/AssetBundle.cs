// Stand-in for the Unity engine: UnityEngine.AssetBundle. A bundle is a folder under
// Player.ContentRoot/AssetBundles named after the bundle's path; each of its assets is a JSON file
// "<asset name>.json" in the same form as Resources. Art a loaded bundle does not hold comes back
// as a blank placeholder, anything else as null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

        readonly string m_folder;
        readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        AssetBundle(string path, string folder)
        {
            name = path;
            m_folder = folder;
        }

        static string folder_of(string path)
        {
            return Path.Combine(Player.ContentRoot, "AssetBundles", path.Replace('\\', '/'));
        }

        /// <summary>Null when the bundle is not there or is loaded already, as the engine answers.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = folder_of(path);
            if (!Directory.Exists(folder))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            foreach (AssetBundle b in s_loaded)
            {
                if (b.name == path)
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            }
            AssetBundle bundle = new AssetBundle(path, folder);
            s_loaded.Add(bundle);
            return bundle;
        }

        /// <summary>
        /// The bundle is opened before this returns, whereas Unity opens it in the background over
        /// later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r.m_bundle = LoadFromFile(path);
            return r;
        }

        public static AssetBundle[] GetAllLoadedAssetBundles() { return s_loaded.ToArray(); }

        /// <summary>
        /// Unity gives each asset's full lower-case project path, starting with assets/ and ending
        /// in its extension. Here each name is a JSON file's name without .json, sorted in ordinal
        /// order.
        /// </summary>
        public string[] GetAllAssetNames()
        {
            List<string> names = new List<string>();
            foreach (string f in Directory.GetFiles(m_folder, "*.json"))
            {
                names.Add(Path.GetFileNameWithoutExtension(f));
            }
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }

        public bool Contains(string name) { return File.Exists(Path.Combine(m_folder, name + ".json")); }

        public Object LoadAsset(string name, Type type)
        {
            if (m_destroyed || string.IsNullOrEmpty(name))
            {
                return null;
            }
            string key = name + "|" + type.FullName;
            if (!m_assets.TryGetValue(key, out Object asset))
            {
                asset = Content.LoadFile(Path.Combine(m_folder, name + ".json"), name, type);
                m_assets[key] = asset;
            }
            return asset;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        /// <summary>
        /// The asset is loaded before this returns, whereas in Unity the request finishes on a
        /// later frame.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_asset = LoadAsset(name, type);
            r.m_all = r.m_asset != null ? new Object[] { r.m_asset } : new Object[0];
            return r;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        /// <summary>Every asset of the bundle that is of the type, in name order.</summary>
        public Object[] LoadAllAssets(Type type)
        {
            List<Object> all = new List<Object>();
            if (m_destroyed)
            {
                return all.ToArray();
            }
            foreach (string n in GetAllAssetNames())
            {
                Object o = LoadAsset(n, type);
                if (o != null)
                {
                    all.Add(o);
                }
            }
            return all.ToArray();
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }

        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_all = LoadAllAssets(type);
            r.m_asset = r.m_all.Length > 0 ? r.m_all[0] : null;
            return r;
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return LoadAllAssetsAsync(typeof(T)); }

        /// <summary>With unloadAllLoadedObjects the assets loaded from the bundle are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_assets.Values)
                {
                    if (o != null)
                    {
                        DestroyImmediate(o, true);
                    }
                }
            }
            m_assets.Clear();
            s_loaded.Remove(this);
            m_destroyed = true;
        }

        /// <summary>Drops every loaded bundle, for a fresh start.</summary>
        internal static void Clear()
        {
            s_loaded.Clear();
        }
    }
}
