using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;


namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    /// <summary>
    /// Popup menu list; display buttons can be passed in or taken from the attach point's children.
    /// </summary>
    public class PopupVerticalMenuController_N19 : MachVerticalMenuController<PopupMenuDataElement_N19, PopupMenuButton> {

        [SerializeField] Transform m_button_attach_point;
        
        // CONTRACT: You don't ever call this ever again unless you call OnDisable first!
        public void Initialize(List<PopupMenuDataElement_N19> data_els, List<PopupMenuButton> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys){
            init_list_controller(data_els, display_btns, starting_id, anim_sys);
        }

        // CONTRACT: You don't ever call this ever again unless you call OnDisable first!
        public void Initialize(List<PopupMenuDataElement_N19> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys){
            List<PopupMenuButton> buttons = new List<PopupMenuButton>();
            int child_count = m_button_attach_point.childCount;
            for (int i = 0; i < child_count; i++)
            {
                Transform next_child = m_button_attach_point.GetChild(i);
                var w = next_child.GetComponent<PopupMenuButton>();
                buttons.Add(w);
            }

            init_list_controller(data_els, buttons, starting_id, anim_sys);
        }
    }

}
