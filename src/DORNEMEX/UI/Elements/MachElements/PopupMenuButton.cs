/*
 * Provides a popup menu entry that shows the label from its IMachMenuButtonDisplayable data and
 * switches an Animator between the normal and highlighted states as list selection changes. The
 * enabled, selectable and visible queries are forwarded to the data. SetData must come before any
 * other interface call, because m_data is dereferenced without a null check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DORNEMEX;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class PopupMenuButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_title;

        [SerializeField]
        private Animator m_button_animator;

        private bool m_is_selected;

        private IMachMenuButtonDisplayable m_data;

        /// <summary>
        /// State name hashes played on layer 0. Both states must exist in the assigned controller.
        /// </summary>
        private int normal_anim = Animator.StringToHash("Button_Normal");
        private int highlighted_anim = Animator.StringToHash("Button_Highlighted");

        /// <summary>
        /// When instant is true, the normal state is played at normalised time 1, so it shows its
        /// final pose at once. Otherwise it plays from the start.
        /// </summary>
        private void set_state_to_regular(bool instant)
        {

            if (instant)
            {
                m_button_animator.Play(normal_anim, 0, 1.0f);
            }
            else
            {
                m_button_animator.Play(normal_anim);
            }
        }

        /// <summary>
        /// Disabled entries use the same normal state as regular ones, so they differ only in the
        /// data's IsEnabled result.
        /// </summary>
        private void set_state_to_disabled(bool instant)
        {
            if (instant)
            {
                m_button_animator.Play(normal_anim, 0, 1.0f);
            }
            else
            {
                m_button_animator.Play(normal_anim);
            }
        }

        /// <summary>
        /// Always plays the highlight from its start; no instant variant exists.
        /// </summary>
        private void set_state_to_selected()
        {
            m_button_animator.Play(highlighted_anim);
            m_is_selected = true;
        }

        /// <summary>
        /// Picks the resting look from the current data's enabled flag.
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

            m_is_selected = false;
        }

        /// <summary>
        /// m_is_selected survives new data, so a reused button stays highlighted. Visibility is
        /// applied last.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            m_title.text = m_data.GetLabel();

            // A disabled entry is shown in its resting pose even if m_is_selected is still set,
            // and the flag is left as it was.
            if (m_data.IsEnabled())
            {
                if (m_is_selected)
                {
                    set_state_to_selected();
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
            set_state_to_selected();
        }

        /// <summary>
        /// Returns an empty sequence, so a caller waiting on it continues at once.
        /// </summary>
        System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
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
    }
}
