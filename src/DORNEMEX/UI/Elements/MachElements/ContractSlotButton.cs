/*
 * Shows a team logo on a button. SetData records the data, plays the highlighted or normal
 * animator state and applies visibility. It then copies the data's image into the logo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using DORNEMEX.Utility;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {
    public class ContractSlotButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private Image m_team_logo;
        [SerializeField] private Animator m_button_animator;
        
        /// <summary>
        /// Set by set_state_to_selected and cleared on deselect, so SetData can keep the highlight
        /// across data changes.
        /// </summary>
        bool m_is_selected = false;                 // Is this pill selected

        int normal_anim =     Animator.StringToHash("Button_Normal");
        int highlighted_anim = Animator.StringToHash("Button_Highlighted");

        private IMachMenuButtonDisplayable m_data = null;

        private void set_state_to_regular() {
            m_button_animator.Play(normal_anim);
        }

        /// <summary>
        /// Plays the same normal state as the regular look, so a disabled slot looks the same as an
        /// enabled one.
        /// </summary>
        private void set_state_to_disabled() {
            m_button_animator.Play(normal_anim);
        }

        private void set_state_to_selected() {
            m_button_animator.Play(highlighted_anim);
            m_is_selected = true;
        }
        
        /// <summary>
        /// This reads m_data, so SetData must have run before a deselect.
        /// </summary>
        private void set_state_to_deselected() {
            if(!m_data.IsEnabled()) {
                set_state_to_disabled();
            } else {
                set_state_to_regular();
            }
            m_is_selected = false;
        }
        
        #region Update properties
        private void update_helper(Sprite team_image) {
            m_team_logo.sprite = team_image;
        }

        /// <summary>
        /// Without data, the logo sprite is cleared to null.
        /// </summary>
        private void do_update() {
            if (m_data != null) {
                update_helper(m_data.GetImage());
            } else {
                update_helper(null);
            }
        }

        #endregion
        #region IMachListable<IMachMenuButtonDisplayable>

        /// <summary>
        /// The animator state is chosen first, then visibility, then the logo. The logo is updated
        /// even when the data makes the button hidden.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            if(m_data.IsEnabled()) {
                if(m_is_selected) {
                    set_state_to_selected();
                } else {
                    set_state_to_regular();
                }
            } else {
                set_state_to_disabled();
            }

            gameObject.SetActive(m_data.IsVisible());
            do_update();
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
