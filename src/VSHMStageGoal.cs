/*
 * Writes the current heat stage's goal text into the TextMeshPro on the same object when it is
 * enabled, and clears it when heats are not active.
 */
using UnityEngine;
using Overlay;
using TMPro;


using DORNEMEX;


[RequireComponent(typeof(TextMeshProUGUI))]
public class VSHMStageGoal : MonoBehaviour
{
    TextMeshProUGUI m_text;

    void OnEnable()
    {
        // RequireComponent makes Unity add the text component, and the null check still guards the
        // lookup.
        m_text = GetComponent<TextMeshProUGUI>();
        if(m_text != null)
        {
            if (PhysDLL.HMHeatsAreActive())
            {
                int cur_stage = PhysDLL.HMGetCurrentStageIdx();
                m_text.text = HeatHelper.GetStageGoalText(cur_stage);
            }
            else
            {
                m_text.text = string.Empty;
            }
        }
    }
}
