/*
 * Horizontal list of small track images whose enabled state only shows or hides the arrow objects,
 * replacing the base set_enabled behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    public class SmallTrackHorizontalListController : MachHorizontalListController<MachBasicImageListDataElement, SmallTrackListDisplayElement> {
        protected override void set_enabled(bool enabled){
            m_is_enabled = enabled;

            // Either arrow may be unassigned; each is checked for null on its own, so a list can
            // have one arrow or none.
            if (m_decrement_arrow_anim != null)
            {   
                m_decrement_arrow_anim.gameObject.SetActive( enabled);
            }
            if (m_increment_arrow_anim != null)
            {
                m_increment_arrow_anim.gameObject.SetActive( enabled);
            }
            
        }
    }
}
