using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    /// <summary>
    /// Season home menu; display buttons are supplied by the caller.
    /// </summary>
    public class SeasonHomeVerticalMenuController : MachVerticalMenuController<BasicTitleImageDataElement, SeasonHomeMenuButton> {

        // CONTRACT: Call initialize ONCE EVER until OnDisable has been called, then you can call it again
        public void Initialize(List<BasicTitleImageDataElement> data_els, List<SeasonHomeMenuButton> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys){
            init_list_controller(data_els, display_btns, starting_id, anim_sys);
        }
    }
}
