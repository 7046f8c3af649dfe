/*
 * On enable, hides the round number when qualifying has only one round, or shows it one-based from
 * the zero-based current_round; for example, current_round 1 of 3 shows 2.
 */
using DORNEMEX;
using TMPro;
using UnityEngine;

public class VSQualifyRaceDayTitle : MonoBehaviour {
    TextMeshProUGUI m_title;

    void Awake() {
        m_title    =  VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "QualifyNumberText");
    }

    void OnEnable() {
        PhysType.QualifyStatus      qs;
        PhysDLL.QMGetQualifyStatus(out qs);
        if (qs.round_cnt == 1)
            m_title.gameObject.SetActive(false);
        else {
            m_title.gameObject.SetActive(true);
            m_title.text    = string.Format("{0}", qs.current_round + 1);
        }
    }
}
