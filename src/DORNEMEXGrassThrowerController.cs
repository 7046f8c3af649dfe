using UnityEngine;

/// <summary>
/// Throws dirt, dirt clumps and grass off the tires. Each kind has its own particle system; one
/// that is not set throws nothing.
/// </summary>
public class DORNEMEXGrassThrowerController : MonoBehaviour
{
    /// <summary>
    /// Wheel spin (rad/s) at which the throws reach their full speed.
    /// </summary>
    private const float FULL_THROW_SPIN = 120f;

    [SerializeField] private ParticleSystem m_dirt;
    [SerializeField] private ParticleSystem m_front_dirt_clumps;
    [SerializeField] private ParticleSystem m_front_dirt_cloud;
    [SerializeField] private ParticleSystem m_grass;

    /// <summary>
    /// Speed (m/s) of a throw at full spin.
    /// </summary>
    [SerializeField] private float m_throw_speed = 6f;

    private static void emit(ParticleSystem ps, Vector3 pos, Vector3 vel, int count)
    {
        if (ps == null || count <= 0)
        {
            return;
        }

        ParticleSystem.EmitParams p = new ParticleSystem.EmitParams();
        p.position = pos;
        p.velocity = vel;
        ps.Emit(p, count);
    }

    private static float spin_fraction(float wheel_spin)
    {
        return Mathf.Clamp01(Mathf.Abs(wheel_spin) / FULL_THROW_SPIN);
    }

    /// <summary>
    /// Dirt flung off a tire on a dirt track: back against the spin, sideways with the lateral
    /// slide, and up.
    /// </summary>
    public void ThrowDirt(Vector3 pos, Vector3 tire_vel, Vector3 right, Vector3 up, Vector3 forward, float wheel_spin, float lat_spin)
    {
        float f = spin_fraction(wheel_spin);
        if (f <= 0f && Mathf.Abs(lat_spin) <= 0f)
        {
            return;
        }

        Vector3 vel = tire_vel - forward * (Mathf.Sign(wheel_spin) * f * m_throw_speed) + right * lat_spin + up * (f * m_throw_speed * 0.5f);
        emit(m_dirt, pos, vel, 1 + Mathf.FloorToInt(2f * f));
    }

    /// <summary>
    /// Clumps thrown forward and out to the tire's side by a front tire on grass.
    /// </summary>
    public void ThrowFrontDirtClumps(bool left_side, Vector3 pos, Transform car_xf, Vector3 car_vel)
    {
        Vector3 side = left_side ? -car_xf.right : car_xf.right;
        Vector3 vel = car_vel + side * m_throw_speed * 0.5f + car_xf.up * m_throw_speed * 0.5f;
        emit(m_front_dirt_clumps, pos, vel, 3);
    }

    public void ThrowFrontDirtCloud(bool left_side, Vector3 pos, Transform car_xf, Vector3 car_vel)
    {
        Vector3 side = left_side ? -car_xf.right : car_xf.right;
        Vector3 vel = car_vel * 0.5f + side + car_xf.up;
        emit(m_front_dirt_cloud, pos, vel, 1);
    }

    /// <summary>
    /// Grass thrown back by a rear tire.
    /// </summary>
    public void ThrowGrass(Vector3 pos, Vector3 forward, float wheel_spin, Vector3 car_vel)
    {
        float f = spin_fraction(wheel_spin);
        if (f <= 0f)
        {
            return;
        }

        Vector3 vel = car_vel - forward * (f * m_throw_speed) + Vector3.up * (f * m_throw_speed * 0.5f);
        emit(m_grass, pos, vel, 1 + Mathf.FloorToInt(2f * f));
    }
}
