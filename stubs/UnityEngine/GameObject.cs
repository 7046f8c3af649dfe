// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active_self = true;
        /// <summary>An asset (a prefab from content) never runs its scripts; its clones do.</summary>
        internal bool m_is_asset;
        internal string m_scene;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool is_asset)
        {
            this.name = name;
            m_is_asset = is_asset;
            // Every object's transform is a RectTransform here (see RectTransform).
            m_transform = new RectTransform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            if (!is_asset)
            {
                Player.Register(this);
            }
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_transform; } }

        public int layer { get; set; }

        /// <summary>The object's tag ("tag" in content); "Untagged" unless set.</summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_active_self || m_destroyed)
                {
                    return false;
                }
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public Scene scene { get { return new Scene(Player.SceneOf(this)); } }

        public void SetActive(bool value)
        {
            if (m_active_self == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_active_self = value;
            if (was != activeInHierarchy)
            {
                Player.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Player.CreateComponent(this, type);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    l.Add(t);
                }
            }
            return l.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            collect(this, includeInactive, l);
            return l.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            collect(this, includeInactive, results);
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        static void collect<T>(GameObject go, bool include_inactive, List<T> l)
        {
            if (!include_inactive && !go.activeInHierarchy)
            {
                return;
            }
            l.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_transform.m_children)
            {
                collect(child.gameObject, include_inactive, l);
            }
        }

        /// <summary>
        /// Checks inactive objects too, itself included, whereas Unity's overload without
        /// includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Matches the whole name only; Unity also reads a name containing '/' as a path through
        /// the hierarchy, which this stub does not.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
