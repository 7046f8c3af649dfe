// Stand-in for the Unity engine: engine content (resources, prefabs, scenes) read from plain JSON
// files under Player.ContentRoot:
//   Resources/<path>.json   {"$type": "<component or ScriptableObject type>", "<field>": value, ...}
//                           or a prefab {"$type": "GameObject", "name": .., "active": .., "tag": .., "components": [..], "children": [..]}
//   Scenes/<name>.json      {"roots": [ <GameObject>, ... ]}
//   AssetBundles/<bundle>/<asset>.json   an asset of an asset bundle, in the same form
//   Views/<script>.json     the parts a made-up view of the script needs beyond blanks (AddViewParts)
// A reference to another asset is its resource path. Art that the folder does not hold comes back
// as a blank placeholder; anything else missing is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Art the renderer would draw or play: a blank placeholder stands in where content has none.</summary>
    public interface IArtAsset
    {
    }

    internal static class Content
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static void Clear() { s_assets.Clear(); }

        static string file(string folder, string path)
        {
            return Path.Combine(Player.ContentRoot, folder, path.Replace('\\', '/') + ".json");
        }

        internal static Type FindType(string name)
        {
            if (name == "GameObject")
            {
                return typeof(GameObject);
            }
            if (!s_types.TryGetValue(name, out Type found))
            {
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in a.GetTypes())
                    {
                        if (t.FullName == name || (found == null && t.Name == name && typeof(Object).IsAssignableFrom(t)))
                        {
                            found = t;
                        }
                    }
                }
                s_types[name] = found;
            }
            return found;
        }

        /// <summary>Levels of references a made-up view fills with blanks of their own (a screen, its list, the list's button, the button's text).</summary>
        const int BLANK_REF_DEPTH = 3;

        /// <summary>
        /// A blank object of the type; below BLANK_REF_DEPTH its own references are blanks too.
        /// With a parent, a blank component or object is made live under it (not yet woken), else
        /// as an asset.
        /// </summary>
        internal static Object Blank(Type t, int depth = BLANK_REF_DEPTH, Transform parent = null)
        {
            Object o;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract)
                {
                    return null;
                }
                GameObject go = new GameObject(t == typeof(GameObject) ? "blank" : t.Name, parent == null);
                if (parent != null)
                {
                    go.transform.SetParent(parent, false);
                }
                if (t == typeof(GameObject))
                {
                    return go;
                }
                if (t == typeof(Transform))
                {
                    return go.transform;
                }
                o = Player.CreateComponent(go, t);
                parent = parent != null ? go.transform : null;
                if (depth < BLANK_REF_DEPTH)
                {
                    Serialization.FillDefaults(o, true, depth + 1, parent);
                }
                AddViewParts((Component)o);
                return o;
            }
            else
            {
                if (t.IsAbstract || t == typeof(Object))
                {
                    return null;
                }
                o = (Object)Activator.CreateInstance(t, true);
                o.name = "blank";
                Serialization.FillDefaults(o, false);
            }
            if (depth < BLANK_REF_DEPTH)
            {
                Serialization.FillDefaults(o, true, depth + 1, parent);
            }
            return o;
        }

        /// <summary>
        /// The parts of a made-up view that blank references can't give: the buttons a list lays
        /// out from its attach point's children, the pages of a slideshow, the components an
        /// object carries beside the one referenced. Views/&lt;script&gt;.json (for a screen's view
        /// and for every blank object of the script) maps the path of a serialized field of the
        /// script (field names joined by dots, through the blank objects it references) to the
        /// parts made there, each a blank object {"$type": .., "name": .., "position": [x, y]}. A
        /// Transform or GameObject field gets them as its children; an array or list field is
        /// filled with them. A path mapped to {"components": [{"$type": ..}, ..]} gives the
        /// referenced object those components (blank, woken with it); the key "components" gives
        /// them to the script's own object. A path mapped to {"ref": "<path>"} references the
        /// object at that other path, where the view shares one object between two fields.
        /// </summary>
        internal static void AddViewParts(Component view)
        {
            string f = file("Views", view.GetType().Name);
            if (!File.Exists(f))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(f)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    if (p.Name == "components")
                    {
                        add_components(view.gameObject, p.Value);
                        continue;
                    }
                    object owner = view;
                    System.Reflection.FieldInfo field = null;
                    foreach (string name in p.Name.Split('.'))
                    {
                        if (field != null)
                        {
                            owner = field.GetValue(owner);
                        }
                        field = Serialization.Fields(owner.GetType()).Find(x => x.Name == name);
                        if (field == null)
                        {
                            Debug.LogError("[content] " + owner.GetType().Name + " has no serialized field " + name);
                            return;
                        }
                    }
                    Type ft = field.FieldType;
                    if (p.Value.ValueKind == JsonValueKind.Object)
                    {
                        if (p.Value.TryGetProperty("ref", out JsonElement other))
                        {
                            field.SetValue(owner, field_value(view, other.GetString()));
                        }
                        else
                        {
                            add_components(Player.TransformOf((Object)field.GetValue(owner)).gameObject, p.Value.GetProperty("components"));
                        }
                        continue;
                    }
                    bool is_collection = ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>));
                    Transform parent = is_collection ? view.transform : Player.TransformOf((Object)field.GetValue(owner));
                    List<Object> parts = new List<Object>();
                    foreach (JsonElement e in p.Value.EnumerateArray())
                    {
                        Object part = Blank(FindType(e.GetProperty("$type").GetString()), 0, parent);
                        Transform pt = Player.TransformOf(part);
                        if (e.TryGetProperty("name", out JsonElement n))
                        {
                            // An asset part (a sprite) has no object of its own.
                            if (pt != null)
                            {
                                pt.gameObject.name = n.GetString();
                            }
                            else
                            {
                                part.name = n.GetString();
                            }
                        }
                        if (e.TryGetProperty("position", out JsonElement pos))
                        {
                            pt.localPosition = new Vector3(pos[0].GetSingle(), pos[1].GetSingle(), 0f);
                        }
                        parts.Add(part);
                    }
                    if (is_collection)
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        IList items = ft.IsArray ? (IList)Array.CreateInstance(et, parts.Count) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < parts.Count; ++i)
                        {
                            Object item = et == typeof(GameObject) ? Player.TransformOf(parts[i]).gameObject : parts[i];
                            if (ft.IsArray)
                            {
                                items[i] = item;
                            }
                            else
                            {
                                items.Add(item);
                            }
                        }
                        field.SetValue(owner, items);
                    }
                }
            }
        }

        /// <summary>The value at a path of serialized fields (names joined by dots) from the script.</summary>
        static object field_value(object owner, string path)
        {
            foreach (string name in path.Split('.'))
            {
                owner = Serialization.Fields(owner.GetType()).Find(x => x.Name == name).GetValue(owner);
            }
            return owner;
        }

        /// <summary>Blank components of the listed types on the object, those it lacks, their references blanks too.</summary>
        static void add_components(GameObject go, JsonElement list)
        {
            foreach (JsonElement e in list.EnumerateArray())
            {
                Type t = FindType(e.GetProperty("$type").GetString());
                if (go.GetComponent(t) == null)
                {
                    Component c = Player.CreateComponent(go, t);
                    Serialization.FillDefaults(c, true, 1, go.transform);
                    AddViewParts(c);
                }
            }
        }

        /// <summary>Resources.Load: the same object for the same path, as the engine keeps it.</summary>
        internal static Object LoadAsset(string path, Type t)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string key = path + "|" + t.FullName;
            if (s_assets.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            Object asset = null;
            string f = file("Resources", path);
            if (File.Exists(f))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(f)))
                {
                    asset = build_asset(doc.RootElement, path);
                }
                if (typeof(Component).IsAssignableFrom(t) && asset is GameObject go)
                {
                    asset = go.GetComponent(t);
                }
                else if (asset != null && !t.IsInstanceOfType(asset))
                {
                    asset = null;
                }
            }
            else if (typeof(IArtAsset).IsAssignableFrom(t))
            {
                asset = Blank(t);
                asset.name = Path.GetFileName(path);
            }
            s_assets[key] = asset;
            return asset;
        }

        /// <summary>
        /// An asset read from the given file (an asset bundle's): art the file does not hold comes
        /// back blank, anything else null.
        /// </summary>
        internal static Object LoadFile(string f, string name, Type t)
        {
            Object asset = null;
            if (File.Exists(f))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(f)))
                {
                    asset = build_asset(doc.RootElement, name);
                }
                if (typeof(Component).IsAssignableFrom(t) && asset is GameObject go)
                {
                    asset = go.GetComponent(t);
                }
                else if (asset != null && !t.IsInstanceOfType(asset))
                {
                    asset = null;
                }
            }
            else if (typeof(IArtAsset).IsAssignableFrom(t))
            {
                asset = Blank(t);
                asset.name = name;
            }
            return asset;
        }

        static Object build_asset(JsonElement root, string path)
        {
            string type_name = root.GetProperty("$type").GetString();
            if (type_name == "GameObject")
            {
                return BuildGameObject(root, null, true);
            }
            Type t = FindType(type_name);
            if (t == null)
            {
                Debug.LogError("[content] no type " + type_name + " for " + path);
                return null;
            }
            Object o = (Object)Activator.CreateInstance(t, true);
            o.name = Path.GetFileName(path);
            Serialization.FillDefaults(o, false);
            Serialization.Read(o, root);
            Player.CallMessage(o, "Awake");
            Player.CallMessage(o, "OnEnable");
            return o;
        }

        /// <summary>Builds a tree of objects; scripts don't run until the caller activates the tree.</summary>
        internal static GameObject BuildGameObject(JsonElement spec, Transform parent, bool is_asset)
        {
            string name = spec.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject";
            GameObject go = new GameObject(name, is_asset);
            if (spec.TryGetProperty("active", out JsonElement a))
            {
                go.m_active_self = a.GetBoolean();
            }
            if (spec.TryGetProperty("tag", out JsonElement tg))
            {
                go.tag = tg.GetString();
            }
            if (parent != null)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
                Player.RootRemoved(go);
            }
            if (spec.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string type_name = c.GetProperty("$type").GetString();
                    Type t = FindType(type_name);
                    if (t == null)
                    {
                        Debug.LogError("[content] no component type " + type_name + " on " + name);
                        continue;
                    }
                    Component comp = Player.CreateComponent(go, t);
                    Serialization.Read(comp, c);
                }
            }
            if (spec.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement c in children.EnumerateArray())
                {
                    BuildGameObject(c, go.transform, is_asset);
                }
            }
            return go;
        }

        internal static bool LoadScene(string name)
        {
            string f = file("Scenes", name);
            if (!File.Exists(f))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            string previous = Player.s_active_scene;
            Player.s_active_scene = name;
            List<GameObject> roots = new List<GameObject>();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(f)))
            {
                foreach (JsonElement r in doc.RootElement.GetProperty("roots").EnumerateArray())
                {
                    roots.Add(BuildGameObject(r, null, false));
                }
            }
            Player.s_active_scene = previous;
            SceneManager.s_loaded.Add(name);
            foreach (GameObject go in roots)
            {
                Player.Activate(go);
            }
            return true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Content.LoadAsset(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance) { return Content.LoadAsset(path, systemTypeInstance); }

        public static T Load<T>(string path) where T : Object { return (T)Content.LoadAsset(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_asset = Content.LoadAsset(path, type);
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        readonly string m_name;

        internal Scene(string name) { m_name = name; }

        public string name { get { return m_name; } }

        public bool isLoaded { get { return m_name != null && (SceneManager.s_loaded.Contains(m_name) || m_name == Player.s_active_scene); } }

        public bool IsValid() { return isLoaded; }

        public GameObject[] GetRootGameObjects() { return Player.RootsOf(m_name).ToArray(); }
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_loaded = new List<string>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (string s in s_loaded.ToArray())
                {
                    unload(s);
                }
                unload(Player.s_active_scene);
            }
            if (!Content.LoadScene(sceneName))
            {
                return null;
            }
            if (mode == LoadSceneMode.Single)
            {
                Player.s_active_scene = sceneName;
            }
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string name) { return new Scene(s_loaded.Contains(name) ? name : null); }

        public static Scene GetActiveScene() { return new Scene(Player.s_active_scene); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            unload(scene.name);
            return new AsyncOperation();
        }

        static void unload(string name)
        {
            foreach (GameObject go in Player.RootsOf(name))
            {
                Player.DestroyNow(go);
            }
            s_loaded.Remove(name);
        }
    }
}
