/*
 * Horizontal relationship tile list whose enabled state swaps between an active and a disabled
 * display object, replacing the base set_enabled behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    public class RelationshipViewerHorizontalListController : MachHorizontalListController<RelationshipTileDataElement, RelationshipTile> {

        [SerializeField] GameObject m_active_display;
        [SerializeField] GameObject m_disabled_display;
        protected override void set_enabled(bool enabled){
            if(enabled == true){
                m_active_display.SetActive( true );
                m_disabled_display.SetActive( false );
            } else {
                m_active_display.SetActive( false );
                m_disabled_display.SetActive( true );
            }
            // m_is_enabled is the base-class flag; it is set here because this override does not
            // call base.set_enabled.
            m_is_enabled = enabled;
        }
    }
}
