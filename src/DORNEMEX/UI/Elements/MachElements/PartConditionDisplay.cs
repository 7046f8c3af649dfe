/*
 * Fills one row showing a car part's icon, department, condition status and performance, or shows
 * the slot as empty. Every serialized reference must be assigned, since none is null-checked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.Utility;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class PartConditionDisplay : MonoBehaviour
    {
        [SerializeField]
        private Image m_icon;

        [SerializeField]
        private GameObject m_warning;

        [SerializeField]
        private TextMeshProUGUI m_dept;

        [SerializeField]
        private TextMeshProUGUI m_status;

        [SerializeField]
        private TextMeshProUGUI m_current_performance;

        [SerializeField]
        private TextMeshProUGUI m_max_performance;

        public PartConditionDisplay() { }

        public void SetData(CarPartDisplay cp_display_info, string department_name)
        {
            m_icon.sprite = cp_display_info.icon;

            // A condition of -1 or below marks a missing part and selects the greyed-out branch.
            if(cp_display_info.condition > -1)
            {
                m_dept.text = department_name;
                m_status.text = CareerProgressUtil.GetPartConditionThresholdName(cp_display_info.conditionStatus);
                // For example, a skill of 3 with a max of 5 shows "+3" followed by " / 5". The max
                // is always written in the plain menu colour.
                m_current_performance.text = "+" + cp_display_info.performanceSkill.ToString();
                m_max_performance.text = " / " + cp_display_info.performanceSkillMax.ToString();
                // The warning depends on the status enum ordering: any value at or past CPCS_POOR
                // shows it.
                m_warning.SetActive(cp_display_info.conditionStatus >= DORNEMEX.Game.CarPartConditionStatus.CPCS_POOR);
                // Status and current performance share the threshold colour looked up from the
                // status.
                Color text_color = CareerProgressUtil.GetPartConditionThresholdColor(cp_display_info.conditionStatus);
                m_status.color = text_color;
                m_current_performance.color = text_color;
                m_max_performance.color = MachStyleSupplier.menuTextColor;
            }
            else
            {
                m_dept.text = department_name;
                m_status.text = "None";
                m_current_performance.text = string.Empty;
                m_max_performance.text = "--";
                m_warning.SetActive(false);
                // Only this branch writes m_dept.color and m_icon.color; the other branch leaves
                // whatever colours they already hold.
                m_dept.color = MachStyleSupplier.menuDisabledTextColor;
                m_current_performance.color = MachStyleSupplier.menuDisabledTextColor;
                m_max_performance.color = MachStyleSupplier.menuDisabledTextColor;
                m_status.color = MachStyleSupplier.menuDisabledTextColor;
                m_icon.color = MachStyleSupplier.iconDisabledColor;
            }
            
        }
    }
}
