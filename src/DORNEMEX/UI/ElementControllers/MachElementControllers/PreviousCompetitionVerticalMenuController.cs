/*
 * Gathers the PrevCompetitionRow component from each child of the serialized attach point and
 * passes them, with the data elements, starting id and animation system, to the base vertical menu
 * controller's init_list_controller.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {

    public class PreviousCompetitionVerticalMenuController : MachVerticalMenuController<PrevCompetitionDataElement, PrevCompetitionRow> {
        [SerializeField] Transform m_button_attach_point;

        // CONTRACT: Call initialize ONCE EVER until OnDisable has been called, then you can call it again
        public void Initialize(List<PrevCompetitionDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
        {
            List<PrevCompetitionRow> buttons = new List<PrevCompetitionRow>();
            int child_count = m_button_attach_point.childCount;
            // Children are read by sibling index, so the row list handed on follows the order of
            // the children under the attach point.
            for (int i = 0; i < child_count; i++)  {
                Transform next_child = m_button_attach_point.GetChild(i);
                var prev_competition_button = next_child.GetComponent<PrevCompetitionRow>();
                buttons.Add(prev_competition_button);
            };

            init_list_controller(data_els, buttons, starting_id, anim_sys);
		}
	}
}
