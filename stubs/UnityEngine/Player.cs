// Stand-in for the Unity engine: the player loop. It keeps the objects, calls the script messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, the cameras' render messages, OnGUI,
// OnDisable, OnDestroy), runs the coroutines and the deferred destroys. A host calls Frame() once a
// frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The folder that engine content (resources, scenes) is read from.</summary>
        public static string ContentRoot = "content";

        /// <summary>The folder behind Application.persistentDataPath: where the game keeps its files between runs.</summary>
        public static string PersistentDataPath = "persistent";

        public const string PERSISTENT_SCENE = "DontDestroyOnLoad";

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> s_destroy_queue = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static string s_active_scene = "Main";
        internal static bool s_quit;

        public static bool QuitRequested { get { return s_quit; } }

        /// <summary>The key is down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_pressed[key] = Time.frameCount + 1;
        }

        /// <summary>Drops every object and coroutine, so a new start begins from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray())
            {
                DestroyNow(go);
            }
            s_roots.Clear();
            s_coroutines.Clear();
            s_destroy_queue.Clear();
            Content.Clear();
            AssetBundle.Clear();
            Input.s_pressed.Clear();
            Time.Reset();
            s_active_scene = "Main";
            s_quit = false;
        }

        /// <summary>Runs one frame: Start, one fixed step (unless time is stopped), Update, coroutines,
        /// LateUpdate, the cameras' rendering, OnGUI, end-of-frame, destroys.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour b in live_behaviours())
            {
                if (!b.m_started && b.m_awoken && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    b.m_started = true;
                    CallMessage(b, "Start");
                }
            }
            // There is at most one FixedUpdate per frame, whatever the frame's length. Unity runs
            // as many fixed steps as the elapsed time holds, which can be none or several in one
            // frame.
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour b in live_behaviours())
                {
                    if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                    {
                        CallMessage(b, "FixedUpdate");
                    }
                }
            }
            foreach (MonoBehaviour b in live_behaviours())
            {
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    CallMessage(b, "Update");
                }
            }
            run_coroutines(false);
            foreach (MonoBehaviour b in live_behaviours())
            {
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    CallMessage(b, "LateUpdate");
                }
            }
            render_cameras();
            on_gui();
            run_coroutines(true);
            // Deferred destroys run here, after rendering, OnGUI and end-of-frame coroutines.
            // Unity carries out a destroy after the current Update loop but before rendering, so
            // OnPreRender or OnGUI in Unity never sees an object destroyed that frame.
            for (int i = 0; i < s_destroy_queue.Count; ++i)
            {
                if (s_destroy_queue[i].Key <= Time.time)
                {
                    Object o = s_destroy_queue[i].Value;
                    s_destroy_queue.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in s_roots.ToArray())
            {
                add_tree(root, all);
            }
            return all;
        }

        static void add_tree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.transform.m_children)
            {
                add_tree(c.gameObject, all);
            }
        }

        static List<MonoBehaviour> live_behaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject go in AllGameObjects())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour b)
                    {
                        l.Add(b);
                    }
                }
            }
            return l;
        }

        // Objects and scenes.

        internal static void Register(GameObject go)
        {
            go.m_scene = s_active_scene;
            s_roots.Add(go);
        }

        internal static void RootRemoved(GameObject go) { s_roots.Remove(go); }

        internal static void RootAdded(GameObject go)
        {
            if (!go.m_is_asset && !s_roots.Contains(go))
            {
                s_roots.Add(go);
            }
        }

        internal static string SceneOf(GameObject go)
        {
            return go.transform.parent == null ? go.m_scene : SceneOf(go.transform.parent.gameObject);
        }

        internal static List<GameObject> RootsOf(string scene)
        {
            return s_roots.FindAll(go => go.m_scene == scene && !go.m_destroyed);
        }

        internal static void MakePersistent(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                // The object is detached from its parent and made persistent. Unity only accepts a
                // root object, or a component on one, and logs a warning for a child without
                // moving it.
                go.transform.SetParent(null);
                go.m_scene = PERSISTENT_SCENE;
            }
        }

        internal static Transform TransformOf(Object o)
        {
            if (o is GameObject go)
            {
                return go.transform;
            }
            return (o as Component)?.transform;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in rc.m_types)
                {
                    if (go.GetComponent(required) == null && !required.IsAbstract)
                    {
                        CreateComponent(go, required);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_game_object = go;
            go.m_components.Add(c);
            Serialization.FillDefaults(c, false);
            return c;
        }

        /// <summary>
        /// A made-up view for a script whose prefab content does not hold: a live object with the
        /// script, its serialized references filled with blank objects of their declared types
        /// made under it (arrays empty), the parts content names for it added (Content.AddViewParts),
        /// the whole tree woken once filled.
        /// </summary>
        public static Component BlankView(Type type, Transform parent)
        {
            GameObject go = new GameObject(type.Name);
            go.m_active_self = false;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            Component c = CreateComponent(go, type);
            Serialization.FillDefaults(c, true, 0, go.transform);
            Content.AddViewParts(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>Awake and OnEnable of a component added to a live, active object.</summary>
        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.m_is_asset && c.gameObject.activeInHierarchy)
            {
                // Components it required were added just before it and wake first.
                foreach (Component other in c.gameObject.m_components.ToArray())
                {
                    if (other != c && !other.m_awoken)
                    {
                        wake(other);
                    }
                }
                wake(c);
            }
        }

        static void wake(Component c)
        {
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                CallMessage(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_destroyed)
            {
                CallMessage(c, "OnEnable");
            }
        }

        /// <summary>Runs the scripts of a newly built tree (a clone or a scene), as the engine does once it is whole.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                ActiveChanged(go, true);
            }
        }

        internal static void ActiveChanged(GameObject go, bool now_active)
        {
            if (go.m_is_asset)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (now_active)
                {
                    wake(c);
                }
                else if (c.m_awoken && c is Behaviour b && b.enabled)
                {
                    // Only enabled, awoken behaviours reach this branch. Coroutines of a disabled
                    // script therefore keep running after its object goes inactive. Unity stops
                    // the coroutines of every script on an object that is deactivated.
                    CallMessage(c, "OnDisable");
                    if (c is MonoBehaviour m)
                    {
                        StopAllCoroutines(m);
                    }
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_active_self)
                {
                    ActiveChanged(child.gameObject, now_active);
                }
            }
        }

        internal static void Destroy(Object o, float delay)
        {
            if (!ReferenceEquals(o, null))
            {
                s_destroy_queue.Add(new KeyValuePair<float, Object>(Time.time + delay, o));
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool active = go.activeInHierarchy;
                foreach (Component c in go.m_components.ToArray())
                {
                    destroy_component(c, active);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_children.Remove(go.transform);
                }
                s_roots.Remove(go);
                go.m_destroyed = true;
            }
            else if (o is Component c)
            {
                destroy_component(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                o.m_destroyed = true;
            }
        }

        static void destroy_component(Component c, bool active)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (active && c.m_awoken && c is Behaviour b && b.enabled)
            {
                CallMessage(c, "OnDisable");
            }
            if (c.m_awoken)
            {
                CallMessage(c, "OnDestroy");
            }
            if (c is MonoBehaviour m)
            {
                StopAllCoroutines(m);
            }
            c.m_destroyed = true;
        }

        /// <summary>Instantiate: a copy of the serialized state, with references inside the copied tree pointed at the copy.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go)
            {
                return clone_tree(go, parent);
            }
            if (original is Component c)
            {
                GameObject copy = clone_tree(c.gameObject, parent);
                return copy.GetComponent(c.GetType());
            }
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            Serialization.CopySerialized(original, o, new Dictionary<Object, Object>());
            (o as IEngineCopy)?.CopyEngineState(original);
            o.name = original.name + "(Clone)";
            CallMessage(o, "Awake");
            CallMessage(o, "OnEnable");
            return o;
        }

        static GameObject clone_tree(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copy_objects(original, parent, map);
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component src && !(src is Transform))
                {
                    Serialization.CopySerialized(src, kv.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            Activate(copy);
            return copy;
        }

        static GameObject copy_objects(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_active_self = original.m_active_self;
            copy.tag = original.tag;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component c in original.m_components)
            {
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_game_object = copy;
                    copy.m_components.Add(cc);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)cc).enabled = b.enabled;
                    }
                    map[c] = cc;
                }
            }
            foreach (Transform child in original.transform.m_children)
            {
                copy_objects(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Script messages.

        internal static MethodInfo FindMessage(Type t, string name, int arg_count)
        {
            string key = t.FullName + ":" + name + ":" + arg_count;
            if (!s_methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type cur = t; cur != null && found == null; cur = cur.BaseType)
                {
                    foreach (MethodInfo mi in cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length == arg_count)
                        {
                            found = mi;
                            break;
                        }
                    }
                }
                s_methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Each camera that is on renders, by depth (nothing is drawn): the scripts on it hear
        /// OnPreCull, OnPreRender and OnPostRender, then each image effect OnRenderImage, from a
        /// temporary the camera's size to the next one, the last to the camera's target (null: the
        /// screen).
        /// </summary>
        static void render_cameras()
        {
            List<Camera> cameras = new List<Camera>(Object.FindObjectsOfType<Camera>()).FindAll(c => c.isActiveAndEnabled);
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera cam in cameras)
            {
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (Component c in cam.gameObject.m_components)
                {
                    if (c is MonoBehaviour b && b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                    {
                        scripts.Add(b);
                    }
                }
                foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                {
                    scripts.ForEach(b => CallMessage(b, message));
                }
                List<MonoBehaviour> effects = scripts.FindAll(b => FindMessage(b.GetType(), "OnRenderImage", 2) != null);
                RenderTexture src = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight);
                for (int i = 0; i < effects.Count; ++i)
                {
                    RenderTexture dst = i == effects.Count - 1 ? cam.targetTexture : RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight);
                    CallMessage(effects[i], "OnRenderImage", src, dst);
                    RenderTexture.ReleaseTemporary(src);
                    src = dst;
                }
                RenderTexture.ReleaseTemporary(src);
            }
        }

        /// <summary>OnGUI: one KeyDown event per key pressed this frame, then one Repaint.</summary>
        static void on_gui()
        {
            GUI.BeginFrame();
            List<KeyCode> keys = new List<KeyCode>();
            foreach (KeyValuePair<KeyCode, int> k in Input.s_pressed)
            {
                if (k.Value == Time.frameCount)
                {
                    keys.Add(k.Key);
                }
            }
            // No Layout events are sent, and keys give no KeyUp. Unity precedes each OnGUI event
            // with a Layout pass, so GUILayout code that relies on that pass behaves differently
            // here.
            List<Event> events = new List<Event>();
            foreach (KeyCode k in keys)
            {
                events.Add(new Event(EventType.KeyDown, k));
            }
            events.Add(new Event(EventType.Repaint, KeyCode.None));
            foreach (Event e in events)
            {
                Event.current = e;
                foreach (MonoBehaviour b in live_behaviours())
                {
                    if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                    {
                        CallMessage(b, "OnGUI");
                    }
                }
            }
            Event.current = null;
        }

        public static void CallMessage(object target, string name, params object[] args)
        {
            MethodInfo mi = FindMessage(target.GetType(), name, args.Length);
            if (mi == null)
            {
                return;
            }
            try
            {
                object r = mi.Invoke(target, args);
                // Any message that returns an IEnumerator is run as a coroutine, Update and OnGUI
                // included. Unity does this only for messages that may be coroutines, such as
                // Start, and reports an error for Update.
                if (r is IEnumerator e && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, e);
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        // Coroutines.

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c.m_done = true;
                s_coroutines.Remove(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            StopCoroutine(s_coroutines.Find(c => c.m_owner == owner && c.m_stack.Count > 0 && c.m_stack.ToArray()[c.m_stack.Count - 1] == routine));
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines.FindAll(c => c.m_owner == owner))
            {
                StopCoroutine(c);
            }
        }

        static void run_coroutines(bool end_of_frame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && c.m_end_of_frame == end_of_frame && c.m_resume_frame <= Time.frameCount && (c.m_ready == null || c.m_ready()))
                {
                    step(c);
                }
            }
        }

        /// <summary>Runs a coroutine up to its next wait. A yielded IEnumerator runs nested at once; the others wait as the engine waits.</summary>
        static void step(Coroutine c)
        {
            c.m_ready = null;
            c.m_end_of_frame = false;
            c.m_resume_frame = Time.frameCount + 1;
            while (c.m_stack.Count > 0 && !c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    moved = false;
                    c.m_stack.Clear();
                    break;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    c.m_ready = () => other.m_done;
                }
                else if (y is AsyncOperation op)
                {
                    c.m_ready = () => op.isDone;
                }
                else if (y is WaitForSeconds w)
                {
                    float until = Time.time + w.m_seconds;
                    c.m_ready = () => Time.time >= until;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    float until = Time.realtimeSinceStartup + wr.waitTime;
                    c.m_ready = () => Time.realtimeSinceStartup >= until;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.m_end_of_frame = true;
                    c.m_resume_frame = Time.frameCount;
                }
                // Anything else yielded, including null and WaitForFixedUpdate, resumes in the
                // next frame after Update. Unity resumes WaitForFixedUpdate right after the next
                // fixed step instead.
                return;
            }
            c.m_done = true;
            s_coroutines.Remove(c);
        }
    }
}
