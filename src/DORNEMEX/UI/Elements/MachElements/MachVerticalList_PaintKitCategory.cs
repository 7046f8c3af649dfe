/*
 * Shows a paint-kit category heading. SetData toggles the row from the data's visibility and
 * copies the title into the optional label. InitVisuals colors that label and sets the background
 * to the wrapper's unselected sprite from the style supplier. Input, selection and enabling do
 * nothing, and there is no attach point.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_PaintKitCategory : AMachVerticalListBase
    {
        [SerializeField] TextMeshProUGUI label_text;
        [SerializeField] Image label_bg;

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            if (label_text != null)
            {
                label_text.text = m_data.GetTitle();
            }
        }

        public override void OnSelected() { }

        public override void OnDeselected() { }

        public override IEnumerator OnInteracted() { yield break; }

        public override IEnumerator Increment(bool is_at_edge) { yield break; }

        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system)
        {
            if (label_text != null) { label_text.color = MachStyleSupplier.junkColor; }
            // label_bg is used without a null check, unlike label_text, so it must be assigned for
            // InitVisuals to succeed.
            label_bg.sprite = MachStyleSupplier.verticalListWrapperUnselectedBg;
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
        }

        public override void SetEnabled(bool enable) { }

        public override GameObject GetAttachPoint() { return null; }
    }
}
