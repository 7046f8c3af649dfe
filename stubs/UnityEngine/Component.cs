// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_game_object;
        internal bool m_awoken;
        internal bool m_started;

        public GameObject gameObject { get { return m_game_object; } }

        public Transform transform { get { return m_game_object.transform; } }

        public override string name
        {
            get { return m_game_object.name; }
            set { m_game_object.name = value; }
        }

        public string tag
        {
            get { return m_game_object.tag; }
            set { m_game_object.tag = value; }
        }

        public bool CompareTag(string tag) { return m_game_object.CompareTag(tag); }

        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }

        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }

        public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return m_game_object.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_game_object.GetComponentsInChildren<T>(includeInactive); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_game_object.GetComponentsInChildren(includeInactive, results); }

        public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_awoken && gameObject.activeInHierarchy)
                {
                    Player.CallMessage(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Player.StopCoroutine(routine); }

        public void StopCoroutine(IEnumerator routine) { Player.StopCoroutine(this, routine); }

        public void StopAllCoroutines() { Player.StopAllCoroutines(this); }

    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Unlike Unity, the world position here is the parent's position plus localPosition, with
        /// no parent rotation or scale applied, and the setter undoes only that offset.
        /// </summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// With worldPositionStays only the world position is kept here, while Unity also keeps the
        /// world rotation and scale by adjusting the local ones.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (m_parent == p)
            {
                return;
            }
            bool was_active = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Player.RootRemoved(gameObject);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else
            {
                Player.RootAdded(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (was_active != gameObject.activeInHierarchy)
            {
                Player.ActiveChanged(gameObject, !was_active);
            }
        }

        /// <summary>
        /// For a root object this and SetAsFirstSibling do nothing here, while Unity reorders it
        /// among its scene's root objects.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Add(this);
            }
        }

        public void SetAsFirstSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(0, this);
            }
        }

        public Transform Find(string n)
        {
            string[] parts = n.Split('/');
            Transform t = this;
            foreach (string part in parts)
            {
                t = t.m_children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>
        /// Enumerates a copy taken at the call, so children moved during the loop are still each
        /// visited, whereas Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
