using DORNEMEX.CarManager;
using UnityEngine;

/// <summary>
/// Throws bits of bodywork off a car that takes a heavy hit. It listens to a car's collision
/// notifier.
/// </summary>
public class DORNEMEXCollisionDebrisController : MonoBehaviour, ICarCollisionListener
{
    /// <summary>
    /// Impulses below this (N s) leave the bodywork whole.
    /// </summary>
    private const float MIN_IMPULSE = 6000f;

    /// <summary>
    /// Impulse at which a hit throws the most debris.
    /// </summary>
    private const float FULL_IMPULSE = 30000f;

    private const int MAX_PIECES = 6;

    [SerializeField] private ParticleSystem m_debris;

    void ICarCollisionListener.NotifyCollision(int car_idx, Rigidbody rb, Collision c)
    {
        float impulse = c.impulse.magnitude;
        if (m_debris == null || impulse < MIN_IMPULSE || c.contacts.Length == 0)
        {
            return;
        }

        // One burst at the first contact, thrown away from the hit.
        ContactPoint cp = c.contacts[0];
        Vector3 car_vel = rb != null ? rb.velocity : Vector3.zero;
        ParticleSystem.EmitParams p = new ParticleSystem.EmitParams();
        p.position = cp.point;
        p.velocity = car_vel + cp.normal * 4f + Vector3.up * 2f;
        m_debris.Emit(p, Mathf.CeilToInt(MAX_PIECES * Mathf.InverseLerp(MIN_IMPULSE, FULL_IMPULSE, impulse)));
    }
}
