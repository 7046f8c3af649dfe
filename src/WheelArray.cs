using PhysType;
using UnityEngine;

/* WheelArray content
1. Transform of the wheel
2. PhysType wheel packet
3. Reference to each of the four WheelMeshes
4. Ability to throw dirt & grass particles, ignited tire friction smoke
5. Ability to track vis & wheel speed

Responds accordingly to changes in wheel packet
*/
class WheelArray
{
    // Particles Thrown from the tires
    const int WHEEL_CNT = 4;
    /// <summary>
    /// Fraction of skid used as the threshold for throwing dirt.
    /// </summary>
    const float THROW_DIRT_SKID_AMT = 0.2f;

    // Wheelies and burnouts
    const float MIN_TIME_FOR_DUST = 0.5f, MAX_TIME_FOR_DUST = 1.25f;

    // Range for variable throwing of dirt clumps
    const int DIRT_STARTING_CHANCE = -400;    // Starting chance of throwing dirt
    /// <summary>
    /// The dirt chance climbs from DIRT_STARTING_CHANCE toward this cap; Random.Range(-25, 2) gives
    /// 2 winning values (0 and 1 fail, only 1 is &gt; 0), so at the cap 1 roll in 27 succeeds.
    /// </summary>
    const int DIRT_CHANCE_MAX = -25;          // Chance of dirt throw at its highest

    // Wheel flag bits
    const LWheelFlags LWF_TIRE_IN_DIRT = LWheelFlags.kInDirt;
    /// <summary>
    /// Bit flags tested against LWheelPacket.wheel_flags, named as the physics engine gives them.
    /// </summary>
    const LWheelFlags LWF_TIRE_ON_GROUND = LWheelFlags.kOnGround;
    const LWheelFlags LWF_TIRE_TOUCHING_TERRAIN = LWheelFlags.kTouchingTerrain;

    LWheelPacket[] m_wp;          // most recent update from the player
    IGfxWheel[] m_igw;
    bool m_is_burnout_mode;
    int m_player_idx;
    int m_low_chance_to_throw_dirt = DIRT_STARTING_CHANCE;      // Randomly varying chance that the player throws dirt clumps

    // wheel helper functions
    static bool wheel_is_in_front(int idx)
    {
        // Indices 0 and 1 are the front wheels, 2 and 3 the rear; the particle and crowd code
        // depends on this order.
        return idx < 2;
    }

    // Returns true if we are on the player's camera and generating
    // dust particles is allowed in the game user settings.
    bool should_generate_extra_dust(int car_idx)
    {
        // A negative index means this car has no player camera, so no extra dust.
        if (m_player_idx < 0)
        {
            return false;
        }
        // Does the player's camera allow for the flag?
        return JalvoTixMaster.GetGlobal().GetCameraProperties(m_player_idx).ShouldGenerateExtraDustParticles();
    }

    Vector3 get_tire_pos(int idx)
    {
        return m_wp[idx].f.pos.Convert();
    }

    // Accurate regardless of whether tire is in dirt or underground
    Vector3 get_tire_contact_point(int idx)
    {
        return m_wp[idx].contact_point.Convert();
    }


    // callback to get burnout information
    void notify_new_race_mode(RaceMode rm)
    {
        // Not all tires are tracked to see if they are in burnout mode
        m_is_burnout_mode = (rm == RaceMode.VRM_BURNOUT_MODE);
    }

    /// <summary>
    /// Wheel packets start zeroed, so every flag reads clear until the first UpdateWheelPacket.
    /// </summary>
    public WheelArray(Transform parent_xform, int car_idx, ICarGraphicalObjectCreator goc)
    {
        // Create transforms for wheels
        m_wp = new LWheelPacket[WHEEL_CNT];
        m_igw = new IGfxWheel[WHEEL_CNT];

        for (int i = 0; i < WHEEL_CNT; i++)
        {
            m_igw[i] = goc.MakeCarWheel(car_idx, i);
            m_igw[i].SetTransparent(false);
            m_igw[i].SetVis(true);
            m_igw[i].SetEnabled(true);
        }

        // notifications to set variable effects
        JalvoTixMaster gm = DORNEMEXProviderManager.GetGlobal().GetGameMaster();
        // Subscribes to a game-wide event without unsubscribing, so the game master keeps this
        // object alive.
        gm.RestartNewRaceModeEvent += notify_new_race_mode;
        m_player_idx = gm.GetPlayerIndex(car_idx);
    }

