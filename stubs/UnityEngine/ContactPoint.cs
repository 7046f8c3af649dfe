// Stand-in for the Unity engine: UnityEngine.ContactPoint, one point of a collision.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
            : this(point, normal, null, null, 0f)
        {
        }

        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }

        /// <summary>The collider of the object that received the collision, and the one it hit.</summary>
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }

        /// <summary>Distance between the two shapes at the point; negative when they overlap.</summary>
        public float separation { get; }
    }
}
