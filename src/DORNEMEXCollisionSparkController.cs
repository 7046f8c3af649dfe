using DORNEMEX.CarManager;
using UnityEngine;

/// <summary>
/// Throws sparks where a car scrapes or hits something hard enough. It listens to a car's
/// collision notifier.
/// </summary>
public class DORNEMEXCollisionSparkController : MonoBehaviour, ICarCollisionListener
{
    /// <summary>
    /// Impulses below this (N s) give no sparks.
    /// </summary>
    private const float MIN_IMPULSE = 1500f;

    /// <summary>
    /// Impulse at which a hit gives the most sparks.
    /// </summary>
    private const float FULL_IMPULSE = 15000f;

    private const int MAX_SPARKS_PER_CONTACT = 8;

    [SerializeField] private ParticleSystem m_sparks;

    void ICarCollisionListener.NotifyCollision(int car_idx, Rigidbody rb, Collision c)
    {
        float impulse = c.impulse.magnitude;
        if (m_sparks == null || impulse < MIN_IMPULSE)
        {
            return;
        }

        int count = Mathf.CeilToInt(MAX_SPARKS_PER_CONTACT * Mathf.InverseLerp(MIN_IMPULSE, FULL_IMPULSE, impulse));
        Vector3 car_vel = rb != null ? rb.velocity : Vector3.zero;

        for (int i = 0; i < c.contacts.Length; ++i)
        {
            ContactPoint cp = c.contacts[i];
            ParticleSystem.EmitParams p = new ParticleSystem.EmitParams();
            p.position = cp.point;
            // Sparks fly off along the contact normal and keep part of the car's speed.
            p.velocity = cp.normal * 3f + car_vel * 0.5f;
            m_sparks.Emit(p, count);
        }
    }
}