    // called by the player to generate tire effects
    // NOTE: equivalent of on dirt & on grass
    public void GenerateParticles(DORNEMEXTireSmokeController tsc, DORNEMEXGrassThrowerController gtc,
                        Rigidbody car_rb, Transform car_xf, LCarPacket cp, int car_idx)
    {
        const float tire_smoke_offset_y = 0.5f;

        Vector3 right = car_xf.right;
        Vector3 up = car_xf.up;
        Vector3 forward = car_xf.forward;

        Vector3 v_car = cp.velocity.Convert();

        // Update chance of throwing dirt
        // This changes by 4 per "DORNEMEXPartialFixedUpdateManager - manage_particle_emmisions"
        if (m_low_chance_to_throw_dirt < DIRT_CHANCE_MAX) m_low_chance_to_throw_dirt += 4;

        // Squared speed above 1000 means roughly 31.6 units per second.
        bool speedy_enough_to_throw = v_car.sqrMagnitude > 1000;

        // Determine chances
        bool should_throw_dirt = speedy_enough_to_throw && Random.Range(m_low_chance_to_throw_dirt, 2) > 0;
        // Random.Range with ints excludes the max, so only 1 of 52 values succeeds, about a 2%
        // chance per call.
        bool should_throw_dirt_cloud = speedy_enough_to_throw && Random.Range(-50, 2) > 0;

        // A successful throw drops the chance back to its lowest, so clumps come in spaced bursts.
        if (should_throw_dirt) m_low_chance_to_throw_dirt = DIRT_STARTING_CHANCE;

        // Special particles
        bool do_extra_dust = should_generate_extra_dust(car_idx);

        for (int i = 0; i < WHEEL_CNT; i++)
        {
            // Checks if wheel should throw particles
            // NOTE: TIRE_ON_GROUND is only true on clip conditions
            if ((m_wp[i].wheel_flags & LWF_TIRE_TOUCHING_TERRAIN) == 0) continue;

            float wheel_spin = m_wp[i].speed;
            float lat_spin = m_wp[i].lat_terrain_speed;
            Vector3 tire_pt = get_tire_contact_point(i);
            Vector3 tire_vel = car_rb.GetPointVelocity(tire_pt);

            if (m_wp[i].surface == SurfaceType.TERRAIN_TRACK_DIRT)
            {
                // DIRT PARTICLES - Dirt Track
                gtc.ThrowDirt(tire_pt, tire_vel, right, up, forward, wheel_spin, lat_spin);
                // The dirt-track branch ignores the shared chance rolls, so it emits every call
                // while touching terrain.
                tsc.MakeSmallDirtCloud(tire_pt, up, wheel_spin, m_is_burnout_mode);
                tsc.MakeBigDirtCloud(tire_pt, up, forward, wheel_spin, m_is_burnout_mode);

                if (do_extra_dust)
                {
                    bool spinning_in_rear = !wheel_is_in_front(i);
                    tsc.MakePlayerDirtCloud(tire_pt, right, up, forward, v_car, wheel_spin, spinning_in_rear);
                }
            }
            else if (m_wp[i].surface == SurfaceType.TERRAIN_PENALTY_GRASS)
            {
                // DIRT & GRASS PARTICLES - Grass Track
                Vector3 emit_tire_smoke_point = tire_pt + tire_smoke_offset_y * up;
                tsc.MakeTireGrassDirtCloud(emit_tire_smoke_point, v_car, car_idx, i, wheel_spin, forward);

                if (wheel_is_in_front(i))
                {
                    if (should_throw_dirt)
                    {
                        // Wheel 0 is passed as true, wheel 1 as false, to pick the side.
                        gtc.ThrowFrontDirtClumps(i == 0, tire_pt, car_xf, v_car);
                    }
                    if (should_throw_dirt_cloud)
                    {
                        gtc.ThrowFrontDirtCloud(i == 0, tire_pt, car_xf, v_car);
                    }
                }
                else
                {
                    gtc.ThrowGrass(tire_pt, forward, wheel_spin, v_car);
                }
            }
            else
            {
                // Not dirt or grass - check for black smoke
                bool on_ground = (m_wp[i].wheel_flags & LWF_TIRE_ON_GROUND) != 0;

                // Smoke needs both TOUCHING_TERRAIN and ON_GROUND; the block below runs only when
                // the car is on ground.
                if (!on_ground) continue;
                {
                    // EMIT TIRE SMOKE
                    Vector3 emit_tire_smoke_point = tire_pt + tire_smoke_offset_y * up;     // Move a point on the tire surface upwards a little
                    tsc.MakeTireSmoke(emit_tire_smoke_point, v_car, car_idx, i, m_is_burnout_mode);
                }
            }
        }
    }

    // new update from the simulation
    public void UpdateWheelPacket(int idx, ref LWheelPacket wp, float alpha)
    {
        // lazy to just throw wp by ref
        m_wp[idx] = wp;

        // The packet is copied first so later particle calls use the same frame's data as the
        // visual.
        m_igw[idx].SetWheelPacket(wp);

        // handles alpha fades
        float tempAlpha1 = alpha;
        // Only an alpha of exactly 1.0 is opaque; any other value, even 0.999, turns on
        // transparency.
        bool fadeOut = (tempAlpha1 == 1.0f);
        m_igw[idx].SetTransparent(!fadeOut);
    }

    public float GetWheelAV(int wheel_idx)
    {
        return m_wp[wheel_idx].speed;
    }

    public float GetWheelCompression(int wheel_idx, Transform car_rb_xform)
    {
        // Height of the tire centre along the car's up axis, measured from the rigidbody origin;
        // negative means below it.
        return Vector3.Dot(car_rb_xform.up, get_tire_pos(wheel_idx) - car_rb_xform.position);
    }

    public float GetCrowdPleasingFactor()
    {
        float cpf = 0;
        // Only the rear wheels (2 and 3) count: 0.5 each for ground contact plus 0.5 each for
        // being in track dirt, giving a range of 0 to 2.
        if ((m_wp[3].wheel_flags & LWF_TIRE_ON_GROUND) != 0) cpf += 0.5f;
        if ((m_wp[2].wheel_flags & LWF_TIRE_ON_GROUND) != 0) cpf += 0.5f;
        if (m_wp[3].surface == SurfaceType.TERRAIN_TRACK_DIRT && (m_wp[3].wheel_flags & LWF_TIRE_IN_DIRT) != 0)
        {
            cpf += 0.5f;
        }
        if (m_wp[2].surface == SurfaceType.TERRAIN_TRACK_DIRT && (m_wp[2].wheel_flags & LWF_TIRE_IN_DIRT) != 0)
        {
            cpf += 0.5f;
        }

        return cpf;
    }

    // used for AI disrupted driving
    public void SetEnabled(bool b)
    {
        for (int i = 0; i < m_igw.Length; i++)
        {
            m_igw[i].SetEnabled(b);
        }
    }
}
