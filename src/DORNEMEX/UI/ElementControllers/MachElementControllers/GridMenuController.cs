/*
 * Grid menu built from the children of the button attach point. Each child's visual gets the
 * animation system and its Init call before the grid controller receives the data and the visual
 * list. SetNewLabelSelected retargets the selected data index by id and rewrites that entry's
 * labels.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class GridMenuController : MachGridController<BasicTitleSubTitleDataElement, GridMenuButtonVisualElement>
    {
        [SerializeField]
        private Transform m_button_attach_point;

        public void Initialize(List<BasicTitleSubTitleDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
        {
            var visual_buttons = new List<GridMenuButtonVisualElement>();
            for (int i = 0; i < m_button_attach_point.childCount; i++)
            {
                var child = m_button_attach_point.GetChild(i);
                var vis_ctrl = child.GetComponent<GridMenuButtonVisualElement>();
                visual_buttons.Add(vis_ctrl);
                ((IMGIAnimatable)vis_ctrl).SetAnimSystem(anim_sys);
                vis_ctrl.Init();
            }

            init_grid_controller(data_els, visual_buttons, starting_id, anim_sys);
        }

        /// <summary>
        /// Changes only m_selected_data_idx and that data element's title and subtitle; the display
        /// selection is left as it is.
        /// </summary>
        public void SetNewLabelSelected(string id, string label, string sublabel)
        {
            m_selected_data_idx = get_idx_of(id);
            m_data_els[m_selected_data_idx].SetTitle(label);
            m_data_els[m_selected_data_idx].SetSubtitle(sublabel);
        }

    }
}
