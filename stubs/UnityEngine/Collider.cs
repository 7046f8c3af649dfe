// Stand-in for the Unity engine: UnityEngine.Collider, the shape a contact reports it touched.
// There is no physics engine here; contacts are only made by whoever builds a Collision.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The rigidbody the collider moves with, if any.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }
}
