/*
 * Shows the estimated and actual pit-stop times and a status label for one viewport's focus car,
 * polling the physics layer each frame. OnEnable clears the cached times and sets the entering-pit
 * flag. Update reads the pit-stop status and clears that flag at the first non-Inactive status.
 * While the stop is active it caches the total and elapsed times, then writes all three texts.
 * Before the first active status both times read "---". After the stop returns to Inactive, the
 * times from the last active frame stay on screen.
 */
using DORNEMEX;
using DORNEMEX.Utility;
using TMPro;
using UnityEngine;

public class VSPitTimeDisplay : MonoBehaviour, IVisualRequiringViewport {
    /// <summary>
    /// Placeholder shown while entering the pit, and also the fallback that FormatPitTime receives.
    /// </summary>
    private const string   DEFAULT_STR              = "---";
    private       TextMeshProUGUI m_estimated_pit_time;
    private       TextMeshProUGUI m_actual_pit_time;
    private       TextMeshProUGUI m_actual_pit_time_label;
    private       float           m_total_pit_time;
    private       float           m_elapsed_time;
    /// <summary>
    /// Set in OnEnable and cleared by Update at the first non-Inactive status; nothing else sets it
    /// again.
    /// </summary>
    private       bool            m_is_entering_pit;

    private int m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    void Awake() {
        m_estimated_pit_time      = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "Estimated");
        m_actual_pit_time         = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "Actual");
        m_actual_pit_time_label   = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "RowActualLabel");
    }

    private string format_pit_label(string label) {
        return string.Format("{0}:", label);
    }

    /// <summary>
    /// Status values outside the four listed cases produce an empty label.
    /// </summary>
    private string get_pit_status_text(PhysType.LCarPitStopStatus ps) {
        switch (ps.status) {
            case PhysType.PitStopStatus.PitTasks: {
                return format_pit_label("Pitting");
            }
            case PhysType.PitStopStatus.DamageRepair: {
                return format_pit_label("Repairing Damage");
            }
            case PhysType.PitStopStatus.Penalty: {
                return format_pit_label("Assessing Penalty");
            }
            case PhysType.PitStopStatus.Inactive: {
                return format_pit_label("Actual");
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// True only before this stop has started; the Inactive status after a finished stop leaves the
    /// flag cleared, so the times stay visible.
    /// </summary>
    private bool get_is_entering_pit(PhysType.LCarPitStopStatus ps) {
        return m_is_entering_pit && ps.status == PhysType.PitStopStatus.Inactive;
    }

    void OnEnable() {
        m_elapsed_time    = 0.0f;
        m_total_pit_time  = 0.0f;
        m_is_entering_pit = true;
    }

    void Update() {
        PhysType.LCarPitStopStatus pit_stop_status;
        PhysDLL.LMPhysicsGetPitStopStatus(out pit_stop_status, JalvoTixMaster.GetGlobal().GetFocusCar(m_viewport_idx));

        if (m_is_entering_pit && pit_stop_status.status != PhysType.PitStopStatus.Inactive)
            m_is_entering_pit = false;

        // Caching only while active keeps the last active frame's times once the status returns to
        // Inactive, instead of taking whatever the physics layer then reports.
        if (pit_stop_status.status != PhysType.PitStopStatus.Inactive) {
            m_total_pit_time = pit_stop_status.total_pit_time;
            m_elapsed_time   = pit_stop_status.elapsed_time;
        }

        m_estimated_pit_time.text       = get_is_entering_pit(pit_stop_status) ? DEFAULT_STR : VSUtil.FormatPitTime(m_total_pit_time, DEFAULT_STR);
        m_actual_pit_time.text          = get_is_entering_pit(pit_stop_status) ? DEFAULT_STR : VSUtil.FormatPitTime(m_elapsed_time,   DEFAULT_STR);
        m_actual_pit_time_label.text    = get_pit_status_text(pit_stop_status);
    }
}
