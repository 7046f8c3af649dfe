/*
 * Shows the last and best lap times of one viewport's focus car, read from JalvoTixMaster and
 * formatted each frame. The viewport index stays 0 until SetViewportIndex is called.
 */
using DORNEMEX;
using TMPro;
using UnityEngine;

public class VSPracticeLapPanel : MonoBehaviour, IVisualRequiringViewport {
    TextMeshProUGUI m_last_time;
    TextMeshProUGUI m_best_time;

    private int m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    void Awake() {
        m_last_time = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "LastLap");
        m_best_time = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "BestLap");
    }

    void Update() {
        PhysType.LCarStats    cs = JalvoTixMaster.GetGlobal().GetFocusCarStats(m_viewport_idx);
        m_last_time.text        = VSUtil.FormatLapTime(cs.last_laptime);
        m_best_time.text        = VSUtil.FormatLapTime(cs.fastest_lap);
    }
}
