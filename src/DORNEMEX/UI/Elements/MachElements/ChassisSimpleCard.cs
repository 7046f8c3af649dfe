/*
 * Shows a chassis card with only a title. Its button look comes from animator states chosen by the
 * remembered selection, the display-only setting and the data's enabled flag. OnSelected and
 * OnDeselected switch states, and only enabled data updates the title.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements {
    public class ChassisSimpleCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private TextMeshProUGUI m_type_name;
        [SerializeField] private Animator m_button_animator;
        [SerializeField] private bool m_display_only;
        
        /// <summary>
        /// Set when selected and cleared when deselected, so SetData can restore the highlight.
        /// </summary>
        bool m_is_selected = false;                 // Is this pill selected

        /// <summary>
        /// State name hashes must match the states in the button's animator.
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
        /// Disabled and enabled cards both end in the deselected state, because
        /// set_state_to_disabled plays it too. This reads m_data, so SetData must come first.
        /// </summary>
        private void set_state_to_deselected() {
            if(!m_data.IsEnabled()) {
                set_state_to_disabled();
            } else {
                m_button_animator.Play(deselected_anim);
            }
            m_is_selected = false;
        }
        

        #region IMachListable<IMachMenuButtonDisplayable>

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            if(m_data.IsEnabled()) {
                m_type_name.text = m_data.GetTitle();             

                // Priority order: an already selected card stays highlighted, then display-only,
                // otherwise deselected.
                if(m_is_selected) {
                    set_state_to_selected();
                } else if(m_display_only) {
                    set_state_to_displayonly();
                }
                else {
                    set_state_to_deselected();
                }
            } else {
                // Disabled data leaves the title from any earlier SetData in place.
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
    }
}
