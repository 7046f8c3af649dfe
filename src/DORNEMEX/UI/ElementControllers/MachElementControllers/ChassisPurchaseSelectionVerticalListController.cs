/*
 * Vertical list of simple chassis cards showing title and image data. Initialize takes the cards
 * from the caller and passes them, with the data, starting id and animation system, straight to
 * the base list setup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class ChassisPurchaseSelectionVerticalListController : MachVerticalMenuController<BasicTitleImageDataElement, ChassisSimpleCard>
	{
		[SerializeField]
		private Transform m_button_attach_point;

		public ChassisPurchaseSelectionVerticalListController() : base() { }
		
		public void Initialize(List<BasicTitleImageDataElement> data_els, List<ChassisSimpleCard> visual_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			init_list_controller(data_els, visual_els, starting_id, anim_sys);
		}
	}
}
