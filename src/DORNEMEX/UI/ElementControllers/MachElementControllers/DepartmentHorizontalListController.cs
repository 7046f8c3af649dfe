/*
 * Horizontal list of training sub-controls paired with a parallel array of cost displays that
 * follows the list selection. Initialize gives each cost display its department index and enabled
 * state, then selects the one at the starting selection. When a base move succeeds, the old cost
 * display is deselected and the new one selected, with a direction flag of false for left and true
 * for right.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class DepartmentHorizontalListController : HorizontalListController<MachVListSubTrainingDataElement, AMachVerticalListBase>
    {
        [SerializeField]
        private StatCostDisplay[] m_cost_displays;

        /// <summary>
        /// Remembers which cost display is lit so that it can be deselected after the base has
        /// already moved m_selected_display_idx.
        /// </summary>
        private int m_selected_cost_display_idx = 0;

        public void Initialize(List<MachVListSubTrainingDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
        {
            init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
            m_selected_cost_display_idx = m_selected_display_idx;
            //NOTE: The disabling of cost displays is quite ugly 
            for (int i = 0; i < m_cost_displays.Length; i++)
            {
                // data_list must have at least as many entries as there are cost displays, because
                // it is indexed for each display.
                IMachMenuButtonDisplayable data = data_list[i];
                m_cost_displays[i].SetDept(i, data.IsEnabled());
            }

            m_cost_displays[m_selected_cost_display_idx].OnSelect(true);
        }

        /// <summary>
        /// Cost displays change only when the base selection actually moved; a failed move leaves
        /// them untouched.
        /// </summary>
        protected override bool decrement_selected()
        {
            bool res = base.decrement_selected();
            if (res == true)
            {
                m_cost_displays[m_selected_cost_display_idx].OnDeselect(false);
                m_selected_cost_display_idx = m_selected_display_idx;
                m_cost_displays[m_selected_cost_display_idx].OnSelect(false);
            }

            return res;
        }

        protected override bool increment_selected()
        {
            bool res = base.increment_selected();
            if (res == true)
            {
                m_cost_displays[m_selected_cost_display_idx].OnDeselect(true);
                m_selected_cost_display_idx = m_selected_display_idx;
                m_cost_displays[m_selected_cost_display_idx].OnSelect(true);
            }

            return res;
        }
    }
}
