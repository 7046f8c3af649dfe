/*
 * Vertical list of sub-data entries with a heading. Initialize passes the visuals from
 * get_display_elements together with the data to init_list_controller, and SetTitle writes the
 * heading text.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class MachBasicVerticalListController : MachVerticalListController<MachVListSubDataElement,AMachVerticalListBase>
    {
        [SerializeField] private TextMeshProUGUI m_title_text;

        public void Initialize(List<MachVListSubDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_system)
        {
            init_list_controller(data_list, get_display_elements(), starting_id, anim_system);
        }

        /// <summary>
        /// The list's heading.
        /// </summary>
        public void SetTitle(string title)
        {
            m_title_text.text = title;
        }
    }
}
