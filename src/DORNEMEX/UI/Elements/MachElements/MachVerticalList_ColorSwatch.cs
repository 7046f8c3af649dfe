/*
 * Shows a color swatch row with left and right arrows for stepping through values. InitVisuals
 * must run before anything touches the arrows: it finds the ArrowLeft and ArrowRight children,
 * wraps their Animators in ArrowAnims and starts with both arrows hidden. m_is_selected decides
 * whether SetArrowStatus redraws the arrows, and the edge flags are passed to them when they are
 * shown. Update repaints the swatch from the data every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_ColorSwatch : AMachVListSwitchable
    {
        [SerializeField] Image color_swatch;
        
        protected DORNEMEXAnimationSystem m_anim_sys;
        /// <summary>
        /// Edge flags record whether the value sits at the low or high end. show_arrows passes them
        /// to the decrement and increment arrows.
        /// </summary>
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
            // After a step up the value can no longer be at the low end, so that flag is cleared
            // and the high flag takes the caller's is_at_edge. The coroutine finishes at once.
            m_is_at_high_edge = is_at_edge;
            m_is_at_low_edge = false;

            increment_arrow.PressAndPossiblyHide(is_at_edge);
            decrement_arrow.NormalArrow();
            yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            m_is_at_high_edge = false;
            m_is_at_low_edge = is_at_edge;

            decrement_arrow.PressAndPossiblyHide(is_at_edge);
            increment_arrow.NormalArrow();
            yield break;
        }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system)
        {
            m_anim_sys = anim_system;
            m_is_at_low_edge = is_at_low_edge;
            m_is_at_high_edge = is_at_high_edge;

            // transform.Find searches only direct children by these exact names. If either child
            // is missing, reading .gameObject throws.
            left_button = transform.Find("ArrowLeft").gameObject;
            right_button = transform.Find("ArrowRight").gameObject;

            m_decrement_arrow_anim = left_button.GetComponent<Animator>();
            m_increment_arrow_anim = right_button.GetComponent<Animator>();

            decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, m_anim_sys);
            increment_arrow = new ArrowAnims(m_increment_arrow_anim, m_anim_sys);

            // Arrows start hidden; set_state_to_selected shows them.
            hide_arrows();
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
            m_is_at_low_edge = is_at_low_edge;
            m_is_at_high_edge = is_at_high_edge;

            // Edges are always recorded, but arrows are redrawn only for the selected row.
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
            // activeSelf skips arrow animation on a row that SetData has deactivated because its
            // data is not visible.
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
            Color color = color_swatch.color;
            color.a = 1;
            color_swatch.color = color;
            m_is_selected = true;
            show_arrows();
        }

        /// <summary>
        /// Half alpha dims the swatch for disabled data, and the arrows are hidden.
        /// </summary>
        void set_state_to_disabled()
        {
            Color color = color_swatch.color;
            color.a = 0.5f;
            color_swatch.color = color;
            hide_arrows();
        }

        void set_state_to_regular()
        {
            Color color = color_swatch.color;
            color.a = 1;
            color_swatch.color = color;
            m_is_selected = false;
            hide_arrows();
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            Color color = m_data.GetColor();
            color.a = 1;
            color_swatch.color = color;
            // m_is_selected survives SetData, so refreshing the selected row's data keeps it
            // selected and shows its arrows again.
            if (m_data.IsEnabled())
            {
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
            // m_data must already be set; disabled data gets the dimmed state instead of the
            // regular one.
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
                Color color = m_data.GetColor();
                color.a = 1;
                color_swatch.color = color;
            }
            else {
                color_swatch.color = Color.white;
            }
        }
    }
}
