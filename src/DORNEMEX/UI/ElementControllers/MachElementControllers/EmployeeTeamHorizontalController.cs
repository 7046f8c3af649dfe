/*
 * Horizontal list of employee cards that uses the team card visual. Its Initialize override only
 * forwards to the base, so setup behaves exactly like the base horizontal list controller's.
 */
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.UI.MachUI;
using UnityEngine.UI;
using DORNEMEX.UI.Elements.MachElements;
using TMPro;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class EmployeeTeamHorizontalController : MachHorizontalListController<EmployeeCardDataElement, EmployeeCard_Team>
	{
        [SerializeField]
        private TextMeshProUGUI m_applicant_count_title;

        public override void Initialize(List<EmployeeCardDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			base.Initialize(data_els, starting_id, anim_system);
        }
	}
}
