/*
 * Horizontal list of hireable employee cards that writes the applicant count into its header
 * before running the base initialization.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{

    public class HireableEmployeeHorizontalListController : MachHorizontalListController<EmployeeCardDataElement, EmployeeCard_Hireable>
    {
        [SerializeField]
        private TextMeshProUGUI m_applicant_count_title;

        override public void Initialize(List<EmployeeCardDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
        {
            // "N0" formats with group separators and no decimals, so 1234 entries give "1,234
            // APPLICANTS" under a culture that uses commas.
            m_applicant_count_title.text = data_els.Count.ToString("N0") + " APPLICANTS";
            base.Initialize(data_els, starting_id, anim_system);
        }
    }
}
