/*
 * Shows a left/right value switch whose text comes from the data's first label each frame, with
 * arrow animations on either side. InitVisuals must run first: it stores the animation system,
 * sets the font, records the edge flags, finds the ArrowLeft and ArrowRight children and hides
 * both arrows. Increment and Decrement only animate arrows and update the edge flags, and are
 * ignored once at the matching edge. Selection styles the text and shows the arrows; regular and
 * disabled states hide them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_HorizontalSwitch : AMachVListSwitchable
    {
        [SerializeField] TextMeshProUGUI switch_text;

        protected DORNEMEXAnimationSystem m_anim_sys;
        bool m_is_at_low_edge;
        bool m_is_at_high_edge;

        GameObject left_button;
        GameObject right_button;

        Animator m_decrement_arrow_anim;
        Animator m_increment_arrow_anim;

        protected bool m_is_selected = false;

        ArrowAnims decrement_arrow;
        ArrowAnims increment_arrow;

        public override IEnumerator Increment(bool is_at_edge)
        {
            // A step up at the high edge is ignored, so no press animation plays. With
            // m_is_at_high_edge true, Increment returns without changes.
            if (!m_is_at_high_edge)
            {
                m_is_at_high_edge = is_at_edge;
                // After a step up the value can no longer be at the low end.
                m_is_at_low_edge = false;

                increment_arrow.PressAndPossiblyHide(is_at_edge);
                decrement_arrow.NormalArrow();
            }
            yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            // Mirror of Increment: ignored at the low edge. A step down clears the high flag
            // because the value has left the high end.
            if (!m_is_at_low_edge)
            {
                m_is_at_high_edge = false;
                m_is_at_low_edge = is_at_edge;

                decrement_arrow.PressAndPossiblyHide(is_at_edge);
                increment_arrow.NormalArrow();
            }
            yield break;
        }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system)
        {
            m_anim_sys = anim_system;
            switch_text.font = MachStyleSupplier.primaryRegularFont;
            m_is_at_low_edge = is_at_low_edge;
            m_is_at_high_edge = is_at_high_edge;

            // Finds only direct children with these exact names; a missing one makes .gameObject
            // throw.
            left_button = transform.Find("ArrowLeft").gameObject;
            right_button = transform.Find("ArrowRight").gameObject;

            m_decrement_arrow_anim = left_button.GetComponent<Animator>();
            m_increment_arrow_anim = right_button.GetComponent<Animator>();

            decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, m_anim_sys);
            increment_arrow = new ArrowAnims(m_increment_arrow_anim, m_anim_sys);

            // Arrows start hidden until the row is selected.
            hide_arrows();
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
            m_is_at_low_edge = is_at_low_edge;
            m_is_at_high_edge = is_at_high_edge;

            // Edges are always stored, but arrows are redrawn only on the selected row.
            if (m_is_selected)
            {
                show_arrows();
            }
        }

        public override void SetEnabled(bool enable)
        {
            if (enable)
            {
                set_state_to_selected();
            }
            else
            {
                set_state_to_regular();
            }
        }

        void show_arrows()
        {
            // activeSelf skips arrow animation when SetData has hidden the row.
            if (gameObject.activeSelf)
            {
                decrement_arrow.ToggleArrow(m_is_at_low_edge);
                increment_arrow.ToggleArrow(m_is_at_high_edge);
            }
        }

        void hide_arrows()
        {
            if (gameObject.activeSelf)
            {
                decrement_arrow.TurnOffArrow();
                increment_arrow.TurnOffArrow();
            }
        }
       
        void set_state_to_selected()
        {
            switch_text.fontSize = MachStyleSupplier.verticalListSwitchSelectedTextSize;
            switch_text.color = MachStyleSupplier.verticalListSelectedTextColor;
            switch_text.alignment = TextAlignmentOptions.Center;
            // The flag is set before show_arrows, and SetArrowStatus reads it to decide whether to
            // redraw.
            m_is_selected = true;
            show_arrows();
        }

        void set_state_to_disabled()
        {
            switch_text.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize;
            switch_text.color = MachStyleSupplier.verticalListDisabledTextColor;
            switch_text.alignment = TextAlignmentOptions.Center;
            // m_is_selected is left as it was, so a disabled row keeps whatever selection flag it
            // had.
            hide_arrows();
        }

        void set_state_to_regular()
        {
            switch_text.fontSize = MachStyleSupplier.verticalListSwitchUnselectedTextSize;
            switch_text.color = MachStyleSupplier.verticalListTextColor;
            switch_text.alignment = TextAlignmentOptions.Center;
            m_is_selected = false;
            hide_arrows();
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            if (m_data.IsEnabled())
            {
                // The selection flag persists across SetData, so refreshing the selected row's
                // data keeps it selected with arrows shown.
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
        
        public override void OnSelected()
        {
            set_state_to_selected();
        }

        public override void OnDeselected()
        {
            // m_data must be set before deselection; disabled data takes the disabled style.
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
                // The label is re-read every frame, so the text follows the data; Increment and
                // Decrement never set it.
                switch_text.text = m_data.GetLabel();
            }
            else {
                switch_text.text = string.Empty;
            }
        }
    }
}
