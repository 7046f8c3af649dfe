/*
 * Stores one pit-task record per player slot (four slots), filled by the host through NotifyInit
 * or by Set, and returns them through Get. When the current race mode disables pit tasks, Get
 * hands back a do-nothing record and leaves the stored one untouched. Damage-repair notices from
 * the host are passed on through the DamageRepaired event.
 */
using UnityEngine;

public class CPitTasksProvider : NHostData.IPitTasksProvider
{
    private NHostData.PitTasks[] m_pt;

    public event System.Action<int> DamageRepaired;

    public CPitTasksProvider()
    {
        m_pt = new NHostData.PitTasks[4];
        // The empty handler keeps DamageRepaired non-null, so NotifyDamageRepaired can call Invoke
        // without a null check.
        DamageRepaired += i => { };  // no-op
        for (int x = 0; x < m_pt.Length; x++)
        {
            m_pt[x] = new NHostData.PitTasks();
        }
    }

    static void set_nop_pit_tasks(out NHostData.PitTasks p)
    {
        p.fuel = NHostData.PitFuel.PIT_FUEL_NONE;
        p.tires = NHostData.PitTires.PIT_TIRES_NONE;
        p.damage = NHostData.PitDamage.PIT_DAMAGE_NOREPAIR;
        p.wedge = 1.0e31f;
        p.pressure_lf = 1.0e31f;
        p.pressure_rf = 1.0e31f;
        p.pressure_lr = 1.0e31f;
        p.pressure_rr = 1.0e31f;
        p.tape = 1.0e31f;
        p.debug_force_pit_task_duration = 0.0f;
    }

    static bool are_pit_tasks_enabled()
    {
        return OverlayFactory.ArePitTasksEnabled(PhysDLL.GetRaceMode());
    }

    void NHostData.IPitTasksProvider.NotifyInit(NHostData.PitTasks p, int player_id)
    {
        DORNEMEXDebug.Assert(player_id >= 0 && player_id < m_pt.Length);
        m_pt[player_id] = p;
    }

    void NHostData.IPitTasksProvider.NotifyFinished(int player_id)
    {
    }

    void NHostData.IPitTasksProvider.NotifyDamageRepaired(int car_idx)
    {
        DamageRepaired.Invoke(car_idx);
    }

    public void Get(out NHostData.PitTasks p, int player_id)
    {
        DORNEMEXDebug.Assert(player_id >= 0 && player_id < m_pt.Length);
        // The race mode is checked on each call, so a mode change takes effect on the next Get.
        if (!are_pit_tasks_enabled())
        {
            set_nop_pit_tasks(out p);
            return;
        }
        p = m_pt[player_id];
    }

    public void Set(NHostData.PitTasks p, int player_id)
    {
        m_pt[player_id] = p;
    }
}
