/*
 * Observes forces applied at local points, and receives a notification each tick.
 */
using UnityEngine;

public interface  IPhysXObserver {
   void NotifyForce( Vector3 local_force, Vector3 local_pt);
   void NotifyTick();
}
