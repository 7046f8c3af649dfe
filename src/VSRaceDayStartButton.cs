/*
 * Picks the start button label on enable. An active heat structure takes priority and names the
 * pending stage. Otherwise practice, qualify and race each get their own label, and any other mode
 * keeps the default Start Race.
 */
using DORNEMEX;
using Overlay;
using TMPro;
using UnityEngine;

public class VSRaceDayStartButton : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI m_buttonText;
    void init()
    {
        RacedayRaceModeType rm = RacedayRaceModeHelper.GetCurrentRacedayMode();
        string text = "Start Race";

        if (PhysDLL.HMHeatsAreActive()) {
            int st_idx = PhysDLL.HMGetPendingStageIdx();
            text = "Start " + HeatHelper.GetStageName(st_idx);
        }
        else
        if (rm == RacedayRaceModeType.PRACTICE) {
            text = "Start Practice";
        }
        else
        if (rm == RacedayRaceModeType.QUALIFY) {
            text = "Start Qualify";
        }
        else
        if (rm == RacedayRaceModeType.RACE) {
            text = "Start Race";
        }

        OverlayHelper.SafeTMProSetText(m_buttonText, text);
    }

    void OnEnable()
    {
        init();
    }
}
