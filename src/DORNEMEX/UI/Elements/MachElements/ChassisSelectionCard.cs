/*
 * Shows a chassis as a selectable card. The car number goes on every car-number label, followed by
 * the title, a match or mismatch subtitle and three stats. Each stat is a base plus an adjustment,
 * and a negative adjustment adds the original value and an arrow. A repair notice appears when
 * enabled data is not selectable. The match flag from the data picks the normal or mismatch
 * variant of the animator states, and the remembered selection picks between highlighted and
 * normal.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements {
    public class ChassisSelectionCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private TextMeshProUGUI m_type_name;
        [SerializeField] private TextMeshProUGUI m_subtitle;
        [SerializeField] private TextMeshProUGUI[] m_carnumber_text;

        [SerializeField] private TextMeshProUGUI m_engine_stat;
        [SerializeField] private TextMeshProUGUI m_engine_original_stat;
        [SerializeField] private Image m_engine_arrow;

        [SerializeField] private TextMeshProUGUI m_aero_stat;
        [SerializeField] private TextMeshProUGUI m_aero_original_stat;
        [SerializeField] private Image m_aero_arrow;

        [SerializeField] private TextMeshProUGUI m_suspension_stat;
        [SerializeField] private TextMeshProUGUI m_suspension_original_stat;
        [SerializeField] private Image m_suspension_arrow;

        [SerializeField] private GameObject m_needs_repair_display;

        [SerializeField] private Animator m_button_animator;

        bool m_is_selected = false;                 // Is this pill selected
        /// <summary>
        /// Defaults to true and is refreshed from GetBool only when enabled data is set. It selects
        /// the mismatch variants of the normal and highlighted states.
        /// </summary>
        bool m_is_match = true;                     // Is this chassis a matching chassis
        
        const bool IS_NOT_LOOPING = false;          // Is this animations looping
        const bool IS_SKIPPABLE = true;             // Can the play indicate to skip it

        const float PULSE_PAUSE = 0.25f;            // seconds between Pulses of the animation
        const float COUNT_PAUSE = 0.06f;            // seconds between incrementing '$12,345'

        int normal_anim = Animator.StringToHash("Button_Normal");
        int highlighted_anim = Animator.StringToHash("Button_Highlighted");
        int normal_mismatch_anim = Animator.StringToHash("Button_Normal_Mismatch");
        int highlighted_mismatch_anim = Animator.StringToHash("Button_Highlighted_Mismatch");
        int disabled_anim = Animator.StringToHash("Button_Disabled");

        private IMachMenuButtonDisplayable m_data = null;

        private void set_state_to_disabled() {
            m_needs_repair_display.SetActive(false);
            m_button_animator.Play(disabled_anim);
        }

        private void set_state_to_regular() {
            m_button_animator.Play(m_is_match ? normal_anim : normal_mismatch_anim);
        }

        private void set_state_to_selected() {
            // Layer 0 is the base layer. The normalized start time is 0.5 if the card was already
            // selected and 0 otherwise, so applying the highlight again on new data starts the
            // state halfway.
            m_button_animator.Play(m_is_match ? highlighted_anim : highlighted_mismatch_anim, 0, m_is_selected ? 0.5f : 0f);
            m_is_selected = true;
        }
        
        /// <summary>
        /// Disabled data keeps its disabled state; only the flag is cleared. This reads m_data, so
        /// SetData must come first.
        /// </summary>
        private void set_state_to_deselected() {
            if(m_data.IsEnabled()) {
                set_state_to_regular();
            }
            m_is_selected = false;
        }
        

        #region IMachListable<IMachMenuButtonDisplayable>

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            // Written before the enabled check, so disabled cards also show the number. GetInt7 of
            // 12 gives "CAR 12" on every label.
            foreach(TextMeshProUGUI carnum in m_carnumber_text) {
                carnum.text = $"CAR {m_data.GetInt7()}";
            }

            if(m_data.IsEnabled()) {
                m_type_name.text = m_data.GetTitle();

                int s_WorstCaseMismatchPenalty = get_smallest_penalty();
                m_is_match = m_data.GetBool();
                // A mismatch subtitle includes the worst penalty when it is non-zero, so -3 gives
                // "-3 MISMATCH" and 0 gives just "MISMATCH". A match ignores the penalty.
                m_subtitle.text = m_is_match ? "TRACK MATCH" : $"{ (s_WorstCaseMismatchPenalty==0 ? string.Empty: $"{s_WorstCaseMismatchPenalty} ") }MISMATCH";
                m_subtitle.color = m_is_match ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;

                m_engine_original_stat.color = MachStyleSupplier.junkColor;
                m_engine_arrow.color = MachStyleSupplier.junkColor;
                m_aero_original_stat.color = MachStyleSupplier.junkColor;
                m_aero_arrow.color = MachStyleSupplier.junkColor;
                m_suspension_original_stat.color = MachStyleSupplier.junkColor;
                m_suspension_arrow.color = MachStyleSupplier.junkColor;

                // Base 10 with adjustment -3 shows 7, plus the original 10 and the arrow. The
                // original text is rewritten only when it is shown. Aero and suspension repeat
                // this with the next two base and adjustment pairs.
                int intValue = m_data.GetInt() + m_data.GetInt4();
                m_engine_stat.text = intValue.ToString();
                m_engine_original_stat.gameObject.SetActive( m_data.GetInt4() < 0 );
                m_engine_arrow.gameObject.SetActive( m_data.GetInt4() < 0 );
                if( m_data.GetInt4() < 0 ) {
                    m_engine_original_stat.text = $"{m_data.GetInt()}";
                }

                intValue = m_data.GetInt2() + m_data.GetInt5();
                m_aero_stat.text = intValue.ToString();
                m_aero_original_stat.gameObject.SetActive( m_data.GetInt5() < 0 );
                m_aero_arrow.gameObject.SetActive(m_data.GetInt5() < 0);
                if( m_data.GetInt5() < 0 ) {
                    m_aero_original_stat.text = $"{m_data.GetInt2()}";
                }
                
                intValue = m_data.GetInt3() + m_data.GetInt6();
                m_suspension_stat.text = intValue.ToString();
                m_suspension_original_stat.gameObject.SetActive( m_data.GetInt6() < 0 );
                m_suspension_arrow.gameObject.SetActive( m_data.GetInt6()<0 );
                if( m_data.GetInt6() < 0 ) {
                    m_suspension_original_stat.text = $"{m_data.GetInt3()}";
                }

                // The repair notice depends only on selectability, so an enabled but unselectable
                // chassis shows it.
                m_needs_repair_display.SetActive(!m_data.IsSelectable());

                // Runs after m_is_match is refreshed, so the state variant fits the new data.
                if(m_is_selected) {
                    set_state_to_selected();
                } else {
                    set_state_to_deselected();
                }

            } else {
                // Disabled data hides the repair notice. The other texts keep earlier values, and
                // only the car number is updated.
                set_state_to_disabled();
            }
            gameObject.SetActive(m_data.IsVisible());
            // Runs in both branches, so the repair display object must have an Image component.
            m_needs_repair_display.GetComponent<Image>().color = MachStyleSupplier.junkColor;
        }
  
        void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
            set_state_to_selected();
        }
        System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
            yield break;
        }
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
        #endregion
        
        /// <summary>
        /// Returns the most negative of the three adjustments. For example, -2, 0 and -5 give -5.
        /// If all are non-negative, it returns the smallest, which may be above zero.
        /// </summary>
        private int get_smallest_penalty() {
            return Math.Min(Math.Min(m_data.GetInt4(), m_data.GetInt5()), m_data.GetInt6());
        }
    }
}
