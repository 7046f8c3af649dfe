/*
 * Shows a selectable logo button whose look comes from an Animator with a normal and a highlighted
 * state, rather than from the zoom animation system. SetData sets the logo and plays the state
 * that matches the remembered selection flag. OnSelected and OnDeselected switch between the
 * states, and OnInteracted finishes at once. Disabled data leaves the logo unchanged and shows the
 * normal state.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_MyDriver_MakeSelectButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] Image      logoImage           = null;
        [SerializeField] Animator   m_button_animator   = null;

        /// <summary>
        /// Survives SetData, so a button that was selected stays highlighted after receiving new
        /// data.
        /// </summary>
        bool m_is_selected = false;
        IMachMenuButtonDisplayable m_data = null;
        #region  State Management

        /// <summary>
        /// State names are hashed once per instance, and Animator.Play with a hash avoids rehashing
        /// the string on each call. Each hash must match a state name in the animator.
        /// </summary>
        int normal_anim = Animator.StringToHash("Button_Normal");
        int highlighted_anim = Animator.StringToHash("Button_Highlighted");
        void set_state_to_regular()
        {
            m_button_animator.Play(normal_anim);
        }

        void set_state_to_disabled()
        {
            m_button_animator.Play(normal_anim);
        }

        void set_state_to_selected()
        {
            m_button_animator.Play(highlighted_anim);
            m_is_selected = true;
        }

        /// <summary>
        /// Reads m_data, so SetData must run before the first deselection; regular and disabled
        /// both play the normal state.
        /// </summary>
        void set_state_to_deselected()
        {
            if (!m_data.IsEnabled())
            {
                set_state_to_disabled();
            }
            else
            {
                set_state_to_regular();
            }
            m_is_selected = false;
        }

        #endregion

        #region List Data Setter
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
                logoImage.sprite = m_data.GetImage();
                // Replaying the state on each SetData keeps the animator in step with the
                // remembered selection.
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

            // Visibility is applied for enabled and disabled data alike.
            this.gameObject.SetActive(m_data.IsVisible());
        }
        #endregion

        #region List Data Provider Implementation

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected();
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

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
    }
} // end of namespace
