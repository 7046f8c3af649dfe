/*
 * Drives one driver-selection button from an IMachMenuButtonDisplayable: two name labels, a tag
 * and a scrim switched by the data's boolean, and the overlapping-button animation for selection.
 * There is no Update here, so everything visible is written once in SetData. Later selection
 * changes only move the animation system.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class DriverSelectionMenuButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_first_name;

        [SerializeField]
        private TextMeshProUGUI m_last_name;

        [SerializeField]
        private GameObject m_dlc_tag;

        [SerializeField]
        private GameObject m_dlc_scrim;

        
        [SerializeField]
        private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

        private IMachMenuButtonDisplayable m_data;

        #region state_logic

        /// <summary>
        /// Regular and disabled both unselect the animation, and the instant flag goes straight to
        /// SetSelected.
        /// </summary>
        private void set_state_to_regular(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        private void set_state_to_disabled(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        private void set_state_to_selected(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
        }

        /// <summary>
        /// Both branches pass instant = false, unlike the instant snaps used in SetData.
        /// </summary>
        private void set_state_to_deselected()
        {
            if (!m_data.IsEnabled())
            {
                set_state_to_disabled(false);
            }
            else
            {
                set_state_to_regular(false);
            }
        }
       
        #endregion

        #region lifecycle

        private void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }
        #endregion

        #region IMachListable<IMachMenuButtonDisplayable>

        /// <summary>
        /// Names, tag and scrim are written only for enabled data, so a disabled entry keeps
        /// whatever text and tag state the button last showed. An existing selection is kept with
        /// instant = false; otherwise the button snaps to regular or disabled. Visibility then
        /// toggles the whole object.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
                m_first_name.text = m_data.GetLabel();
                m_last_name.text = m_data.GetLabel2();
                // One boolean drives both the tag and the scrim, so they always appear together.
                m_dlc_tag.SetActive(m_data.GetBool());
                m_dlc_scrim.SetActive(m_data.GetBool());
                


                if (m_overlaping_button_anim_sys.GetSelected())
                {
                    set_state_to_selected(false);
                }
                else
                {
                    set_state_to_regular(true);
                }
            }
            else
            {
                set_state_to_disabled(true);
            }

            gameObject.SetActive(m_data.IsVisible());
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield return m_overlaping_button_anim_sys.OnInteracted();
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

        /// <summary>
        /// This query and the two after it forward to the stored data, so SetData must have run
        /// first.
        /// </summary>
        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
        {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
        {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
        {
            return m_data.IsVisible();
        }
        #endregion

    }// DriverSelectionMenuButton
} // DORNEMEX
