/*
 * Shows the focus car's last lap time and laps remaining for one viewport, refreshed every frame.
 * Awake caches the three text fields by child name. The laps-to-go count from VSLapPanelHelper
 * also chooses the plural suffix of the label.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using TMPro;

public class VSRaceLapPanel : MonoBehaviour, IVisualRequiringViewport
{
    TextMeshProUGUI m_laps_to_go;
    TextMeshProUGUI m_laps_to_go_label;
    TextMeshProUGUI m_last_time;

    int m_viewport_idx;

    #region IVisualRequiringViewport
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx)
    {
        m_viewport_idx = viewport_idx;
    }
    #endregion

    void Awake() {
        m_last_time = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "LastLap");
        m_laps_to_go = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "LapsToGo");
        m_laps_to_go_label = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "LapsToGoLabel");
    }

    void Update()
    {
        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
        PhysType.LCarStats focus_stats = gm.GetFocusCarStats(m_viewport_idx);

        m_last_time.text = VSUtil.FormatLapTime(focus_stats.last_laptime);

        int laps_to_go = VSLapPanelHelper.GetLapsToGo(gm, focus_stats);
        m_laps_to_go.text = laps_to_go.ToString();
        m_laps_to_go_label.text = "Lap" + StringUtil.PluralSuffix(laps_to_go) + " To Go";
    }
}
