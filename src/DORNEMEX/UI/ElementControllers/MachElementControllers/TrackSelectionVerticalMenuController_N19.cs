/*
 * Passes caller-built track data and buttons straight to the inherited list setup. It reads no
 * attach point, unlike the lobby lists, so the caller chooses the buttons and their order.
 */
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// The track list of the track selection.
	/// </summary>
	public class TrackSelectionVerticalMenuController_N19 : MachVerticalMenuController<TrackSelectDataElement, TrackSelectionMenuButton_N19>
	{
		public void Initialize(List<TrackSelectDataElement> data_els, List<TrackSelectionMenuButton_N19> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			init_list_controller(data_els, display_btns, starting_id, anim_sys);
		}
	}
}
