/*
 * A vertical-list row that wraps an optional switchable control with a label, backgrounds and
 * selection animations. The row has three looks, selected, regular and disabled, chosen from
 * m_is_selected and from the data's selectability or the enabled flag. Each look sets colors from
 * MachStyleSupplier, and the selected and regular looks also tell the switch. Interaction,
 * increment and decrement are forwarded to the switch's coroutines and end at once without a
 * switch. InitVisuals creates the animators that animated changes need; SetData and SetEnabled
 * always set their look without animation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class VerticalList_SeriesWrapper : AMachVerticalListBase
    {
        [SerializeField]
        AMachVListSwitchable    m_switch;
        [SerializeField]
        TextMeshProUGUI         label_text = null;
        [SerializeField]
        Image                   logo = null;
        [SerializeField]
        Image                   label_bg = null;
        [SerializeField]
        Image                   toggle_bg = null;
        [SerializeField]
        GameObject              attach_point = null;
        [SerializeField]
        bool                    m_use_local_label_style = false;

        const bool              DOESNT_LOOP = false;

        Animator                m_anim = null;      // only for the wrapper bits
        DORNEMEXAnimator             m_anim_selected;
        DORNEMEXAnimator             m_anim_deselected;
        const string            ON_SELECTED = "On_Selected";
        const string            ON_DESELECTED = "On_Deselected";

        /// <summary>
        /// Remembered so that SetData and SetEnabled redraw the selected look; it takes precedence
        /// over selectability and the enabled flag.
        /// </summary>
        bool                    m_is_selected = false;


        /// <summary>
        /// Animated changes play only once InitVisuals has found an Animator. m_anim and both
        /// DORNEMEXAnimators are assigned together there, so the m_anim check also covers them.
        /// </summary>
        void set_state_to_selected(bool is_animated)
        {
            m_is_selected = true;
            set_selected_style();

            if( is_animated && m_anim != null && m_anim.isActiveAndEnabled )
            {
                m_anim_system.PlayDecoration(m_anim_selected);
            }
        }

        void set_state_to_regular(bool is_animated)
        {
            m_is_selected = false;
            set_deselected_style();

            if( is_animated && m_anim != null && m_anim.isActiveAndEnabled )
            {
                m_anim_system.PlayDecoration(m_anim_deselected);
            }
        }

        /// <summary>
        /// The disabled look does not notify the switch and is the only state that changes
        /// toggle_bg, making it transparent.
        /// </summary>
        void set_state_to_disabled()
        {
            m_is_selected = false;
            if( label_text != null )
            {
                label_text.color = MachStyleSupplier.tileDisabledTextColor;
            }
            if( label_bg != null )
            {
                // The disabled row uses the alternate selected background color rather than the
                // regular one.
                label_bg.color = MachStyleSupplier.tileAltBackgroundSelectedColor;
            }
            if( toggle_bg != null )
            {
                toggle_bg.color = Color.clear;
            }
        }

        public void set_selected_style()
        {
            if( label_text != null )
            {
                label_text.color = MachStyleSupplier.tileSelectedTextColor;
            }
            if( label_bg != null )
            {
                label_bg.color = MachStyleSupplier.tileBackgroundSelectedColor;
            }

            if( m_switch != null )
            {
                m_switch.OnSelected();
            }
        }

        public void set_deselected_style()
        {
            if( label_text != null )
            {
                label_text.color = MachStyleSupplier.tileTextColor;
            }
            if( label_bg != null )
            {
                label_bg.color = MachStyleSupplier.tileBackgroundColor;
            }

            if( m_switch != null )
            {
                m_switch.OnDeselected();
            }
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            // The visuals below are updated even when the row is hidden, so it looks right if it
            // is shown later.
            gameObject.SetActive(m_data.IsVisible());

            if( label_text != null )
            {
                label_text.text = m_data.GetTitle();
            }

            if( m_switch != null )
            {
                m_switch.SetData(data);
            }

            // Regardless of selected, disabled, or deselected, we need to set the visuals correctly
            if( m_is_selected )
            {
                set_state_to_selected(false);
            }
            else if( m_data.IsSelectable() )
            {
                set_state_to_regular(false);
            }
            else
            {
                set_state_to_disabled();
            }
        }

        public override void OnSelected()
        {
            // Selection does not check IsSelectable, so an unselectable row still takes the
            // selected look when selected.
            set_state_to_selected(true);
        }

        public override void OnDeselected()
        {
            // m_data must already have been set by SetData; unselectable rows fall back to the
            // disabled look on deselection.
            if( m_data.IsSelectable())
            {
                set_state_to_regular(true);
            }
            else
            {
                set_state_to_disabled();
            }
        }

        /// <summary>
        /// Finishes only after the switch's coroutine has finished.
        /// </summary>
        public override IEnumerator OnInteracted()
        {
            if( m_switch != null )
            {
                yield return m_switch.OnInteracted();
            }
            yield break;
        }

        public override IEnumerator Increment(bool is_at_edge)
        {
            // is_at_edge is passed through unchanged; the switch decides what an edge means.
            if( m_switch != null )
            {
                yield return m_switch.Increment(is_at_edge);
            }
            else
            {
                yield break;
            }
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            if( m_switch != null )
            {
                yield return m_switch.Decrement(is_at_edge);
            }
            else
            {
                yield break;
            }
        }

        public override void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system)
        {
            // m_use_local_label_style keeps the font set on the prefab instead of the shared
            // primary font.
            if (label_text != null && !m_use_local_label_style)
            {
                label_text.font = MachStyleSupplier.primaryRegularFont;
            }

            if( m_switch != null )
            {
                m_switch.InitVisuals(is_at_low_edge, is_at_high_edge, anim_system);
            }

            // The Animator is optional; without one, selection changes only swap colors and play
            // nothing.
            m_anim = gameObject.GetComponent<Animator>();
            if( m_anim != null )
            {
                m_anim_selected = new DORNEMEXAnimator(m_anim, ON_SELECTED, DOESNT_LOOP);
                m_anim_deselected = new DORNEMEXAnimator(m_anim, ON_DESELECTED, DOESNT_LOOP);
            }
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
            if( m_switch != null )
            {
                m_switch.SetArrowStatus(is_at_low_edge, is_at_high_edge);
            }
        }

        public override void SetEnabled(bool enable)
        {
            // Disabling a selected row keeps the selected look, though the switch is still told
            // the new enabled state.
            if( m_is_selected )
            {
                set_state_to_selected(false);
            }
            else if( enable )
            {
                set_state_to_regular(false);
            }
            else
            {
                set_state_to_disabled();
            }

            if( m_switch != null )
            {
                m_switch.SetEnabled(enable);
            }
        }

        public override void SetTitle(string title)
        {
            label_text.text = title;
        }

        public override GameObject GetAttachPoint()
        {
            return attach_point;
        }
    }
}
