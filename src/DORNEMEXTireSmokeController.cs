using UnityEngine;

/// <summary>
/// Emits the smoke and dust clouds tires raise: smoke from skidding or burning-out tires on hard
/// surfaces, dirt clouds on dirt tracks and grass dust off the track. Each kind has its own
/// particle system; one that is not set emits nothing.
/// </summary>
public class DORNEMEXTireSmokeController : MonoBehaviour
{
    /// <summary>
    /// Below this skid amount a tire on a hard surface gives no smoke (burnouts always do).
    /// </summary>
    private const float SMOKE_SKID_AMT = 0.4f;

    /// <summary>
    /// Wheel spin (rad/s) at which dirt clouds reach their full size.
    /// </summary>
    private const float FULL_CLOUD_SPIN = 120f;

    [SerializeField] private ParticleSystem m_tire_smoke;
    [SerializeField] private ParticleSystem m_small_dirt_cloud;
    [SerializeField] private ParticleSystem m_big_dirt_cloud;
    [SerializeField] private ParticleSystem m_player_dirt_cloud;
    [SerializeField] private ParticleSystem m_grass_dirt_cloud;

    /// <summary>
    /// Fraction of the car's velocity the particles keep.
    /// </summary>
    [SerializeField] private float m_inherit_velocity = 0.3f;

    private static void emit(ParticleSystem ps, Vector3 pos, Vector3 vel, float size, int count)
    {
        if (ps == null || count <= 0)
        {
            return;
        }

        ParticleSystem.EmitParams p = new ParticleSystem.EmitParams();
        p.position = pos;
        p.velocity = vel;
        p.startSize = size;
        ps.Emit(p, count);
    }

    private static float spin_fraction(float wheel_spin)
    {
        return Mathf.Clamp01(Mathf.Abs(wheel_spin) / FULL_CLOUD_SPIN);
    }

    private static PhysType.LWheelPacket get_wheel(int car_idx, int wheel_idx)
    {
        PhysType.LCarPacket cp = DORNEMEXPhysXProvider.GetGlobal().GetCarPacket(car_idx);
        switch (wheel_idx)
        {
            case 0: return cp.wheel_lf;
            case 1: return cp.wheel_rf;
            case 2: return cp.wheel_lr;
            default: return cp.wheel_rr;
        }
    }

    /// <summary>
    /// Smoke from a tire on a hard surface: always in a burnout, otherwise only while it skids
    /// hard, thicker the more it skids.
    /// </summary>
    public void MakeTireSmoke(Vector3 pos, Vector3 car_vel, int car_idx, int wheel_idx, bool burnout)
    {
        float skid = burnout ? 1f : get_wheel(car_idx, wheel_idx).skid_amount;
        if (skid < SMOKE_SKID_AMT)
        {
            return;
        }

        int count = Mathf.CeilToInt(2f * skid);
        emit(m_tire_smoke, pos, car_vel * m_inherit_velocity, 1f + skid, count);
    }

    public void MakeSmallDirtCloud(Vector3 pos, Vector3 up, float wheel_spin, bool burnout)
    {
        float f = burnout ? 1f : spin_fraction(wheel_spin);
        emit(m_small_dirt_cloud, pos, up * (0.5f + f), 0.5f + 0.5f * f, f > 0f ? 1 : 0);
    }

    public void MakeBigDirtCloud(Vector3 pos, Vector3 up, Vector3 forward, float wheel_spin, bool burnout)
    {
        float f = burnout ? 1f : spin_fraction(wheel_spin);
        // The cloud is thrown back from the tire, against the car's heading.
        Vector3 vel = up * (1f + f) - forward * (2f * f);
        emit(m_big_dirt_cloud, pos, vel, 1f + 2f * f, f > 0.5f ? 1 : 0);
    }

    /// <summary>
    /// The extra dust the player's camera sees: spinning rear tires throw it back and up.
    /// </summary>
    public void MakePlayerDirtCloud(Vector3 pos, Vector3 right, Vector3 up, Vector3 forward, Vector3 car_vel, float wheel_spin, bool spinning_in_rear)
    {
        float f = spin_fraction(wheel_spin);
        if (spinning_in_rear)
        {
            f = Mathf.Min(1f, 2f * f);
        }
        Vector3 vel = car_vel * m_inherit_velocity + up * (1f + f) - forward * (3f * f);
        emit(m_player_dirt_cloud, pos, vel, 1f + f, f > 0f ? 1 : 0);
    }

    public void MakeTireGrassDirtCloud(Vector3 pos, Vector3 car_vel, int car_idx, int wheel_idx, float wheel_spin, Vector3 forward)
    {
        float f = spin_fraction(wheel_spin);
        Vector3 vel = car_vel * m_inherit_velocity - forward * (2f * f);
        emit(m_grass_dirt_cloud, pos, vel, 0.5f + f, f > 0f ? 1 : 0);
    }
}
