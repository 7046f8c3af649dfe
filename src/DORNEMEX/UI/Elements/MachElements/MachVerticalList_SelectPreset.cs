/*
 * Shows a preset name as centred text in a vertical list row and restyles it with three looks from
 * MachStyleSupplier: selected, regular and disabled. SetData binds the data, sets visibility and
 * picks a look. OnSelected and OnDeselected switch the look as the cursor moves and show or hide
 * the optional button prompt. The m_is_selected flag carries over between these calls, so a later
 * SetData keeps the current highlight. Update rewrites the label from the data every frame, so
 * label changes show without another SetData.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_SelectPreset : AMachVListSwitchable
    {
        [SerializeField] TextMeshProUGUI preset_display;
        [SerializeField] GameObject A_ButtonPrompt;
        /// <summary>
        /// Only the selected and regular looks set this. The disabled look leaves it alone, so a
        /// row rebound after being disabled returns to whichever of those two it last had.
        /// </summary>
        protected bool m_is_selected;

        /// <summary>
        /// Left and right input does nothing for this row; the coroutine ends at once.
        /// </summary>
        public override IEnumerator Increment(bool is_at_edge)
        {
            yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            yield break;
        }

        public override void InitVisuals(
                bool is_at_low_edge, 
                bool is_at_high_edge, 
                DORNEMEXAnimationSystem anim_system)
        {
            preset_display.font = MachStyleSupplier.primaryRegularFont;
        }

        public override void SetArrowStatus(
                bool is_at_low_edge, 
                bool is_at_high_edge)
        {
        }

        /// <summary>
        /// True picks the selected look, not the regular one. False picks regular, never disabled.
        /// </summary>
        public override void SetEnabled(bool enable)
        {
            if(true == enable)
                set_state_to_selected();
            else
                set_state_to_regular();
        }

        private void set_state_to_selected()
        {
            preset_display.fontSize = MachStyleSupplier.verticalListSwitchSelectedTextSize; 
            preset_display.color = MachStyleSupplier.verticalListSelectedTextColor;
            preset_display.alignment = TextAlignmentOptions.Center; // make it pretty. 

            m_is_selected = true;
        }

        private void set_state_to_disabled()
        {
            preset_display.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize; 
            preset_display.color = MachStyleSupplier.verticalListDisabledTextColor;
            preset_display.alignment = TextAlignmentOptions.Center; // make it pretty. 
        }

        private void set_state_to_regular()
        {
            preset_display.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize;
            preset_display.color = MachStyleSupplier.verticalListTextColor;
            preset_display.alignment = TextAlignmentOptions.Center; // make it pretty. 

            m_is_selected = false;
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            // m_data is read here before any null check, so data must be non-null.
            gameObject.SetActive(m_data.IsVisible());

            if(m_data.IsEnabled() == true)
            {
                if(m_is_selected == true)
                    set_state_to_selected();
                else
                    set_state_to_regular();
            }
            else
            {
                set_state_to_disabled();
            }

            preset_display.text = m_data.GetLabel();
        }

        public override void OnSelected()
        {
            set_state_to_selected();

            // The prompt is optional in the prefab, so a missing one is skipped.
            if (A_ButtonPrompt != null)
                A_ButtonPrompt.SetActive(true);
        }

        public override void OnDeselected()
        {
            // This reads m_data, so OnDeselected needs SetData to have run first.
            if(m_data.IsEnabled() == true)
                set_state_to_regular();
            else
                set_state_to_disabled();

            if (A_ButtonPrompt != null)
                A_ButtonPrompt.SetActive(false);
        }

        void Update()
        {
            // Before SetData the label stays blank.
            if(m_data != null)
                preset_display.text = m_data.GetLabel();
            else
                preset_display.text = string.Empty;
        }
    }
}
