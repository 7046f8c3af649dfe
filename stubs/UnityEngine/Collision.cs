// Stand-in for the Unity engine: UnityEngine.Collision, what OnCollisionEnter reports.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(Vector3 impulse, ContactPoint[] contacts)
        {
            this.impulse = impulse;
            this.contacts = contacts;
        }

        public Vector3 impulse { get; }
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity { get; set; }
        public GameObject gameObject { get; set; }

        /// <summary>The collider hit; null when nothing set it.</summary>
        public Collider collider { get; set; }

        /// <summary>The rigidbody hit; null for static scenery such as a wall.</summary>
        public Rigidbody rigidbody { get; set; }
    }
}
