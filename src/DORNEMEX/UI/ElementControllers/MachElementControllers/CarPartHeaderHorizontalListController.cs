/*
 * Menu controller for car part table header cards fed with basic menu data and built on the
 * vertical menu controller. Initialize passes the data and the cards from get_display_elements to
 * the base list setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class CarPartHeaderHorizontalListController : MachVerticalMenuController<MachBasicMenuDataElement, CarPartTableHeaderCard>
	{
		public CarPartHeaderHorizontalListController() : base() { }
		
		public void Initialize(List<MachBasicMenuDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
		}
	}
}
