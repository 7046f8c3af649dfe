/*
 * A menu button on the season home screen. It shows a title and icon from its bound item and hands
 * all highlight visuals to an OverlapingButtonAnimationSystem. The list's select and deselect
 * callbacks become SetSelected calls, which animate unless marked instant. Interacting waits for
 * that system's interaction coroutine. The animation system is initialised in Start.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class SeasonHomeMenuButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_title;

        [SerializeField]
        private Image m_selected_icon;

        [SerializeField]
        private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

        private IMachMenuButtonDisplayable m_data;

        private void set_state_to_regular(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        /// <summary>
        /// Disabled and regular both clear the selection; the two differ only in whether SetData
        /// fills in the title and icon.
        /// </summary>
        private void set_state_to_disabled(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        private void set_state_to_selected(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
        }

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

        private void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            if (m_data.IsEnabled())
            {
                m_title.text = m_data.GetTitle();
                m_selected_icon.sprite = m_data.GetImage();
                // The selection is read back from the animation system rather than stored here. A
                // selected button therefore stays highlighted across a rebind, while an unselected
                // one snaps to regular without animating.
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
                // Disabled items snap off instantly and keep whatever title and icon they showed
                // before.
                set_state_to_disabled(true);
            }
            base.gameObject.SetActive(m_data.IsVisible());
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        /// <summary>
        /// Yields the animation system's interaction coroutine, so the caller waits until it
        /// finishes.
        /// </summary>
        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield return m_overlaping_button_anim_sys.OnInteracted();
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
