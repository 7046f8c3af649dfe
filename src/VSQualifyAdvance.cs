/*
 * On enable, shows the next heat stage name and the focus car's starting position in that stage,
 * then plays the Present animation. The texts are set only when heats are enabled; otherwise they
 * keep whatever they held before. When the pending stage index is at or past the stage count, both
 * texts read "Event Complete".
 */
using DORNEMEX;
using TMPro;
using UnityEngine;

public class VSQualifyAdvance : MonoBehaviour, IVisualRequiringViewport {
    private TextMeshProUGUI         m_next_race_style_text;
    private TextMeshProUGUI         m_starting_pos_text;
    private Animator                m_qualify_animator;

    private int                     m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    void Awake() {
        m_next_race_style_text  = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "NextRaceStyleText");
        m_starting_pos_text     = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "StartingPosText");
        m_qualify_animator      = VSUtil.FindChildComponent<Animator>(this.gameObject, "ExpandingLayoutGroup");
    }

    void OnEnable() {
        int     plr             = JalvoTixMaster.GetGlobal().GetFocusCar(m_viewport_idx);
        if (JalvoTixMaster.GetGlobal().AreHeatsEnabled()) {
            int     stage               = PhysDLL.HMGetPendingStageIdx();
            int     stages              = PhysDLL.HMGetStageCount();
            if (stage < stages) {
                string  style               = HeatHelper.GetStageName(stage);
                m_next_race_style_text.text = style;
                // The physics position is zero-based, so position 0 becomes the ordinal of 1.
                int     pos                 = PhysDLL.HMGetStageStartingPositionForCar(stage, plr) + 1;
                m_starting_pos_text.text    = "Starting " + DORNEMEX.Utility.StringUtil.MakeOrdinalString(pos);
            }
            else {
                m_next_race_style_text.text = "Event Complete";
                m_starting_pos_text.text    = "Event Complete";
            }
        }
        // Plays whether or not heats are enabled.
        m_qualify_animator.Play("Present");
    }
}
