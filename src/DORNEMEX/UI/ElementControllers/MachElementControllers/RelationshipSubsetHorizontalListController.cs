/*
 * Horizontal list of relationship tiles that adds a "+ count" badge, shown only when the count is
 * positive.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    public class RelationshipSubsetHorizontalListController : MachHorizontalListController<RelationshipTileDataElement, RelationshipTile> {

        [SerializeField] TextMeshProUGUI m_more_display_text;
        [SerializeField] GameObject m_more_display;
        public void SetMoreCount(int count){
            // The text is set even when the badge is hidden; a count of 0 gives "+ 0" on an
            // inactive object.
            m_more_display_text.text = "+ " + count;
            m_more_display.SetActive(count > 0);
        }
    }
}
