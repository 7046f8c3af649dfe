/*
 * Shows a chassis card with three stats, each computed as a base value plus an adjustment from the
 * data. A negative adjustment also reveals a "was" note with the base value. The title gets the
 * worst negative adjustment appended as a mismatch penalty. The button's look comes from animator
 * states played by hashed name. SetData chooses the state from the remembered selection and the
 * display-only setting, and OnSelected and OnDeselected switch it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements {
    public class ChassisCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private TextMeshProUGUI m_type_name;

        [SerializeField] private Image m_engine_title_rect;
        [SerializeField] private TextMeshProUGUI m_engine_title;
        [SerializeField] private TextMeshProUGUI m_engine_stat;
        [SerializeField] private TextMeshProUGUI m_engine_original_stat;

        [SerializeField] private Image m_aero_title_rect;
        [SerializeField] private TextMeshProUGUI m_aero_title;
        [SerializeField] private TextMeshProUGUI m_aero_stat;
        [SerializeField] private TextMeshProUGUI m_aero_original_stat;

        [SerializeField] private Image m_suspension_title_rect;
        [SerializeField] private TextMeshProUGUI m_suspension_title;
        [SerializeField] private TextMeshProUGUI m_suspension_stat;
        [SerializeField] private TextMeshProUGUI m_suspension_original_stat;
        
        [SerializeField] private Animator m_engine_animator;
        [SerializeField] private Animator m_aero_animator;
        [SerializeField] private Animator m_suspension_animator;
        [SerializeField] private Animator m_button_animator;
        [SerializeField] private bool m_display_only;
        
        /// <summary>
        /// set_state_to_selected sets this flag and set_state_to_deselected clears it, so a later
        /// SetData brings back the highlight.
        /// </summary>
        bool m_is_selected = false;                 // Is this pill selected
        
        const bool IS_NOT_LOOPING = false;          // Is this animations looping
        const bool IS_SKIPPABLE = true;             // Can the play indicate to skip it

        const float PULSE_PAUSE = 0.25f;            // seconds between Pulses of the animation
        const float COUNT_PAUSE = 0.06f;            // seconds between incrementing '$12,345'

        /// <summary>
        /// Hashes of animator state names, computed once per instance. They must match state names
        /// in the button's animator for Play to find them.
        /// </summary>
        int normal_anim = Animator.StringToHash("Button_Normal");
        int deselected_anim = Animator.StringToHash("Button_Deselected");
        int highlighted_anim = Animator.StringToHash("Button_Highlighted");
        int displayonly_anim = Animator.StringToHash("Button_DisplayOnly");

        private IMachMenuButtonDisplayable m_data = null;

        private void set_state_to_displayonly() {
            m_button_animator.Play(displayonly_anim);
        }

        private void set_state_to_regular() {
            m_button_animator.Play(normal_anim);
        }

        private void set_state_to_disabled() {
            m_button_animator.Play(deselected_anim);
        }

        

        private void set_state_to_selected() {
            m_button_animator.Play(highlighted_anim);
            m_is_selected = true;
        }
        
        /// <summary>
        /// Both branches play the deselected state, since set_state_to_disabled uses it as well.
        /// The flag is cleared either way. This reads m_data, so SetData must have run first.
        /// </summary>
        private void set_state_to_deselected() {
            if(!m_data.IsEnabled()) {
                set_state_to_disabled();
            } else {
                m_button_animator.Play(deselected_anim);
            }
            m_is_selected = false;
        }


        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            if(m_data.IsEnabled()) {
                m_type_name.text = m_data.GetTitle();

                // The worst penalty is the smallest of the three adjustments. For example, -2, 0
                // and -5 give -5, and the title gets "( -5 Mismatch Penalty)" inside a fixed color
                // tag. When none is negative, nothing is appended.
                int s_WorstCaseMismatchPenalty = Math.Min(Math.Min(m_data.GetInt4(), m_data.GetInt5()), m_data.GetInt6());
                if( s_WorstCaseMismatchPenalty < 0 ) {
                    m_type_name.text += "  <color=#D42A0DFF>( " + s_WorstCaseMismatchPenalty.ToString() + " Mismatch Penalty)</color>";
                }

                m_engine_title_rect.color = MachStyleSupplier.junkColor;
                m_aero_title_rect.color = MachStyleSupplier.junkColor;
                m_suspension_title_rect.color = MachStyleSupplier.junkColor;

                // Engine shows GetInt plus GetInt4: base 8 with adjustment -2 shows 6 and "was 8".
                // A zero or positive adjustment hides the note and recolors the stat and title
                // instead.
                int intValue = m_data.GetInt() + m_data.GetInt4();
                m_engine_stat.text = intValue.ToString();
                if( m_data.GetInt4() < 0 ) {
                    m_engine_original_stat.color = MachStyleSupplier.junkColor;
                    m_engine_original_stat.gameObject.SetActive( true );
                    m_engine_original_stat.text = "was " + m_data.GetInt();
                } else {
                    m_engine_stat.color = MachStyleSupplier.junkColor;
                    m_engine_title.color = MachStyleSupplier.junkColor;
                    m_engine_original_stat.gameObject.SetActive( false );
                }

                // Aero follows the engine pattern with GetInt2 as base and GetInt5 as adjustment.
                intValue = m_data.GetInt2() + m_data.GetInt5();
                m_aero_stat.text = intValue.ToString();
                if( m_data.GetInt5() < 0 ) {
                    m_aero_original_stat.color = MachStyleSupplier.junkColor;
                    m_aero_original_stat.gameObject.SetActive( true );
                    m_aero_original_stat.text = "was " + m_data.GetInt2();
                } else {
                    m_aero_stat.color = MachStyleSupplier.junkColor;
                    m_aero_title.color = MachStyleSupplier.junkColor;
                    m_aero_original_stat.gameObject.SetActive( false );
                }
                
                // Suspension follows the same pattern with GetInt3 and GetInt6.
                intValue = m_data.GetInt3() + m_data.GetInt6();
                m_suspension_stat.text = intValue.ToString();
                if( m_data.GetInt6() < 0 ) {
                    m_suspension_original_stat.color = MachStyleSupplier.junkColor;
                    m_suspension_original_stat.gameObject.SetActive( true );
                    m_suspension_original_stat.text = "was " + m_data.GetInt3();
                } else {
                    m_suspension_stat.color = MachStyleSupplier.junkColor;
                    m_suspension_title.color = MachStyleSupplier.junkColor;
                    m_suspension_original_stat.gameObject.SetActive( false );
                }
                
            

                // Priority order: a card already selected stays highlighted, then a display-only
                // card plays its own state, otherwise the deselected state.
                if(m_is_selected) {
                    set_state_to_selected();
                } else if(m_display_only) {
                    set_state_to_displayonly();
                } else {
                    set_state_to_deselected();
                }
            } else {
                // Disabled data only plays the deselected state. The texts and colors keep
                // whatever an earlier SetData wrote.
                set_state_to_disabled();
            }
            gameObject.SetActive(m_data.IsVisible());
        }
  
        void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
            set_state_to_selected();
        }
        System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
            yield break;
        }
        /// <summary>
        /// The state shown depends on the current data's enabled flag.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
            set_state_to_deselected();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled() {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable() {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible() {
            return m_data.IsVisible();
        }

    }
}
