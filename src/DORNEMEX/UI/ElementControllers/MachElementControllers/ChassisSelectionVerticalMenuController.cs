/*
 * Vertical menu of chassis cards. Initialize collects one ChassisCard from each child of the
 * attach point, in child order, and passes them with the chassis data to the base list controller.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class ChassisSelectionVerticalMenuController : MachVerticalMenuController<ChassisCardDataElement, ChassisCard>
	{
		[SerializeField]
		private Transform m_button_attach_point;

		public ChassisSelectionVerticalMenuController() : base() { }

		public void Initialize(List<ChassisCardDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			List<ChassisCard> chassis_list = new List<ChassisCard>();

			for(int i = 0; i < m_button_attach_point.childCount; i++)
			{
				Transform child = m_button_attach_point.GetChild(i);
				// A child without a ChassisCard adds a null entry, so positions still match the
				// child indices.
				ChassisCard chassis_card = child.GetComponent<ChassisCard>();
				chassis_list.Add(chassis_card);
			}

			init_list_controller(data_els, chassis_list, starting_id, anim_sys);
		}
	}
}
