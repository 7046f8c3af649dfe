using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Icons;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// The league carousel: each entry a league logo and a line of text.
	/// </summary>
	public class HorizontalMenuController : MachHorizontalMenuController<BasicTitleImageDataElement, LeagueSponsorButton>
	{
		/// <summary>
		/// The buttons are the attach points' children in order.
		/// </summary>
		public void Initialize(List<BasicTitleImageDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			init_list_controller(data_els, children_of(m_buttons_attach_point), children_of(m_highlight_buttons_attach_point), starting_id, anim_system, HistoryPreference.DontUseHistory);
		}

		private static List<LeagueSponsorButton> children_of(Transform attach_point)
		{
			var buttons = new List<LeagueSponsorButton>();
			for (int i = 0; i < attach_point.childCount; i++)
			{
				buttons.Add(attach_point.GetChild(i).GetComponent<LeagueSponsorButton>());
			}
			return buttons;
		}
	}
}
