/*
 * Keeps two parallel lists, filled once by Init, of pit box graphics and the stalls they stand at,
 * and redraws them every LateUpdate. For each local player it keeps one crew animation slot and
 * the previous frame's stop state; Update compares that state with the engine's pit stop status so
 * a crew starts once per stop. OnDestroy ends running crews and gives the graphics back to the
 * creator that made them.
 */
using System.Collections.Generic;
using DORNEMEX.Pitboxes;
using PitAnim;
using UnityEngine;

/// <summary>
/// The pit boxes along pit road: each racing car with a stall gets its pit box graphics, drawn at
/// that stall and given back when the controller goes away. When a local player's car begins a
/// pit stop, the pit crew's animation for that player starts at the player's stall.
/// </summary>
public class DORNEMEXPitboxController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static query reaches the live instance.
    /// </summary>
    private static DORNEMEXPitboxController s_global;

    private IPitboxGraphicalObjectCreator m_goc;
    private List<PitboxGraphics> m_graphics = new List<PitboxGraphics>();
    private List<Transform> m_graphics_stalls = new List<Transform>();
    private DORNEMEXPitStallProvider m_stalls;
    /// <summary>
    /// Both arrays are indexed by player index, not car index, and are sized by Init.
    /// </summary>
    private PitAnimController[] m_pit_anims = new PitAnimController[0];
    private bool[] m_in_stop = new bool[0];

    public static bool isInstantiated
    {
        get { return s_global != null; }
    }

    /// <summary>
    /// The player's pit crew is playing its pit tasks (tires, fuel).
    /// </summary>
    public static bool IsPlayingTasksAnimation(int player_idx)
    {
        // Reads s_global without a check, so callers need isInstantiated to be true.
        PitAnimController[] anims = s_global.m_pit_anims;
        return player_idx >= 0 && player_idx < anims.Length && anims[player_idx] != null && anims[player_idx].IsPlayingTasksAnimation();
    }

    private void Awake()
    {
        s_global = this;
    }

    public void Init(IPitboxGraphicalObjectCreator goc, DORNEMEXPitStallProvider stalls)
    {
        m_goc = goc;
        m_stalls = stalls;
        int cars = CarList.GetGlobal().GetRacingCarCount();
        for (int car = 0; car < cars; ++car)
        {
            // A car with no stall gets no pit box, so list index i is not a car index: with 3
            // racing cars and 2 stalls, car 2 is skipped and GetPitboxCount gives 2.
            Transform stall = stalls.GetStallForCar(car);
            if (stall == null)
            {
                continue;
            }
            m_graphics.Add(goc.GetPitboxGraphics(car));
            m_graphics_stalls.Add(stall);
        }
        int players = CarList.GetGlobal().CountPlayers();
        m_pit_anims = new PitAnimController[players];
        m_in_stop = new bool[players];
    }

    public int GetPitboxCount()
    {
        return m_graphics.Count;
    }

    private void Update()
    {
        JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
        if (gm == null || gm.IsSpectatorMode())
        {
            return;
        }
        for (int p = 0; p < m_pit_anims.Length; ++p)
        {
            // A finished crew is cleared first so the same player's next stop can start a new one.
            if (m_pit_anims[p] != null && m_pit_anims[p].IsFinished())
            {
                m_pit_anims[p] = null;
            }
            int car = gm.GetPlayerCar(p);
            PhysType.LCarPitStopStatus ps;
            PhysDLL.LMPhysicsGetPitStopStatus(out ps, car);
            bool in_stop = ps.status != PhysType.PitStopStatus.Inactive;
            // The crew starts once per stop, as the car's stop begins.
            if (in_stop && !m_in_stop[p] && m_pit_anims[p] == null)
            {
                // If the stall or car transform is missing, nothing starts, and m_in_stop still
                // records the stop, so there is no retry until the next stop begins.
                start_pit_anim(p, car);
            }
            m_in_stop[p] = in_stop;
        }
    }

    private void start_pit_anim(int player_idx, int car)
    {
        Transform stall = m_stalls.GetStallForCar(car);
        Transform car_xform = DORNEMEXPhysXProvider.GetGlobal().GetCarTransform(car);
        if (stall == null || car_xform == null)
        {
            return;
        }
        PitAnimController a = new PitAnimController();
        a.Init(player_idx, car_xform.gameObject, stall.position);
        m_pit_anims[player_idx] = a;
    }

    private void LateUpdate()
    {
        for (int i = 0; i < m_graphics.Count; ++i)
        {
            PitboxGraphics g = m_graphics[i];
            if (g == null || g.lod_chain == null || g.lod_chain.Length == 0 || g.lod_chain[0].mats == null)
            {
                continue;
            }
            PitboxLOD lod = g.lod_chain[0];
            Matrix4x4 m = m_graphics_stalls[i].localToWorldMatrix;
            for (int sub = 0; sub < lod.mats.Length; ++sub)
            {
                // Only the first LOD is drawn, one call per submesh at the stall's world matrix,
                // on this object's layer; DrawMesh lasts one frame, so this repeats every frame.
                Graphics.DrawMesh(lod.mesh, m, lod.mats[sub], gameObject.layer, null, sub, null);
            }
        }
    }

    private void OnDestroy()
    {
        foreach (PitAnimController a in m_pit_anims)
        {
            if (a != null)
            {
                a.Terminate();
            }
        }
        // m_goc is set only by Init, so without Init nothing is released.
        if (m_goc != null)
        {
            foreach (PitboxGraphics g in m_graphics)
            {
                m_goc.ReleasePitboxGraphics(g);
            }
        }
        m_graphics.Clear();
        m_graphics_stalls.Clear();
        if (s_global == this)
        {
            s_global = null;
        }
    }
}
