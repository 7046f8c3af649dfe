/*
 * Header card for a list. It only switches its name text between the selected and normal header
 * colors. The data object supplies just the enabled, selectable and visible flags, and interaction
 * ends at once.
 */
using System.Collections;
using DORNEMEX.GameState;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements {
    public class CarPartTableHeaderCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private Animator m_button_animator;
        [SerializeField] private TextMeshProUGUI m_name;

        /// <summary>
        /// SetData reads this to restore the selected color when new data arrives.
        /// </summary>
        bool m_is_selected = false;                 // Is this pill selected

        private IMachMenuButtonDisplayable m_data = null;

        private void set_state_to_selected() {
            m_name.color = MachStyleSupplier.tableHeaderSelectedTextColor;
        }

        private void set_state_to_deselected() {
            m_name.color = MachStyleSupplier.tableHeaderTextColor;
        }
        
        #region IMachListable<IMachMenuButtonDisplayable>

        /// <summary>
        /// Disabled data leaves the name color as it was. Visibility is still applied from the data
        /// in both cases.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            if(m_data.IsEnabled()) {
                if(m_is_selected) {
                    set_state_to_selected();
                } else {
                    set_state_to_deselected();
                }
            }

            gameObject.SetActive(m_data.IsVisible());
        }
        
        void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
            set_state_to_selected();
        }
        /// <summary>
        /// Returns a coroutine that finishes immediately.
        /// </summary>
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
