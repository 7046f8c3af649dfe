/*
 * Vertical menu of catalog sort cards fed with basic menu data. Initialize passes the data, the
 * cards from get_display_elements, the starting id and the animation system to the base list
 * setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class CarPartCatalogSortVerticalMenuController : MachVerticalMenuController<MachBasicMenuDataElement, CarPartCatalogSortCard>
	{
		public CarPartCatalogSortVerticalMenuController() : base() { }

		public void Initialize(List<MachBasicMenuDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
		}
	}
}
