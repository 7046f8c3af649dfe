using System;
using System.Collections.Generic;
using DORNEMEX.CarManager;
using UnityEngine;

/// <summary>
/// The cars in the scene. Once the race has started (Enable) each racing car gets a body (a
/// rigidbody with its collision assembly, its engine and gearbox sounds) and its graphics from the
/// car graphics creator; every frame the engine's state places each car on the track's
/// centerline, and its car packet goes to the car's wheels and to the listeners of that car. The
/// engine is stepped on each fixed update, and each car's damage blends with it.
/// </summary>
public class DORNEMEXPhysXProvider
{
    public const int WHEEL_CNT = 4;
    const float HALF_TRACK = 0.75f;
    const float HALF_WHEELBASE = 1.15f;
    const float WHEEL_RADIUS = 0.38f;
    // A car picks up speed at a set rate (m/s each second); each gear spans a band of speed, and
    // the engine turns at its idle speed plus a rate that falls with the gear.
    const float ACCELERATION = 10f;
    const int GEAR_CNT = 4;
    const float GEAR_SPAN = 8f;
    const float IDLE_RPM = 1000f;
    const float RPM_PER_SPEED = 750f;

    private static DORNEMEXPhysXProvider s_global;

    private class Car
    {
        public GameObject go;
        public Rigidbody rb;
        public IGfxWheel[] wheels = new IGfxWheel[WHEEL_CNT];
        public PhysType.LCarPacket packet;
        public bool enabled;
        public CarBlender blender;
        public List<Action<PhysType.LCarPacket>> listeners = new List<Action<PhysType.LCarPacket>>();
    }

    private JalvoTixMaster m_gm;
    private GameObject m_root;
    private ICarGraphicalObjectCreator m_goc;
    private CarCollisionSetupData m_collision;
    private List<Car> m_cars = new List<Car>();
    private bool m_enabled;

    public DORNEMEXPhysXProvider()
    {
        s_global = this;
        m_root = new GameObject("PhysXRuntime");
    }

    public static DORNEMEXPhysXProvider GetGlobal()
    {
        return s_global;
    }

    public GameObject GetRootRuntimeTree()
    {
        return m_root;
    }

    public void NotifyAwake(JalvoTixMaster gm)
    {
        m_gm = gm;
    }

    public void InitCollisionData(CarCollisionSetupData d)
    {
        m_collision = d;
    }

    public void SetCarGOC(ICarGraphicalObjectCreator goc)
    {
        m_goc = goc;
    }

    /// <summary>
    /// Before the race starts: any cars of an earlier race are dropped.
    /// </summary>
    public void PreEnable()
    {
        foreach (Car c in m_cars)
        {
            UnityEngine.Object.Destroy(c.go);
        }
        m_cars.Clear();
        m_enabled = false;
    }

    /// <summary>
    /// After the race has started: a body and graphics for every racing car.
    /// </summary>
    public void Enable()
    {
        int cnt = CarList.GetGlobal().GetRacingCarCount();
        for (int i = 0; i < cnt; ++i)
        {
            m_cars.Add(make_car(i));
        }
        m_enabled = true;
        NotifyUpdate();
        // From the next frame, once the race's pause controller is there, each shell's blends
        // follow its car's packets.
        foreach (Car c in m_cars)
        {
            if (c.blender != null)
            {
                c.listeners.Add(c.blender.BlendsUpdate);
            }
        }
    }

