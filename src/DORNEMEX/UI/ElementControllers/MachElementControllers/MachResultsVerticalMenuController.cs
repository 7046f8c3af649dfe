using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// The standings list: reused rows scrolled through the drivers with ShiftWindowUp and
	/// ShiftWindowDown.
	/// </summary>
	public class MachResultsVerticalMenuController : MachVerticalMenuController<MachResultsDataElement, MachVerticalResultsVisualElement>
	{
		public void Initialize(List<MachResultsDataElement> data_els, List<MachVerticalResultsVisualElement> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			init_list_controller(data_els, display_btns, starting_id, anim_sys);
		}
	}
}
