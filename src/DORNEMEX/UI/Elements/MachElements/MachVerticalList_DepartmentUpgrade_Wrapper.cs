/*
 * Wraps a switchable control in a labeled list row and forwards list input to it. SetData fills
 * the title, passes the same data to the switch, then picks selected, regular or disabled styling.
 * OnInteracted, Increment, Decrement, InitVisuals and SetArrowStatus delegate to the switch when
 * one is assigned and otherwise do nothing. Selecting the row plays the Button_Highlighted or
 * Button_Normal animator state and turns the switch on or off. SetSwitchEnabled can keep the
 * switch off even while the row is selected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_DepartmentUpgrade_Wrapper : AMachVerticalListBase
    {

        [SerializeField] AMachVListSwitchable m_switch;
        [SerializeField] TextMeshProUGUI m_switch_text;
        [SerializeField] TextMeshProUGUI m_label_text;
        [SerializeField] TextMeshProUGUI m_current_max_text;
        [SerializeField] Image m_dept_accent_color;
        [SerializeField] GameObject m_attach_point;
        [SerializeField] Animator m_anim;
        
        bool m_is_selected = false;
        /// <summary>
        /// Gate set by SetSwitchEnabled; selecting the row enables the switch only while this is
        /// true.
        /// </summary>
        bool m_switch_enabled = true;

        /// <summary>
        /// State names are hashed once per instance and Play is given the hashes.
        /// </summary>
        int normal_anim = Animator.StringToHash("Button_Normal");
        int highlighted_anim = Animator.StringToHash("Button_Highlighted");

        void set_state_to_selected()
        {
            m_is_selected = true;
            m_switch_text.color = MachStyleSupplier.junkColor;
            // After SetSwitchEnabled(false), selecting the row still highlights it but passes
            // false to the switch.
            m_switch.SetEnabled(true && m_switch_enabled);
            m_anim.Play(highlighted_anim);
        }

        void set_state_to_disabled()
        {
            // Same as regular except m_is_selected is left untouched.
            m_switch_text.color = MachStyleSupplier.junkColor;
            m_switch.SetEnabled(false);
            m_anim.Play(normal_anim);
        }
        
        void set_state_to_regular()
        {
            m_is_selected = false;
            m_switch_text.color = MachStyleSupplier.junkColor;
            m_switch.SetEnabled(false);
            m_anim.Play(normal_anim);
        }

        public void SetDepartmentDisplay(Color bg_color, int current_max)
        {
            m_dept_accent_color.color = bg_color;
            // The maximum is shown as plain decimal text, for example 12 as "12".
            m_current_max_text.text = current_max.ToString();
        }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            if (m_label_text != null)
            {
                m_label_text.text = m_data.GetTitle();
            }
            if (m_switch != null)
            {
                // The switch receives the same data object, so row and switch style themselves
                // from one source.
                m_switch.SetData(data);
            }
            else
            {
                // A missing switch is only logged; the row still picks its state below.
                Log.Error("Vertical List Wrapper has no switch");
            }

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
            // m_data must already be set; disabled data plays the normal animation and keeps the
            // switch off.
            if (m_data.IsEnabled())
            {
                set_state_to_regular();
            }
            else
            {
                set_state_to_disabled();
            }
        }

        public override IEnumerator OnInteracted()
        {
            if (m_switch != null)
            {
                // The switch's coroutine is yielded so the caller waits for its interaction
                // handling.
                yield return m_switch.OnInteracted();
            }

            yield break;
        }

        public override IEnumerator Increment(bool is_at_edge)
        {
            if (m_switch != null)
            {
                // Yielding the switch's coroutine nests it, so the caller waits until the switch's
                // step finishes.
                yield return m_switch.Increment(is_at_edge);
            }
            else
            {
                yield break;
            }
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            if (m_switch != null)
            {
                yield return m_switch.Decrement(is_at_edge);
            } 
            else
            {
                yield break;
            }
        }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system)
        {
            if (m_switch != null)
            {
                m_switch.InitVisuals(is_at_low_edge, is_at_high_edge, anim_system);
            }
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
        {
            if (m_switch != null)
            {
                m_switch.SetArrowStatus(is_at_low_edge, is_at_high_edge);
            }
        }

        /// <summary>
        /// On the wrapper, enabling means selecting the row, which in turn enables or disables the
        /// switch.
        /// </summary>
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

        public override void SetTitle(string title)
        {
            m_label_text.text = title;
        }

        public override GameObject GetAttachPoint()
        {
            return m_attach_point;
        }

        /// <summary>
        /// Applies at once to the switch and gates later selections. With no switch,
        /// m_switch_enabled keeps its previous value.
        /// </summary>
        public void SetSwitchEnabled(bool enable)
        {
            if(m_switch != null)
            {
                m_switch.SetEnabled(enable);
                m_switch_enabled = enable;
            }
        }


    }
}
