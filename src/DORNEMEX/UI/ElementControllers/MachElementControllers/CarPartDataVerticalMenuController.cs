/*
 * Vertical menu that shows car part catalog data on catalog cards. Initialize hands the data and
 * the cards returned by get_display_elements to the base list controller and selects starting_id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class CarPartDataVerticalMenuController : MachVerticalMenuController<CarPartCatalogDataElement, CarPartCatalogCard>
	{
		public CarPartDataVerticalMenuController() : base() { }

		public void Initialize(List<CarPartCatalogDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
		}
	}
}
