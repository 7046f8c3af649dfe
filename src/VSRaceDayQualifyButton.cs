/*
 * Sets the qualify button label on enable, adding the one-based round number when there is more
 * than one round, so current_round 0 of 2 reads Start Qualify 1.
 */
using UnityEngine;
using TMPro;

public class VSRaceDayQualifyButton : MonoBehaviour
{
    void OnEnable()
    {
        PhysType.QualifyStatus qstatus;
        PhysDLL.QMGetQualifyStatus(out qstatus);

        TextMeshProUGUI text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "ButtonText");
        if(qstatus.round_cnt > 1) {
            text.text = "Start Qualify " + (qstatus.current_round + 1).ToString();
        } else {
            text.text = "Start Qualify";
        }
    }
}
