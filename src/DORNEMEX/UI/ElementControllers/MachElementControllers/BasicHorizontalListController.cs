/*
 * Horizontal list that pairs sub-list data with vertical list displays. Initialize feeds the data,
 * the elements from get_display_elements, the starting id and the animation system into the base
 * list setup.
 */
using System.Collections.Generic;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class BasicHorizontalListController : HorizontalListController<MachVListSubDataElement, AMachVerticalListBase>
	{
		public BasicHorizontalListController() : base() { }
		
		public void Initialize(List<MachVListSubDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
		}
	}
}
