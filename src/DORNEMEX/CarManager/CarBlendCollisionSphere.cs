using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// A region of the car body in car space: contacts inside it dent the damage shape it stands
    /// for, by the part of the impulse along crush_vector.
    /// </summary>
    public class CarBlendCollisionSphere
    {
        public readonly Vector3 center;
        public readonly float radius;

        /// <summary>
        /// Unit direction the body is pushed in when this region is hit.
        /// </summary>
        public readonly Vector3 crush_vector;

        public CarBlendCollisionSphere(Vector3 center, float radius, Vector3 crush_vector)
        {
            this.center = center;
            this.radius = radius;
            this.crush_vector = crush_vector.normalized;
        }

        public bool ContainsPoint(Vector3 p)
        {
            return (p - center).sqrMagnitude <= radius * radius;
        }
    }
}