    private Car make_car(int idx)
    {
        Car c = new Car();
        c.go = new GameObject(string.Format("Car{0:00}", idx));
        c.go.transform.SetParent(m_root.transform, false);
        c.rb = c.go.AddComponent<Rigidbody>();
        c.rb.isKinematic = true;
        c.go.AddComponent<CarCollisionNotifier>().Init(idx, c.rb);
        // The car's engine and gearbox sounds, on its body where its instance finds them.
        bool is_ai = !CarList.GetGlobal()[idx].IsPlayerCar();
        c.go.AddComponent<DORNEMEX.DORNEMEXEngineSoundController>().SetCar(idx, is_ai);
        c.go.AddComponent<DORNEMEX.DORNEMEXTransmissionSoundController>().SetCar(idx, is_ai);
        Transform assembly = collision_assembly();
        if (assembly != null)
        {
            UnityEngine.Object.Instantiate(assembly, c.go.transform);
        }
        if (m_goc != null)
        {
            GameObject shell = m_goc.MakeCarShell(idx);
            if (shell != null)
            {
                shell.transform.SetParent(c.go.transform, false);
            }
            for (int w = 0; w < WHEEL_CNT; ++w)
            {
                c.wheels[w] = m_goc.MakeCarWheel(idx, w);
            }
        }
        c.blender = c.go.GetComponentInChildren<CarBlender>(true);
        return c;
    }

    private Transform collision_assembly()
    {
        PhysicsPrefabResources res = DORNEMEXPhysicsPrefabWarehouse.GetGlobal().GetResources();
        PhysicsPrefabChassisData d = (res == null || m_collision == null) ? null : res.GetChassisData(m_collision.GetChassisName());
        return d == null ? null : d.car_collision_assembly;
    }

