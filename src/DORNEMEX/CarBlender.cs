/*
 * Maintains the blend-shape weights a car's shaders read: three arrays of 16 floats, one per
 * damage level, pushed through MaterialPropertyBlocks to renderers found by name under this
 * object. Collisions raise damage targets for the spheres holding each contact, lifting
 * neighbouring shapes and keeping each shape's levels summed to at most 1. DamageFixedUpdate eases
 * the damage slots toward those targets and records them for replay in races. BlendsUpdate writes
 * suspension, steering and head motion into level 0 from a physics packet, then pushes every array
 * to the GPU. During playback, collisions are ignored and recorded damage is applied directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
  namespace CarManager
  {

    public class CarBlender : MonoBehaviour, ICarCollisionListener
    {
      #region CONSTANTS
      /// <summary>
      /// Each damage level has 16 blend weights. The first DAMAGE_SHAPE_CNT are damage shapes eased
      /// toward m_target_damage; the rest are written directly, such as slots 12 to 14 used by
      /// steering and head motion.
      /// </summary>
      private const int BLEND_CNT = 16;
      private const int DAMAGE_SHAPE_CNT = 8;
      private const int CONTACT_MAX = 16;

      /// <summary>
      /// A per-contact impulse under MIN_FORCE is ignored, and the projected crush force maps
      /// linearly from MIN_FORCE to MAX_FORCE onto damage 0 to 1.
      /// </summary>
      private const float MIN_FORCE = 1e3f;
      private const float MAX_FORCE = 28e3f;

      /// <summary>
      /// Largest step a damage blend moves toward its target per update_damage_blends_animation
      /// call; going from 0 to 0.5 takes three calls: 0.2, 0.4, 0.5.
      /// </summary>
      private const float MAX_BLEND_CHANGE_PER_TICK = 0.2f;

      private const int REPLAY_STATE_MAX = 4096;

      private const float REF_SUSPENSION_DELTA_Y = 0.05715f;
      private const float REF_STEER_ANGLE = 30f;
      #endregion // CONSTANTS

      #region STATICS
      /// <summary>
      /// Static, so SetDamageMode switches collision damage on or off for every CarBlender at once.
      /// </summary>
      private static PhysType.DamageMode m_damage_mode;

      private static readonly int[] BLEND_BUFFER_IDS =
      {
        Shader.PropertyToID("_LightBlends"),
        Shader.PropertyToID("_MediumBlends"),
        Shader.PropertyToID("_HeavyBlends"),
      };

      private static readonly int[] DAMAGE_BUFFER_IDS =
      {
        Shader.PropertyToID("_LightByteBuffer"),
        Shader.PropertyToID("_MediumByteBuffer"),
        Shader.PropertyToID("_HeavyByteBuffer"),
      };

      private static readonly int TRANSPARENCY_ID =
        Shader.PropertyToID("_EnableClipTransparency");

      /// <summary>
      /// Neighbour damage shapes for each shape index. set_damage_for_shape raises these so no
      /// listed neighbour's target trails the shape by more than m_max_adjacent_difference. Links
      /// are one-way, as with 3 listing 6 while 6 lists 7 and 3.
      /// </summary>
      private static readonly int[][] ADJACENTS =
      {
        new int[] { 2 },
        new int[] { 2 },
        new int[] { 1, 0 },
        new int[] { 6, 1 },
        new int[] { 5, 0 },
        new int[] { 7, 4 },
        new int[] { 7, 3 },
        new int[] { },
      };
      #endregion // STATICS

      /// <summary>
      /// Offsets of the unit x axis after yawing -30 and +30 degrees, roughly (-0.134, 0, 0.5) and
      /// (-0.134, 0, -0.5); get_steer_coefficient projects wheel offsets onto them.
      /// </summary>
      private static readonly Vector3 REF_STEER_LEFT_DELTA = calc_reference_steer_delta(-30f);
      private static readonly Vector3 REF_STEER_RIGHT_DELTA = calc_reference_steer_delta(30f);

      private CarPropertyBlockHandler[] m_pbs = new CarPropertyBlockHandler[(int)CarLOD.MAX];

      private float[][] m_blends = new float[(int)CarDamageLevel.MAX][]
      {
        new float[BLEND_CNT],
        new float[BLEND_CNT],
        new float[BLEND_CNT],
      };
      /// <summary>
      /// Damage targets for the first DAMAGE_SHAPE_CNT slots of each level; collisions and replay
      /// write here, and the visible blends follow either gradually or at once.
      /// </summary>
      private float[][] m_target_damage = new float[(int)CarDamageLevel.MAX][]
      {
        new float[DAMAGE_SHAPE_CNT],
        new float[DAMAGE_SHAPE_CNT],
        new float[DAMAGE_SHAPE_CNT]
      };

      private class ReplayDamage
      {
        /// <summary>
        /// Replay snapshot of damage: 8 slots per level, quantised to one byte each and stored as
        /// light, medium and heavy runs of 8.
        /// </summary>
        private readonly byte[] m_damage_blends = new byte[24];
        public ReplayDamage(float[] light, float[] medium, float[] heavy)
        {
          for (int i = 0; i < 8; ++i)
          {
            m_damage_blends[0 + i] = encode(light[i]);
            m_damage_blends[8 + i] = encode(medium[i]);
            m_damage_blends[16 + i] = encode(heavy[i]);
          }
        }
        public void CopyTo(float[] light, float[] medium, float[] heavy)
        {
          for (int i = 0; i < 8; ++i)
          {
            light[i] = decode(m_damage_blends[0 + i]);
            medium[i] = decode(m_damage_blends[8 + i]);
            heavy[i] = decode(m_damage_blends[16 + i]);
          }
        }

        private byte encode(float f)
        {
          // Clamps, then truncates, so 0.5 stores 127 and reads back as about 0.498, while values
          // outside 0..1 store 0 or 255.
          return (byte)(255f * Mathf.Clamp01(f));
        }
        private float decode(byte b)
        {
          return b / 255f;
        }

      }

      private bool m_transparent;

      private DORNEMEXReplayStateHandler<ReplayDamage> m_replay_handler;
      private ReplayDamage m_last_replay_blend;
      private bool m_is_replay;
      private bool m_is_race;
      private bool m_got_renderers;
      private bool m_dirty_damage_blends;
      private bool m_dirty_target_damage;

      /// <summary>
      /// Largest allowed gap, within one damage level, between a shape's target and the targets of
      /// its ADJACENTS entries.
      /// </summary>
      [SerializeField] float m_max_adjacent_difference = 0.25f;

      public class CarPropertyBlockHandler
      {
        public MeshRenderer renderer;
        public MaterialPropertyBlock pblock;
        public ComputeBuffer[] damage_buffers = new ComputeBuffer[(int)CarDamageLevel.MAX];

        public void Apply() { renderer.SetPropertyBlock(pblock); }
      }

      private CarBlendCollisionSphereManager m_spheremgr;
      int m_rand_dmg_idx;
      float m_shuttle_dt;
      float m_head_turn_speed;
      float m_head_turn_next_offset_t;
      float m_head_turn_offset;

      private static bool is_verbose()
      {
        return false;
      }

      #region STATICS
      private static Vector3 calc_reference_steer_delta(float angle_in_degrees)
      {
        Quaternion rot = Quaternion.AngleAxis(angle_in_degrees, Vector3.up);
        Vector3 dt = rot * Vector3.right;
        Vector3 diff = dt - Vector3.right;
        return diff;
      }
      #endregion

      public static void SetDamageMode(PhysType.DamageMode dm)
      {
        m_damage_mode = dm;
      }

      public void SetDamageBuffer(CarLOD lod, CarDamageLevel damage_level, ComputeBuffer buffer)
      {
        // Renderers are looked up lazily the first time one of these setters runs; Start does not
        // collect them.
        if (!m_got_renderers)
        {
          get_renderers();
        }

        CarPropertyBlockHandler pb = m_pbs[(int)lod];
        if (pb != null)
        {
          pb.damage_buffers[(int)damage_level] = buffer;
          pb.pblock.SetBuffer(DAMAGE_BUFFER_IDS[(int)damage_level], buffer);
          pb.Apply();
        }
      }

      public void SetTransparent(bool b)
      {
        // Spectator mode forces transparency off, and the stored flag keeps that override for
        // later SetCarProperties calls.
        if (JalvoTixMaster.GetGlobal().IsSpectatorMode())
        {
          b = false;
        }

        m_transparent = b;
        if (!m_got_renderers)
        {
          get_renderers();
        }
        for (int i = 0; i < m_pbs.Length; ++i)
        {
          if (m_pbs[i] == null)
          {
            continue;
          }
          m_pbs[i].pblock.SetFloat(TRANSPARENCY_ID, b ? 1f : 0f);
          m_pbs[i].Apply();
        }
      }

      public void ResetDamage()
      {
        // Zeroes only the damage targets and snaps the damage slots to them; unlike reset_blends,
        // it leaves suspension, steering and head slots as they are.
        for (int i = 0; i < m_target_damage.Length; ++i)
        {
          for (int j = 0; j < m_target_damage[i].Length; ++j)
          {
            m_target_damage[i][j] = 0f;
          }
        }

        update_damage_blends_instantly();
      }

      public void CopyBlendsFrom(CarBlender src)
      {
        // Copies every blend slot and target; the dirty flags make the next DamageFixedUpdate
        // recheck the animation and, in a race, record the copied damage for replay.
        for (int i = 0; i < m_blends.Length; ++i)
        {
          for (int j = 0; j < m_blends[i].Length; ++j)
          {
            m_blends[i][j] = src.m_blends[i][j];
          }
        }
        for (int i = 0; i < m_target_damage.Length; ++i)
        {
          for (int j = 0; j < m_target_damage[i].Length; ++j)
          {
            m_target_damage[i][j] = src.m_target_damage[i][j];
          }
        }
        m_dirty_target_damage = true;
        m_dirty_damage_blends = true;
      }

      //////////////////
      public CarPropertyBlockHandler GetCarPropertyBlockHandler(CarLOD lod)
      {
        CarPropertyBlockHandler pblock = m_pbs[(int)lod];
        return pblock;
      }

      public void SetCarProperties(CarPropertyBlockHandler p)
      {
        // Writes into the given block without calling Apply, and damage_buffers entries stay null
        // unless SetDamageBuffer set them.
        for (int i = 0; i < (int)CarDamageLevel.MAX; ++i)
        {
          p.pblock.SetFloatArray(BLEND_BUFFER_IDS[i], m_blends[i]);
          p.pblock.SetBuffer(DAMAGE_BUFFER_IDS[i], p.damage_buffers[i]);
        }
        p.pblock.SetFloat(TRANSPARENCY_ID, m_transparent ? 1f : 0f);
      }

      public void DamageFixedUpdate()
      {
        // Eases blends first, so the replay state recorded below holds this tick's values.
        if (m_dirty_target_damage)
        {
          update_damage_blends_animation();
        }

        if (m_dirty_damage_blends)
        {
          if (!m_is_replay && m_is_race)
          {
            float[] light_blends = m_blends[0];
            float[] med_blends = m_blends[1];
            float[] heavy_blends = m_blends[2];
            ReplayDamage replay_blend = new ReplayDamage(light_blends, med_blends, heavy_blends);
            m_replay_handler.PushStateChangeEvent(replay_blend);
          }
          m_dirty_damage_blends = false;
        }
      }

      public void BlendsUpdate(PhysType.LCarPacket cp)
      {
        // Steering must be written first, since set_head_bob_and_turn reads the steering blend
        // from slot 12 of level 0.
        set_suspension_and_steering(cp);
        if (DORNEMEXPauseController.GetGlobal().IsPaused())
        {
          // While paused, the head moves by the shuttle time gathered since the last call instead
          // of frame time, and the accumulator is then reset so each shuttle step is used once.
          set_head_bob_and_turn(cp, m_shuttle_dt);
          m_shuttle_dt = 0f;
        }
        else
        {
          set_head_bob_and_turn(cp, Time.deltaTime);
        }
        flush_blends_for_gfx();
      }

      #region ICarBlender
      void ICarCollisionListener.NotifyCollision(int car_idx, Rigidbody rb, Collision c)
      {
        // if we are in a replay, turn off collision
        if (m_is_replay)
        {
          return;
        }

        if (m_damage_mode == PhysType.DamageMode.DM_DISABLED)
        {
          return;
        }

        // Contacts and impulse are moved into car space so they can be tested against the spheres;
        // MultiplyVector ignores translation.
        var wm = transform.worldToLocalMatrix;

        // At most CONTACT_MAX contacts are used, and the total impulse is split evenly over them:
        // 6000 over 4 contacts gives 1500 each, above the 1000 threshold.
        int cnt = DORNEMEXMath.iMin(CONTACT_MAX, c.contacts.Length);

        Vector3 force = wm.MultiplyVector(c.impulse / cnt);
        if (force.sqrMagnitude < MIN_FORCE * MIN_FORCE)
        {
          return;
        }

        for (int i = 0; i < cnt; ++i)
        {
          Vector3 p = wm.MultiplyPoint(c.contacts[i].point);
          apply_damage(p, force);
        } // END for i
      }
      #endregion // ICarBlender

      #region DEBUG
      public void DebugResetBlends()
      {
        reset_blends();
        update_damage_blends_instantly();
        flush_blends_for_gfx();
      }
      public float DebugGetBlendForSphere(CarBlendShape shape, CarDamageLevel dmg)
      {
        return m_blends[(int)dmg][(int)shape];
      }
      public void DebugSetBlendsForSphere(CarBlendShape shape, float light, float medium, float heavy)
      {
        // Targets exist only for damage shapes; setting both the target and the blend keeps the
        // animation from pulling the edited value back.
        if ((int)shape < DAMAGE_SHAPE_CNT)
        {
          m_target_damage[0][(int)shape] = light;
          m_target_damage[1][(int)shape] = medium;
          m_target_damage[2][(int)shape] = heavy;
        }
        m_blends[0][(int)shape] = light;
        m_blends[1][(int)shape] = medium;
        m_blends[2][(int)shape] = heavy;

        flush_blends_for_gfx();
      }
      public void DebugImpactSphere(CarBlendShape impact_shape, float crush)
      {
        // Unlike collisions, crush is used directly as the damage increase (at least 0.01), and
        // the level comes from the round-robin counter.
        increase_damage_for_shape(get_random_dmg_idx(), (int)impact_shape, crush);
        update_damage_blends_instantly();
        flush_blends_for_gfx();
      }
      #endregion // DEBUG


      #region PRIVATE
      private void Start()
      {
        m_spheremgr = new CarBlendCollisionSphereManager();

        Rigidbody rb = this.GetComponentInParent<Rigidbody>();
        // Collision, race-mode and replay hooks, plus the replay handler, are set up only when a
        // parent Rigidbody exists.
        if (rb != null)
        {
          var collision_notifier = rb.gameObject.GetComponent<CarCollisionNotifier>();
          collision_notifier.AddListener(this);

          var gm = JalvoTixMaster.GetGlobal();
          gm.RestartNewRaceModeEvent += cb_restart_new_race_mode;

          var rm = DORNEMEXReplayController.GetGlobal();
          rm.StatusListener += cb_replay_status_listener;
          rm.ShuttleListener += cb_replay_shuttle;

          m_replay_handler = new DORNEMEXReplayStateHandler<ReplayDamage>(REPLAY_STATE_MAX, cb_replay_updater);
          reset_blends();
        }
      }

      private void get_renderers()
      {
        MeshRenderer[] mr_children = this.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mr_children.Length; ++i)
        {
          MeshRenderer mr = mr_children[i];
          // Slots are chosen by substring of the renderer name, checked in LOD0, LOD1, LOD2,
          // Shadow order. A later renderer matching the same slot replaces an earlier one, and
          // unmatched renderers get no blends.
          if (mr.name.Contains("LOD0"))
          {
            CarPropertyBlockHandler pb = new CarPropertyBlockHandler();
            pb.renderer = mr;
            pb.pblock = new MaterialPropertyBlock();
            m_pbs[(int)CarLOD.LOD0] = pb;
          }
          else if (mr.name.Contains("LOD1"))
          {
            CarPropertyBlockHandler pb = new CarPropertyBlockHandler();
            pb.renderer = mr;
            pb.pblock = new MaterialPropertyBlock();
            m_pbs[(int)CarLOD.LOD1] = pb;
          }
          else if (mr.name.Contains("LOD2"))
          {
            CarPropertyBlockHandler pb = new CarPropertyBlockHandler();
            pb.renderer = mr;
            pb.pblock = new MaterialPropertyBlock();
            m_pbs[(int)CarLOD.LOD2] = pb;
          }
          else if (mr.name.Contains("Shadow"))
          {
            CarPropertyBlockHandler pb = new CarPropertyBlockHandler();
            pb.renderer = mr;
            pb.pblock = new MaterialPropertyBlock();
            m_pbs[(int)CarLOD.SHADOW] = pb;
          }
        }

        m_got_renderers = true;
      }

      private void reset_blends()
      {
        // reset all blends to zero
        for (int i = 0; i < m_target_damage.Length; ++i)
        {
          for (int j = 0; j < m_target_damage[i].Length; ++j)
          {
            m_target_damage[i][j] = 0f;
          }
        }

        for (int i0 = 0; i0 < m_blends.Length; ++i0)
        {
          for (int i1 = 0; i1 < m_blends[i0].Length; ++i1)
          {
            m_blends[i0][i1] = 0f;
          }
        }

        // Nothing is left to animate, but the cleared damage must still be recorded for replay,
        // hence the dirty blend flag.
        m_dirty_target_damage = false;
        m_dirty_damage_blends = true;
      }

      #region SUSPENSION
      private void set_suspension(CarBlendShape shape, Vector3 car_pos, Quaternion inv_car_rot, Vector3 wheel_pos)
      {
        int idx = (int)shape;

        // Rotates the wheel position relative to the car into car space and uses only its height;
        // a wheel 0.028575 above the car origin gives 0.5, with no clamping.
        Vector3 diff = (inv_car_rot * (wheel_pos - car_pos));
        float t = diff.y / REF_SUSPENSION_DELTA_Y;
        m_blends[0][idx] = t;
      }
      #endregion // SUSPENSION

      #region STEERING
      private static float get_steer_coefficient(Quaternion inv_car_rot, Quaternion wheel_rot, bool left)
      {
        float factor = left ? 1f : -1f;

        Quaternion q = inv_car_rot * wheel_rot;

        Vector3 dt_right = q * new Vector3(factor, 0f, 0f);
        dt_right.x--;

        // The sign of z picks the reference for the matching steer direction, and dividing by its
        // squared length makes a 30-degree yaw score 1. A left wheel yawed -30 degrees gives
        // exactly REF_STEER_LEFT_DELTA, so dot_rd is 1 and the coefficient is -1.
        float towards_y = Mathf.Sign(dt_right.z);
        Vector3 ref_dt_right = towards_y > 0f ? REF_STEER_LEFT_DELTA : REF_STEER_RIGHT_DELTA;
        float dot_rd = Vector3.Dot(ref_dt_right, dt_right) / ref_dt_right.sqrMagnitude;

        float coeff = -towards_y * dot_rd;
        return coeff;
      }
      #endregion // STEERING

      private void set_suspension_and_steering(PhysType.LCarPacket cp)
      {
        // position and rotation of the car doesn't change even when it goes airborn (chassis doesn't rotate over the wheels)
        // apply that transform onto the wheel deflections then use suspension phase to gauge how far the suspension has actually got
        Vector3 car_pos = cp.model_f.pos.Convert();
        Quaternion inv_car_rot = Quaternion.Inverse(cp.model_f.q.Convert());

        // SUSP
        set_suspension(CarBlendShape.SUSP_FRONT_LEFT, car_pos, inv_car_rot, cp.wheel_lf.f.pos.Convert());
        set_suspension(CarBlendShape.SUSP_FRONT_RIGHT, car_pos, inv_car_rot, cp.wheel_rf.f.pos.Convert());
        set_suspension(CarBlendShape.SUSP_REAR_LEFT, car_pos, inv_car_rot, cp.wheel_lr.f.pos.Convert());
        set_suspension(CarBlendShape.SUSP_REAR_RIGHT, car_pos, inv_car_rot, cp.wheel_rr.f.pos.Convert());

        float sl = get_steer_coefficient(inv_car_rot, cp.wheel_lf.f.q.Convert(), true);
        float sr = get_steer_coefficient(inv_car_rot, cp.wheel_rf.f.q.Convert(), false);

        float steer_lr = 0.5f * (sl + sr);
        m_blends[0][12] = steer_lr;
      }

      private void set_head_bob_and_turn(PhysType.LCarPacket cp, float dt)
      {
        float abs_dt = Mathf.Abs(dt);

        // Timers use the unsigned step; every 1.5 to 3 seconds, a new random offset in the -0.2 to
        // 0.2 range is picked for the head turn target.
        m_head_turn_next_offset_t -= abs_dt;
        if (m_head_turn_next_offset_t <= 0f)
        {
          m_head_turn_offset = Random.Range(-0.2f, 0.2f);
          m_head_turn_next_offset_t = Random.Range(1.5f, 3f);
        }

        float prev_head_turn_lr = m_blends[0][14];
        float prev_head_bob_ud = m_blends[0][13];
        float steer_lr = m_blends[0][12];

        float target_head_turn_lr;

        // Below 16 times DORNEMEXMath.KMH_TO_MS, the head follows steering only. Above it, the
        // head mostly follows the share of velocity along the car's right axis, which runs from -1
        // to 1.
        Vector3 vel = cp.velocity.Convert();
        float mag = vel.magnitude;
        // LOW SPEED
        if (mag < 16f * DORNEMEXMath.KMH_TO_MS)
        {
          target_head_turn_lr = steer_lr + m_head_turn_offset;
        }
        else
        {
          // HIGHER SPEED
          Quaternion model_rot = cp.model_f.q.Convert();
          Vector3 right = model_rot * Vector3.right;
          float dot = Vector3.Dot(right, vel) / mag;

          target_head_turn_lr = 0.75f * dot + 0.25f * steer_lr + m_head_turn_offset;
        }

        float lr_delta = target_head_turn_lr - prev_head_turn_lr;

        // The wanted speed grows with the square root of the remaining gap, so a gap of 0.1 gives
        // sqrt(4) = 2 per second. Speed changes by at most 20 per second of step and is held
        // within ±8.
        float k = 40f * Mathf.Abs(lr_delta);
        float target_head_turn_speed = Mathf.Sign(lr_delta) * Mathf.Sqrt(k);
        float head_turn_accel = target_head_turn_speed - m_head_turn_speed;
        float max_change = 20f * abs_dt;
        m_head_turn_speed += Mathf.Clamp(head_turn_accel, -max_change, max_change);
        m_head_turn_speed = Mathf.Clamp(m_head_turn_speed, -8f, 8f);

        // Movement uses the signed step, so a negative step turns the head back. Up/down is a
        // random walk of up to 15 per second, held between 0 and 0.5, and the turn is held to ±1.
        float d_theta = dt * m_head_turn_speed;
        float d_ud = dt * Random.Range(-15f, 15f);

        float bob_lr = Mathf.Clamp(prev_head_turn_lr + d_theta, -1f, 1f);
        float bob_ud = Mathf.Clamp(prev_head_bob_ud + d_ud, 0f, 50f / 100f);
        m_blends[0][13] = bob_ud; // up/down
        m_blends[0][14] = bob_lr; // shift
      }

      private void update_damage_blends_animation()
      {
        bool did_change_blends = false;
        for (int i0 = 0; i0 < m_blends.Length; ++i0)
        {
          for (int i1 = 0; i1 < DAMAGE_SHAPE_CNT; ++i1)
          {
            float curr = m_blends[i0][i1];
            float target = m_target_damage[i0][i1];
            float delta = target - curr;
            // Only the damage slots animate, and a slot closer than Epsilon to its target is left
            // alone.
            if (Mathf.Abs(delta) > Mathf.Epsilon)
            {
              float clamped_delta = Mathf.Clamp(delta, -MAX_BLEND_CHANGE_PER_TICK, MAX_BLEND_CHANGE_PER_TICK);
              m_blends[i0][i1] = curr + clamped_delta;
              m_dirty_damage_blends = true;

              did_change_blends = true;
            }
          }
        }

        // Stays true while any slot moved this call, so one extra call with no movement is needed
        // before animation stops.
        m_dirty_target_damage = did_change_blends;
      }

      private void update_damage_blends_instantly()
      {
        for (int i0 = 0; i0 < m_blends.Length; ++i0)
        {
          for (int i1 = 0; i1 < DAMAGE_SHAPE_CNT; ++i1)
          {
            m_blends[i0][i1] = m_target_damage[i0][i1];
          }
        }

        m_dirty_target_damage = false;
        m_dirty_damage_blends = true;
      }

      private void apply_damage(Vector3 p, Vector3 force)
      {
        // Attempt to apply damage to all applicable spheres and accumulate into arrays
        // Then dump the current blend values

        CarBlendCollisionSphere[] spheres = m_spheremgr.spheres;
        for (int i = 0; i < spheres.Length; ++i)
        {
          CarBlendCollisionSphere sphere = spheres[i];
          if (sphere.ContainsPoint(p))
          {
            // Only the force along the sphere's crush vector counts, with its sign dropped; 14500
            // along it maps to 0.5 damage, and anything at or past 28000 maps to 1. The sphere's
            // array index serves as the shape index.
            float dt = Mathf.Abs(Vector3.Dot(force, sphere.crush_vector));
            float mag = Mathf.Clamp01(Mathf.InverseLerp(MIN_FORCE, MAX_FORCE, dt));
            increase_damage_for_shape(get_random_dmg_idx(), i, mag);
          }
        } // END for i
      }

      private int get_random_dmg_idx()
      {
        // The pre-increment wraps at the level count, so successive calls return 1, 2, 0, 1, and
        // damage is spread across the three levels in turn.
        ++m_rand_dmg_idx;
        if (m_rand_dmg_idx == m_target_damage.Length)
        {
          m_rand_dmg_idx = 0;
        }
        return m_rand_dmg_idx;
      }

      private void set_damage_for_shape(int dmg_idx, int shape_idx, float val)
      {
        m_target_damage[dmg_idx][shape_idx] = val;

        // Recursion spreads the floor outward. With a gap of 0.25, setting 0.9 lifts a trailing
        // neighbour to 0.65 and its trailing neighbours to 0.4; each step lowers the bound, so the
        // walk stops where targets are already high enough.
        int[] adjs = ADJACENTS[shape_idx];
        for (int i = 0; i < adjs.Length; ++i)
        {
          int adj = adjs[i];
          // if the adj is lower by more than the max adjacent difference, raise it
          float lower_bound = val - m_max_adjacent_difference;
          if (m_target_damage[dmg_idx][adj] < lower_bound)
          {
            set_damage_for_shape(dmg_idx, adj, lower_bound);
          }
        } // END for adj

        // Per shape, the three levels together may not exceed 1: targets 0.6, 0.5 and 0.2 sum to
        // 1.3, and each is scaled by 1/1.3.
        float total = 0f;
        for (int i = 0; i < m_target_damage.Length; ++i)
        {
          total += m_target_damage[i][shape_idx];
        }
        if (total > 1f)
        {
          float normal = 1f / total;
          for (int i = 0; i < m_target_damage.Length; ++i)
          {
            m_target_damage[i][shape_idx] *= normal;
          }
        }

        m_dirty_target_damage = true;
      }

      private void increase_damage_for_shape(int dmg_idx, int shape_idx, float delta)
      {
        // Any increase is at least 0.01 and the result is capped at 1, so a target already at 1
        // returns early without touching neighbours.
        delta = Mathf.Max(0.01f, delta);
        // target_damage => [target_damage,1]
        float curr = m_target_damage[dmg_idx][shape_idx];
        float target = Mathf.Clamp01(curr + delta);
        if (curr == target)
        {
          return;
        }

        set_damage_for_shape(dmg_idx, shape_idx, target);
      }

      private void flush_blends_for_gfx()
      {
        for (int i = 0; i < m_pbs.Length; ++i)
        {
          CarPropertyBlockHandler pb = m_pbs[i];
          if (pb == null)
          {
            continue;
          }
          for (int j = 0; j < m_blends.Length; ++j)
          {
            pb.pblock.SetFloatArray(BLEND_BUFFER_IDS[j], m_blends[j]);
          } // END for j
          pb.Apply();
        }
      }

      private void cb_replay_updater(ReplayDamage b)
      {
        // this is in a callback, only copy over if they're different
        if (b != m_last_replay_blend)
        {
          m_last_replay_blend = b;
          b.CopyTo(m_target_damage[0], m_target_damage[1], m_target_damage[2]);
          // Recorded states bypass the easing, so playback shows the recorded damage at once; the
          // check above compares references, not contents.
          update_damage_blends_instantly();
        }
      }

      private void cb_replay_shuttle(float dt)
      {
        m_shuttle_dt += dt;
      }

      private void cb_restart_new_race_mode(PhysType.RaceMode rm)
      {
        m_is_race = rm == PhysType.RaceMode.RM_RACE;
        reset_blends();
      }

      private void cb_replay_status_listener(DORNEMEXReplayController.Mode mode)
      {
        bool is_playback = mode == DORNEMEXReplayController.Mode.Playback;

        // if we're switching to a replay, reset blends
        if (is_playback && !m_is_replay)
        {
          // Clearing the last applied state makes the next recorded state the handler sends pass
          // the reference check and be copied.
          m_is_replay = true;
          m_last_replay_blend = null;
          reset_blends();
        }
        else if (!is_playback)
        {
          // Leaving playback keeps the replayed damage, and collisions count again from here.
          m_is_replay = false;
        }
      }

      #endregion // PRIVATE
    } // END class CarBlender

  } // END namespace CarManager
} // END namespace DORNEMEX
