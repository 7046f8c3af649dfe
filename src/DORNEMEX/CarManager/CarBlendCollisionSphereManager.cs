using System;
using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// The collision spheres of a car body, one per damage shape and in CarBlendShape order
    /// (REAR_RIGHT to FRONT), so a sphere's index is its shape's index. Car space: x to the right,
    /// y up, z forward, the origin at the middle of the car.
    /// </summary>
    public class CarBlendCollisionSphereManager
    {
        private const float CORNER_X = 0.75f;
        private const float CORNER_Z = 2.0f;
        private const float END_Z = 2.4f;
        private const float SIDE_X = 1.0f;
        private const float CENTER_Y = 0.5f;
        private const float CORNER_RADIUS = 1.0f;
        private const float END_RADIUS = 0.9f;
        private const float SIDE_RADIUS = 1.4f;

        public readonly CarBlendCollisionSphere[] spheres;

        public CarBlendCollisionSphereManager()
        {
            spheres = new CarBlendCollisionSphere[DmgConst.COLLISION_SHAPE_MAX - DmgConst.COLLISION_SHAPE_MIN];
            set(CarBlendShape.REAR_RIGHT, new Vector3(CORNER_X, CENTER_Y, -CORNER_Z), CORNER_RADIUS, new Vector3(-1f, 0f, 1f));
            set(CarBlendShape.REAR_LEFT, new Vector3(-CORNER_X, CENTER_Y, -CORNER_Z), CORNER_RADIUS, new Vector3(1f, 0f, 1f));
            set(CarBlendShape.REAR, new Vector3(0f, CENTER_Y, -END_Z), END_RADIUS, new Vector3(0f, 0f, 1f));
            set(CarBlendShape.LEFT, new Vector3(-SIDE_X, CENTER_Y, 0f), SIDE_RADIUS, new Vector3(1f, 0f, 0f));
            set(CarBlendShape.RIGHT, new Vector3(SIDE_X, CENTER_Y, 0f), SIDE_RADIUS, new Vector3(-1f, 0f, 0f));
            set(CarBlendShape.FRONT_RIGHT, new Vector3(CORNER_X, CENTER_Y, CORNER_Z), CORNER_RADIUS, new Vector3(-1f, 0f, -1f));
            set(CarBlendShape.FRONT_LEFT, new Vector3(-CORNER_X, CENTER_Y, CORNER_Z), CORNER_RADIUS, new Vector3(1f, 0f, -1f));
            set(CarBlendShape.FRONT, new Vector3(0f, CENTER_Y, END_Z), END_RADIUS, new Vector3(0f, 0f, -1f));
        }

        private void set(CarBlendShape shape, Vector3 center, float radius, Vector3 crush)
        {
            spheres[(int)shape - DmgConst.COLLISION_SHAPE_MIN] = new CarBlendCollisionSphere(center, radius, crush);
        }

        public void ForAllSpheres(Action<CarBlendShape, CarBlendCollisionSphere> fn)
        {
            for (int i = 0; i < spheres.Length; ++i)
            {
                fn((CarBlendShape)(i + DmgConst.COLLISION_SHAPE_MIN), spheres[i]);
            }
        }
    }
}
