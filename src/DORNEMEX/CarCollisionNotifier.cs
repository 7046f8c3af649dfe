/*
 * Relays Unity OnCollisionEnter events on this object to each registered ICarCollisionListener,
 * along with the car index and Rigidbody given to Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
  namespace CarManager
  {

    //////////////////////////////
    public class CarCollisionNotifier : MonoBehaviour
    {
      private int m_car_idx;
      private Rigidbody m_rb;
      private List<ICarCollisionListener> m_listeners = new List<ICarCollisionListener>();

      public int GetCarIndex() { return m_car_idx; }
      public void Init(int car_idx, Rigidbody rb) { m_car_idx = car_idx; m_rb = rb; }
      public void AddListener(ICarCollisionListener l) { m_listeners.Add(l); }
      public void RemoveListener(ICarCollisionListener l) { m_listeners.Remove(l); }

      void OnCollisionEnter(Collision c)
      {
        // Listeners run in the order added; one added twice is called twice, and RemoveListener
        // drops only its first entry.
        m_listeners.ForEach(l => l.NotifyCollision(m_car_idx, m_rb, c));
      }

    } // END class CarCollisionNotifier

  } // END namespace CarManager

} // END namespace DORNEMEX
