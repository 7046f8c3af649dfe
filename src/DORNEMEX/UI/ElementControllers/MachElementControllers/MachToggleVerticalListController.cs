using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// A column of two-way toggle rows; the rows are the attach point's children.
	/// </summary>
	public class MachToggleVerticalListController : MachVerticalListController<MachVListSubToggleDataElement, AMachVerticalListBase>
	{
		public void Initialize(List<MachVListSubToggleDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_els, get_display_elements(), starting_id, anim_system);
		}
	}
}
