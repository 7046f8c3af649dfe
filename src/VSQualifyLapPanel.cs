/*
 * Qualify lap panel for one viewport's focus car. Time-limited sessions show the last and best lap
 * rows, and lap-based sessions show the laps-to-go row instead. OnEnable picks the rows once per
 * enable, and Update writes all three texts every frame, hidden rows included.
 */
using DORNEMEX;
using TMPro;
using UnityEngine;

public class VSQualifyLapPanel : MonoBehaviour, IVisualRequiringViewport {
    TextMeshProUGUI     m_laps_to_go;
    TextMeshProUGUI     m_last_lap;
    TextMeshProUGUI     m_best_lap;
    GameObject          m_laps_to_go_row;
    GameObject          m_last_lap_row;
    GameObject          m_best_lap_row;

    private int         m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    void Awake() {
        m_laps_to_go    = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "LapsToGo");
        // The same child name, LapsToGo, is searched for both the text component and the row
        // object.
        m_laps_to_go_row= VSUtil.FindChildComponent<Transform>(this.gameObject, "LapsToGo").gameObject;
        m_last_lap      = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "LastLap");
        m_last_lap_row  = VSUtil.FindChildComponent<Transform>(this.gameObject, "LastLapRow").gameObject;
        m_best_lap      = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "BestLap");
        m_best_lap_row  = VSUtil.FindChildComponent<Transform>(this.gameObject, "BestLapRow").gameObject;
    }

    void OnEnable() {
        JalvoTixMaster       gm          = JalvoTixMaster.GetGlobal();
        bool                time_limited= gm.IsContestTimeLimited();
        // Row visibility is fixed when the panel is enabled; a change in the time-limit setting
        // shows only after the panel is enabled again.
        m_laps_to_go_row.SetActive(!time_limited);
        m_last_lap_row.SetActive(time_limited);
        m_best_lap_row.SetActive(time_limited);
    }

    void Update() {
        JalvoTixMaster           gm          = JalvoTixMaster.GetGlobal();
        PhysType.LCarStats      cs          = gm.GetFocusCarStats(m_viewport_idx);
        m_last_lap.text                     = VSUtil.FormatLapTime(cs.last_laptime);
        m_best_lap.text                     = VSUtil.FormatLapTime(cs.fastest_lap);
        // Laps to go is computed by VSLapPanelHelper from the focus car's stats and the global
        // game manager.
        int                     laps_to_go  = VSLapPanelHelper.GetLapsToGo(gm, cs);
        m_laps_to_go.text                   = VSLapPanelHelper.GetLapsToGoText(laps_to_go);
    }
}
