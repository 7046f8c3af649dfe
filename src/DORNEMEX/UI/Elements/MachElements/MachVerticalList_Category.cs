/*
 * Shows a heading row in the vertical list that takes no input. SetData shows or hides the row
 * from the data's visibility and copies the title into the optional label. InitVisuals sets that
 * label's font from the shared style supplier. Every input override is empty and there is no
 * attach point.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_Category : AMachVerticalListBase
    {
        [SerializeField] TextMeshProUGUI label_text;

        public override void SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            // Deactivating the GameObject stops the row being drawn. label_text may be null in
            // both places it is touched.
            gameObject.SetActive(m_data.IsVisible());
            if (label_text != null) { label_text.text = m_data.GetTitle(); }
        }

        public override void OnSelected() { }

        public override void OnDeselected() { }

        public override IEnumerator OnInteracted() { yield break; }

        public override IEnumerator Increment(bool is_at_edge) { yield break; }

        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system) {
            if (label_text != null) {
                label_text.font = MachStyleSupplier.primaryRegularFont;
            }
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
        }

        public override void SetEnabled(bool enable) { }

        public override GameObject GetAttachPoint() { return null; }
    }
}
