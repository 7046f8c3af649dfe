// Stand-in for the Unity engine: UnityEngine.BoxCollider, a box in its object's space.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, bounds here ignores rotation, parent scale and center scaling.
    /// </summary>
    public class BoxCollider : Component
    {
        [SerializeField]
        Vector3 m_center;

        [SerializeField]
        Vector3 m_size = Vector3.one;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position + m_center, Vector3.Scale(m_size, transform.localScale)); }
        }
    }
}
