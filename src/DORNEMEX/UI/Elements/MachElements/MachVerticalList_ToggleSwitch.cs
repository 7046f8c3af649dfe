using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{ 
    /// <summary>
    /// Shows a two-option toggle whose left and right texts come from the data's second and third
    /// labels; the side matching the current label is highlighted. update_toggle_display is the
    /// central path: it sets visibility and picks the selected, regular, locked or disabled look.
    /// SetData and SetEnabled call it without animation, and Increment and Decrement call it with
    /// animation. The selected and regular looks call update_buttons, which recolours both texts
    /// and drives the shared Animator through DORNEMEXAnimator, either playing through the stored
    /// animation system or skipping to the end. InitVisuals must run before any animated update,
    /// since it stores that animation system.
    /// </summary>
    public class MachVerticalList_ToggleSwitch : AMachVListSwitchable
    {
        [SerializeField] TextMeshProUGUI m_left_text;
        [SerializeField] TextMeshProUGUI m_right_text;
        [SerializeField] Image m_toggle_background;
        [SerializeField] GameObject m_toggle_container;
        [SerializeField] Image m_lock_icon;
        [SerializeField] CanvasGroup m_canvas_group;
        [SerializeField] Animator m_anim;
        protected DORNEMEXAnimationSystem m_anim_sys;

        protected bool m_is_selected;

        const string TOGGLE_OFF = "ToggleLeft";
        const string TOGGLE_ON = "ToggleRight";
        /// <summary>
        /// Every DORNEMEXAnimator built here gets this value, so toggle animations play once.
        /// </summary>
        bool DOESNT_LOOP = false;

        /// <summary>
        /// This changes no value itself; it only redraws from m_data with animation, so the data
        /// must already hold the new value.
        /// </summary>
        public override IEnumerator Increment(bool is_at_edge) 
        {
            update_toggle_display(true); 
            yield break; 
        }

        public override IEnumerator Decrement(bool is_at_edge) 
        { 
            update_toggle_display(true); 
            yield break; 
        }

        public override void InitVisuals(
                bool is_at_low_edge, 
                bool is_at_high_edge, 
                DORNEMEXAnimationSystem anim_system)
        {
            m_anim_sys = anim_system;
            m_toggle_background.color = MachStyleSupplier.tileBackgroundSelectedColor; 
            m_lock_icon.color = MachStyleSupplier.tileBackgroundSelectedColor;
        }

        public override void SetArrowStatus(
                bool is_at_low_edge, 
                bool is_at_high_edge)
        {
        }

        /// <summary>
        /// When animated is false the animation jumps to its end, so the toggle lands in its final
        /// pose without a visible transition.
        /// </summary>
        void update_button_style(
                bool active, 
                TextMeshProUGUI text, 
                bool animated)
        {
            if(true == active)
            {
                text.color = MachStyleSupplier.tileSelectedTextColor; 
                var anim = new DORNEMEXAnimator(m_anim, TOGGLE_ON, DOESNT_LOOP);
                if(animated == true)
                    m_anim_sys.PlayDecoration(anim);
                else
                    anim.SkipToEnd();
            }
            else
            {
                text.color = MachStyleSupplier.tileTextColor;
                var anim = new DORNEMEXAnimator(m_anim, TOGGLE_OFF, DOESNT_LOOP);
                if(animated == true)
                    m_anim_sys.PlayDecoration(anim);
                else
                    anim.SkipToEnd();
            }
        }

        /// <summary>
        /// The toggle counts as on when GetLabel compares equal to GetLabel2. For example, with
        /// Label2 "Off", Label3 "On" and current label "Off", on is true. The left text, which
        /// Update fills with Label2, then gets the selected colour and the right text the regular
        /// one. GetLabel must be non-null, since CompareTo is called on it.
        /// </summary>
        void update_buttons(bool animated)
        {
            var label = m_data.GetLabel();
            var on = (label.CompareTo(m_data.GetLabel2()) == 0);

            update_button_style(on, m_left_text, animated);
            update_button_style(!on, m_right_text, animated);
        }

        /// <summary>
        /// The argument is ignored; the look comes from the data's IsEnabled and IsSelectable
        /// instead.
        /// </summary>
        public override void SetEnabled(bool enable)
        {
            update_toggle_display(false);
        }

        private void set_state_to_selected(bool animated)
        {
            m_canvas_group.alpha = 1.0f; 
            m_lock_icon.gameObject.SetActive(false);

            m_is_selected = true;
            m_toggle_background.color = MachStyleSupplier.tileBackgroundSelectedColor;
            m_toggle_container.SetActive(true);
            update_buttons(animated);
        }

        /// <summary>
        /// This only dims the row and shows the lock icon. Colours, the selection flag and the
        /// toggle container stay as they were.
        /// </summary>
        private void set_state_to_locked()
        {
            m_canvas_group.alpha = 0.8f; 
            m_lock_icon.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears the background color; the selected and regular states set it again once the row
        /// becomes enabled.
        /// </summary>
        private void set_state_to_disabled()
        {
            m_lock_icon.gameObject.SetActive(false);
            m_left_text.color = MachStyleSupplier.tileDisabledTextColor;
            m_right_text.color = MachStyleSupplier.tileDisabledTextColor;
            m_toggle_background.color = Color.clear;
        }

        private void set_state_to_regular(bool animated)
        {
            m_canvas_group.alpha = 1.0f; 
            m_lock_icon.gameObject.SetActive(false);

            m_is_selected = false;
            m_toggle_background.color = MachStyleSupplier.tileBackgroundSelectedColor;
            m_toggle_container.SetActive(true);
            update_buttons(animated);
        }

        /// <summary>
        /// Enabled takes priority. An item that is not enabled but is selectable counts as locked,
        /// and one that is neither is disabled. m_data must be non-null.
        /// </summary>
        private void update_toggle_display(bool animated)
        {
            gameObject.SetActive(m_data.IsVisible());
            if(m_data.IsEnabled() == true)
            {
                if(m_is_selected == true)
                    set_state_to_selected(animated);
                else
                    set_state_to_regular(animated);

                return; // include this return to ensure logical flow
            }
            else if(m_data.IsSelectable() == true)
            {
                set_state_to_locked();
                return; 
            }
            else
            {
                set_state_to_disabled();
                return;
            }
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            update_toggle_display(false);
        }

        /// <summary>
        /// Here a non-enabled item shows as locked even if it is not selectable. OnDeselected and
        /// update_toggle_display instead send such items to disabled.
        /// </summary>
        public override void OnSelected() 
        {
            if(m_data.IsEnabled() == true)
                set_state_to_selected(false);
            else
                set_state_to_locked();
        }

        public override void OnDeselected() 
        {
            if(m_data.IsEnabled() == true)
                set_state_to_regular(false);
            else if(m_data.IsSelectable() == true)
                set_state_to_locked();
            else
                set_state_to_disabled();

        }

        /// <summary>
        /// The texts are refreshed every frame, so label changes appear without another SetData.
        /// Before SetData both are blank.
        /// </summary>
        void Update()
        {
            if(m_data != null)
            {
                m_left_text.text = m_data.GetLabel2();
                m_right_text.text = m_data.GetLabel3();
            }
            else
            {
                m_left_text.text = string.Empty;
                m_right_text.text = string.Empty;
            }
        }
    }
}