    public void NotifyFixedUpdate()
    {
        PhysDLL.PhysicsStep(Time.fixedDeltaTime);
        foreach (Car c in m_cars)
        {
            if (c.blender != null)
            {
                c.blender.DamageFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Places each car from the engine's latest state and hands its packet on.
    /// </summary>
    public void NotifyUpdate()
    {
        if (!m_enabled || m_gm == null || !m_gm.HasPhysicsStarted())
        {
            return;
        }
        PhysType.LPhysicsPacket pkt = m_gm.GetPhysicsPacket();
        DORNEMEXCenterlineProvider centerline = DORNEMEXCenterlineProvider.TryGlobal();
        for (int i = 0; i < m_cars.Count && i < pkt.car_stats.Length; ++i)
        {
            Car c = m_cars[i];
            c.packet = make_packet(pkt.car_stats[i], centerline, i, c.packet.speed);
            c.enabled = pkt.car_stats[i].on_track;
            Vector3 pos = c.packet.model_f.pos.Convert();
            c.go.transform.position = pos;
            c.go.transform.rotation = c.packet.model_f.q.Convert();
            c.rb.velocity = c.packet.velocity.Convert();
            set_wheel(c.wheels[0], c.packet.wheel_lf);
            set_wheel(c.wheels[1], c.packet.wheel_rf);
            set_wheel(c.wheels[2], c.packet.wheel_lr);
            set_wheel(c.wheels[3], c.packet.wheel_rr);
            foreach (Action<PhysType.LCarPacket> l in c.listeners.ToArray())
            {
                l(c.packet);
            }
        }
    }

    private static void set_wheel(IGfxWheel w, PhysType.LWheelPacket wp)
    {
        if (w != null)
        {
            w.SetWheelPacket(wp);
        }
    }

    private static PhysType.LVector3 to_l(Vector3 v)
    {
        return new PhysType.LVector3(v.x, v.y, v.z);
    }

    private static PhysType.LQuaternion to_l(Quaternion q)
    {
        PhysType.LQuaternion r;
        r.x = q.x;
        r.y = q.y;
        r.z = q.z;
        r.w = q.w;
        return r;
    }

    /// <summary>
    /// A car on the centerline at its lap fraction, lined up one lane to the right per place so
    /// the field does not overlap; parked cars wait in a row beside the start. Its speed rises
    /// from last_speed to its pace (and drops at once), and its gear and engine speed follow it.
    /// </summary>
    private static PhysType.LCarPacket make_packet(PhysType.LCarStats s, DORNEMEXCenterlineProvider centerline, int idx, float last_speed)
    {
        PhysType.LCarPacket p = new PhysType.LCarPacket();
        Vector3 dir = Vector3.forward;
        Vector3 pos = Vector3.zero;
        float speed = 0f;
        if (centerline != null)
        {
            pos = centerline.GetPosition(s.on_track ? s.lap_fraction : 0f, out dir);
            speed = Mathf.Min(s.laps_per_second * centerline.GetLength(), last_speed + ACCELERATION * Time.deltaTime);
        }
        Vector3 right = Vector3.Cross(Vector3.up, dir).normalized;
        pos += right * (s.on_track ? 0f : 3f + 2.5f * idx);
        Quaternion q = dir.sqrMagnitude > 0f ? Quaternion.LookRotation(dir, Vector3.up) : Quaternion.identity;
        p.model_f.pos = to_l(pos);
        p.model_f.q = to_l(q);
        p.velocity = to_l(dir * speed);
        p.speed = speed;
        p.gear = speed > 0f ? Mathf.Min(GEAR_CNT, 1 + (int)(speed / GEAR_SPAN)) : 0;
        p.rpm = IDLE_RPM + (p.gear > 0 ? RPM_PER_SPEED * speed / p.gear : 0f);
        p.ui_damage_redline_adjusted_rpm = p.rpm;
        p.status_flags = speed > 0f ? 0 : PhysType.LCarPacket.STATUS_STOPPED;
        p.place = s.place;
        p.alpha = 1f;
        p.wheel_lf = make_wheel(pos, q, -HALF_TRACK, HALF_WHEELBASE, speed);
        p.wheel_rf = make_wheel(pos, q, HALF_TRACK, HALF_WHEELBASE, speed);
        p.wheel_lr = make_wheel(pos, q, -HALF_TRACK, -HALF_WHEELBASE, speed);
        p.wheel_rr = make_wheel(pos, q, HALF_TRACK, -HALF_WHEELBASE, speed);
        return p;
    }

    private static PhysType.LWheelPacket make_wheel(Vector3 car_pos, Quaternion q, float x, float z, float speed)
    {
        PhysType.LWheelPacket w = new PhysType.LWheelPacket();
        Vector3 pos = car_pos + q * new Vector3(x, WHEEL_RADIUS, z);
        w.f.pos = to_l(pos);
        w.f.q = to_l(q);
        w.contact_point = to_l(pos - Vector3.up * WHEEL_RADIUS);
        w.contact_normal = to_l(Vector3.up);
        w.speed = speed;
        w.surface = PhysType.SurfaceType.TERRAIN_TRACK_DIRT;
        w.wheel_flags = PhysType.LWheelFlags.kOnGround | PhysType.LWheelFlags.kTouchingTerrain;
        return w;
    }

    public PhysType.LCarPacket GetCarPacket(int car)
    {
        return (car >= 0 && car < m_cars.Count) ? m_cars[car].packet : new PhysType.LCarPacket();
    }

    public Rigidbody GetRigidBody(int car)
    {
        return (car >= 0 && car < m_cars.Count) ? m_cars[car].rb : null;
    }

    public Transform GetCarTransform(int car)
    {
        return (car >= 0 && car < m_cars.Count) ? m_cars[car].go.transform : null;
    }

    /// <summary>
    /// A car is enabled while it is out on the track.
    /// </summary>
    public bool IsCarEnabled(int car)
    {
        return car >= 0 && car < m_cars.Count && m_cars[car].enabled;
    }

    /// <summary>
    /// Skids are laid while the engine runs.
    /// </summary>
    public bool AreSkidsAllowed()
    {
        return m_enabled && !PhysDLL._PhysicsIsPaused();
    }

    /// <summary>
    /// f gets the car's packet on every update.
    /// </summary>
    public void AddNewCarPacketNotification(int car, Action<PhysType.LCarPacket> f)
    {
        if (car >= 0 && car < m_cars.Count)
        {
            m_cars[car].listeners.Add(f);
        }
    }

    /// <summary>
    /// Cars in the engine's race always run the right way round.
    /// </summary>
    public bool ShouldPlayerDisconnectForDrivingBackwards(int car)
    {
        return false;
    }

    public void Destroy()
    {
        foreach (Car c in m_cars)
        {
            c.listeners.Clear();
        }
        m_cars.Clear();
        if (m_root != null)
        {
            UnityEngine.Object.Destroy(m_root);
            m_root = null;
        }
        if (s_global == this)
        {
            s_global = null;
        }
    }
}
