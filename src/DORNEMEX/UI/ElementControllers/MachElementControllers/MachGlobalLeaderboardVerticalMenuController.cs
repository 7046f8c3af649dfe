/*
 * Vertical leaderboard menu whose rows are the existing children of m_button_attach_point, not
 * instantiated prefabs. Enabling or disabling it also selects or deselects the currently
 * highlighted row before passing the state on to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class MachGlobalLeaderboardVerticalMenuController : MachVerticalMenuController<MachMultiplayerGlobalLeaderboardRowDataElement, MachMultiplayerGlobalLeaderboardRow>
	{
		[SerializeField] Transform m_button_attach_point; 

		public MachGlobalLeaderboardVerticalMenuController() : base() { }

		public void Initialize(List<MachMultiplayerGlobalLeaderboardRowDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			List<MachMultiplayerGlobalLeaderboardRow> regular_btns = new List<MachMultiplayerGlobalLeaderboardRow>();
			// Rows are collected in sibling order and passed in that order to the list controller
			// together with the data elements.
			for (int i = 0; i < m_button_attach_point.childCount; ++i)
			{
				Transform child = m_button_attach_point.GetChild(i);
				var display = child.GetComponent<MachMultiplayerGlobalLeaderboardRow>();
				regular_btns.Add(display);
			}

			init_list_controller(data_els, regular_btns, starting_id, anim_sys);
		}

		protected override void set_enabled(bool enabled)
		{
			// When there are no rows yet, no highlight changes, but the enabled flag is still
			// recorded below.
			if (m_display_btns != null && m_display_btns.Count > 0)
			{
				if (enabled)
				{
					((IMachListable<IMachMenuButtonDisplayable>)m_display_btns[m_selected_display_idx]).OnSelected();
				}
				else
				{
					((IMachListable<IMachMenuButtonDisplayable>)m_display_btns[m_selected_display_idx]).OnDeselected();
				}
			}

			// The field is set before the base call, so the base already sees the new state.
			m_is_enabled = enabled;
			base.set_enabled(enabled);
		}
	}
}
