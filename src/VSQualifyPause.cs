/*
 * Sets the second pause-menu option from the focus car's fastest lap, updated on enable and every
 * frame. A positive time gives "Qualify With" plus the formatted time; a fastest lap of 0 or less,
 * meaning no lap set, gives "Forfeit Qualify".
 */
using DORNEMEX;
using TMPro;
using UnityEngine;

public class VSQualifyPause : MonoBehaviour, IVisualRequiringViewport {
    TextMeshProUGUI m_finish_qualify;

    private int     m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    float           m_qualify_lap_time;

    void update_menu() {
        JalvoTixMaster       gm       = JalvoTixMaster.GetGlobal();
        PhysType.LCarStats  cs       = gm.GetFocusCarStats(m_viewport_idx);
        m_qualify_lap_time          = cs.fastest_lap;
        m_finish_qualify.text       = m_qualify_lap_time > 0.0f ? string.Format("Qualify With {0}", VSUtil.FormatLapTime(m_qualify_lap_time)) : "Forfeit Qualify";
    }

    void Awake() {
        m_finish_qualify    =  VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "Option2Text");
    }

    /// <summary>
    /// Fills the option as soon as the menu shows; Update keeps it current.
    /// </summary>
    void OnEnable() {
        update_menu();
    }

    void Update() {
        update_menu();
    }
}
