/*
 * Shows a name read from the data's first label. SetData sets it, and Update refreshes it every
 * frame so edits appear as they happen. Selection, stepping, arrows and enabling do nothing, and
 * the text keeps one style.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_NameEntry : AMachVListSwitchable
    {
        [SerializeField] TextMeshProUGUI name_display;

        protected bool m_is_selected = false;

        public override IEnumerator Increment(bool is_at_edge) { yield break; }

        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system) {
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
        }

        public override void SetEnabled(bool enable) { }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            name_display.text = m_data.GetLabel();
        }

        public override void OnSelected() { }

        public override void OnDeselected() { }

        void Update() {
            if (m_data != null) {
                name_display.text = m_data.GetLabel();
            }
            else {
                // Until data arrives the display is blank.
                name_display.text = string.Empty;
            }
        }
    }
}
