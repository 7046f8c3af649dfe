/*
 * Callback receiving a car index with its Unity Rigidbody and Collision.
 */
namespace DORNEMEX.CarManager {

	using UnityEngine;

	public interface ICarCollisionListener {
		void NotifyCollision(int car_idx, Rigidbody rb, Collision c);
	}
}
