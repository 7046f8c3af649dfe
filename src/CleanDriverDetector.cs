using DORNEMEX.CarManager;
using UnityEngine;

/// <summary>
/// Rates how cleanly a car drives a lap, from 100 (no contact) down to 0: each contact costs
/// points by how hard it was. Reset starts a new lap.
/// </summary>
public class CleanDriverDetector : ICarCollisionListener
{
    public const int MAX_RATING = 100;
    /// <summary>
    /// Points a contact costs per unit of relative speed.
    /// </summary>
    public const float POINTS_PER_SPEED = 2f;

    private int m_car = -1;
    private float m_lost;
    private bool m_listening;

    public void Init(int car)
    {
        m_car = car;
        m_listening = false;
        listen();
    }

    /// <summary>
    /// The car's body exists only once the race has put the cars on track, so this is tried again
    /// at each new lap until it succeeds.
    /// </summary>
    private void listen()
    {
        if (m_listening || m_car < 0)
        {
            return;
        }
        Rigidbody rb = DORNEMEXPhysXProvider.GetGlobal() == null ? null : DORNEMEXPhysXProvider.GetGlobal().GetRigidBody(m_car);
        CarCollisionNotifier n = rb == null ? null : rb.GetComponent<CarCollisionNotifier>();
        if (n != null)
        {
            n.AddListener(this);
            m_listening = true;
        }
    }

    public void NotifyCollision(int car_idx, Rigidbody rb, Collision c)
    {
        if (car_idx == m_car)
        {
            m_lost += c.relativeVelocity.magnitude * POINTS_PER_SPEED;
        }
    }

    public void Reset()
    {
        listen();
        m_lost = 0f;
    }

    public int GetRating()
    {
        return Mathf.Clamp(MAX_RATING - Mathf.RoundToInt(m_lost), 0, MAX_RATING);
    }
}
