/*
 * Vertical menu of car part cards. Initialize collects one CarPartCard from each child of the
 * attach point, in child order, and passes them with the part data, starting id and animation
 * system to the base list controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class CarPartVerticalMenuController : MachVerticalMenuController<CarPartDataElement, CarPartCard>
	{
		[SerializeField]
		private Transform m_button_attach_point;

		public CarPartVerticalMenuController() : base() { }

		public void Initialize(List<CarPartDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			List<CarPartCard> part_cards = new List<CarPartCard>();

			for (int i = 0; i < m_button_attach_point.childCount; i++)
			{
				Transform child = m_button_attach_point.GetChild(i);
				// A child without a CarPartCard adds a null entry, so the display list still lines
				// up with the child indices.
				CarPartCard part_card = child.GetComponent<CarPartCard>();
				part_cards.Add(part_card);
			}

			init_list_controller(data_els, part_cards, starting_id, anim_sys);
		}
	}
}
