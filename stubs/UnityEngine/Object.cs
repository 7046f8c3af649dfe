// Stand-in for the Unity engine: UnityEngine.Object and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_next_id = 1;

        internal bool m_destroyed;
        readonly int m_id = s_next_id++;
        string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || o != null) && this == o;
        }

        public override int GetHashCode() { return m_id; }

        static bool is_null(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = is_null(a);
            bool b_null = is_null(b);
            if (a_null || b_null)
            {
                return a_null && b_null;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !is_null(o); }

        public static Object Instantiate(Object original) { return Player.Clone(original, null); }

        public static Object Instantiate(Object original, Transform parent) { return Player.Clone(original, parent); }

        /// <summary>
        /// The world-space flag is ignored, so the copy always keeps its local position, rotation
        /// and scale under the new parent. Unity keeps the world-space pose when the flag is true;
        /// the generic overload's worldPositionStays is ignored the same way.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Player.Clone(original, parent); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Object o = Player.Clone(original, parent);
            Transform t = Player.TransformOf(o);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static void Destroy(Object obj) { Player.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Player.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }

        /// <summary>
        /// The allowDestroyingAssets flag is ignored, so assets are destroyed like any other
        /// object. Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Player.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { Player.MakePersistent(target); }

        /// <summary>The array is of the asked type, so it can be cast to it.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            // Only objects in GameObject trees are searched. An inactive GameObject is itself
            // listed, though its components are not. Unity leaves out inactive objects, and it
            // also finds loaded objects outside the scene, such as ScriptableObject instances,
            // which are never found here.
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            found.Add(c);
                        }
                    }
                }
            }
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; ++i)
            {
                a.SetValue(found[i], i);
            }
            return (Object[])a;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (go is T g)
                {
                    found.Add(g);
                }
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_components)
                    {
                        if (c is T tc)
                        {
                            found.Add(tc);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(so, false);
            Player.CallMessage(so, "Awake");
            Player.CallMessage(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
