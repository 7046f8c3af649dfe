/*
 * Wraps a list row in a title label and background and forwards input and data to an optional
 * inner AMachVListSwitchable control. SetData sets the title, hands the same data to the switch,
 * then picks the selected, regular or disabled look. The selected and regular styles also call the
 * switch's OnSelected or OnDeselected, so the switch already has its data when those calls read
 * it. InitVisuals passes the animation system on to the switch and builds selection animations
 * when the GameObject has an Animator. SetData, SetEnabled and the cursor callbacks all share the
 * m_is_selected flag.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_Wrapper : AMachVerticalListBase
    {
        [SerializeField] AMachVListSwitchable m_switch;
        [SerializeField] TextMeshProUGUI label_text;
        [SerializeField] Image label_bg;
        [SerializeField] GameObject attach_point;
        /// <summary>
        /// When true, InitVisuals leaves the label's font as set in the prefab.
        /// </summary>
        [SerializeField] bool m_use_local_label_style;

        bool DOESNT_LOOP = false;

        /// <summary>
        /// This is set only in InitVisuals, so no selection animation plays before that call.
        /// </summary>
        Animator m_anim;
        DORNEMEXAnimator m_anim_selected;
        DORNEMEXAnimator m_anim_deselected;

        const string ON_SELECTED = "On_Selected";
        const string ON_DESELECTED = "On_Deselected";

        bool m_is_selected;

        private void set_state_to_selected(bool is_animated)
        {
            m_is_selected = true;

            set_selected_style();

            // The style changes either way. The animation plays only if InitVisuals found an
            // Animator and it is active and enabled.
            if(is_animated == true && m_anim != null && m_anim.isActiveAndEnabled == true)
                m_anim_system.PlayDecoration(m_anim_selected);
        }

        private void set_state_to_regular(bool is_animated)
        {
            m_is_selected = false;

            set_deselected_style();

            if(is_animated == true && m_anim != null  && m_anim.isActiveAndEnabled == true) 
                m_anim_system.PlayDecoration(m_anim_deselected);
        }

        /// <summary>
        /// This restyles only the label and background. The inner switch is not told; its look
        /// comes from its own SetData or SetEnabled.
        /// </summary>
        private void set_state_to_disabled()
        {
            m_is_selected = false;

            if(label_text != null)
            {
                label_text.fontSize = MachStyleSupplier.verticalListWrapperDisabledTextSize;
                label_text.color = MachStyleSupplier.verticalListDisabledTextColor;
            }

            if(label_bg != null)
                label_bg.sprite = MachStyleSupplier.verticalListWrapperDisabledBg;
        }

        public void set_selected_style()
        {
            if(label_text != null)
            {
                label_text.fontSize = MachStyleSupplier.verticalListWrapperSelectedTextSize; 
                label_text.color = MachStyleSupplier.verticalListSelectedTextColor;
            }

            if (label_bg != null)
                label_bg.sprite = MachStyleSupplier.verticalListWrapperSelectedBg;

            if (m_switch != null)
                m_switch.OnSelected();
        }

        public void set_deselected_style()
        {
            if(label_text != null)
            {
                label_text.fontSize = MachStyleSupplier.verticalListWrapperUnselectedTextSize;
                label_text.color = MachStyleSupplier.verticalListTextColor;
            }

            if (label_bg != null)
                label_bg.sprite = MachStyleSupplier.verticalListWrapperUnselectedBg;

            if (m_switch != null)
                m_switch.OnDeselected();
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());

            if(label_text != null)
                label_text.text = m_data.GetTitle();

            if(m_switch != null)
                m_switch.SetData(data);
            else
            { }

            // A selected row stays selected here even when its data is disabled; only an
            // unselected row can drop to disabled.
            if(m_is_selected == true)
                set_state_to_selected(false);
            else if(m_data.IsEnabled() == true)
                set_state_to_regular(false);
            else
                set_state_to_disabled();
        }

        public override void OnSelected()
        {
            set_state_to_selected(true);
        }

        public override void OnDeselected()
        {
            if(m_data.IsEnabled() == true)
                set_state_to_regular(true);
            else
                set_state_to_disabled();
        }

        /// <summary>
        /// When run as a Unity coroutine, yielding the inner coroutine waits for the switch's
        /// interaction to finish before this one ends.
        /// </summary>
        public override IEnumerator OnInteracted () 
        { 
            if(m_switch != null)
                yield return m_switch.OnInteracted();
            yield break; 
        }

        public override IEnumerator Increment(bool is_at_edge) 
        { 
            if(m_switch != null)
                yield return m_switch.Increment(is_at_edge); 
            else
                yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge) 
        { 
            if(m_switch != null)
                yield return m_switch.Decrement(is_at_edge); 
            else
                yield break;
        }

        public override void InitVisuals(
                bool is_at_low_edge, 
                bool is_at_high_edge, 
                DORNEMEXAnimationSystem anim_system)
        { 
            if(label_text != null && m_use_local_label_style == false)
            {
                label_text.font = MachStyleSupplier.primaryRegularFont;
            }
            
            if(m_switch != null)
                m_switch.InitVisuals(is_at_low_edge, is_at_high_edge, anim_system);

            // The Animator is fetched here rather than at startup, so InitVisuals must run before
            // selection animations can play.
            m_anim = gameObject.GetComponent<Animator>();
            if(m_anim != null)
            {
                m_anim_selected = new DORNEMEXAnimator(m_anim, ON_SELECTED, DOESNT_LOOP);
                m_anim_deselected = new DORNEMEXAnimator(m_anim, ON_DESELECTED, DOESNT_LOOP);
            }

        }

        public override void SetArrowStatus(
                bool is_at_low_edge, 
                bool is_at_high_edge)
        {
            if(m_switch != null)
                m_switch.SetArrowStatus(is_at_low_edge, is_at_high_edge);
        }

        public override void SetEnabled(bool enable)
        {
            // This follows the same order as SetData: the selected flag wins over enable. The
            // switch then gets the raw enable value.
            if(m_is_selected == true)
                set_state_to_selected(false);
            else if(enable == true)
                set_state_to_regular(false);
            else
                set_state_to_disabled();

            if(m_switch != null)
                m_switch.SetEnabled(enable);
        }

        public override void SetTitle(string title)
        {
            // Unlike the other label writes, this one has no null check, so label_text must be
            // assigned.
            label_text.text = title;
        }

        public override GameObject GetAttachPoint()
        {
            return attach_point;
        }
    }
}
