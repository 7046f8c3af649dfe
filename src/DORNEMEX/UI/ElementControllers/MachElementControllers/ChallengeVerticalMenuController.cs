/*
 * Vertical challenge menu whose buttons come from the caller rather than from a scene lookup.
 * PlayCheckMark runs the check mark animation on the currently selected button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class ChallengeVerticalMenuController : MachVerticalMenuController<MachChallengeMenuDataElement, Mach_ChallengeButton>
	{
		public ChallengeVerticalMenuController() : base() { }

		public void Initialize(List<MachChallengeMenuDataElement> data_els, List<Mach_ChallengeButton> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			init_list_controller(data_els, display_btns, starting_id, anim_sys);
		}

		public IEnumerator PlayCheckMark()
		{
			// Indexes the display buttons by the selected display position, so it targets
			// whichever button currently shows the selection.
			Mach_ChallengeButton button_select = m_display_btns[m_selected_display_idx];

			yield return button_select.PlayCheckMark();
		}
	}
}
