/*
 * Shows a text row naming the chosen decal from the data's second label, or None when that label
 * is null. SetData and Update both refresh the text, Update every frame so changes in the data
 * appear live. Selection switches the text between selected, regular and disabled styles from the
 * style supplier. Stepping, arrows and enabling do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_DecalChooser : AMachVListSwitchable
    {
        [SerializeField] TextMeshProUGUI m_text;

        protected bool m_is_selected = false;

        /// <summary>
        /// Text shown when the data's second label is null.
        /// </summary>
        const string NO_DECAL_TEXT = "None";
        
        public override IEnumerator Increment(bool is_at_edge)
        {
            yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            yield break;
        }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system)
        {
        
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
        
        }

        public override void SetEnabled(bool enable) { }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            m_text.text = m_data.GetLabel2();
            if(m_text.text == null) {
                m_text.text = NO_DECAL_TEXT;
            }
            if (m_data.IsEnabled())
            {
                // m_is_selected is cleared only in OnDeselected, so a selected row keeps the
                // selected style across repeated SetData calls.
                if (m_is_selected)
                {
                    set_state_to_selected();
                }
                else
                {
                    set_state_to_regular();
                }
            }
            else
            {
                set_state_to_disabled();
            }
        }

        void set_state_to_selected()
        {
            m_text.fontSize = MachStyleSupplier.verticalListSwitchSelectedTextSize;
            m_text.color = MachStyleSupplier.verticalListSelectedTextColor;
            m_text.alignment = TextAlignmentOptions.Center;
            m_is_selected = true;
        }

        void set_state_to_disabled()
        {
            // Disabled and regular share the unselected size and centered alignment and differ
            // only in text color.
            m_text.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize;
            m_text.color = MachStyleSupplier.verticalListDisabledTextColor;
            m_text.alignment = TextAlignmentOptions.Center;
        }

        void set_state_to_regular()
        {
            m_text.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize;
            m_text.color = MachStyleSupplier.verticalListTextColor;
            m_text.alignment = TextAlignmentOptions.Center;
        }

        public override void OnSelected()
        {
            set_state_to_selected();
        }

        public override void OnDeselected()
        {
            // Clearing the flag here, not in set_state_to_regular, is what lets a later SetData
            // pick the regular style for this row.
            m_is_selected = false;
            if (m_data.IsEnabled())
            {
                set_state_to_regular();
            }
            else
            {
                set_state_to_disabled();
            }
        }

        void Update() {
            if (m_data != null) {
                m_text.text = m_data.GetLabel2();
                if(m_text.text == null) {
                    m_text.text = NO_DECAL_TEXT;
                }
            }
            else {
                // With no data the text is blanked rather than showing None.
                m_text.text = string.Empty;
            }
        }
    }
}
