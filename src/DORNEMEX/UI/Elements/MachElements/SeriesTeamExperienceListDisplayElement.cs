/*
 * A list entry that shows a title and image from its bound item and switches its animator between
 * a selected and a deselected state. Content is copied from the item in SetData and again in every
 * Update, so changes to the item appear without rebinding. Selection is tracked in m_is_selected
 * and survives a rebind.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class SeriesTeamExperienceListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;

        [SerializeField]
        private Image m_image;

        [SerializeField]
        private Animator m_button_animator;

        private bool m_is_selected;

        private IMachMenuButtonDisplayable m_data;

        /// <summary>
        /// The regular and disabled looks both use the VisualOnDeselected state; only selection
        /// uses VisualOnSelected.
        /// </summary>
        private int normal_anim = Animator.StringToHash("VisualOnDeselected");

        private int highlighted_anim = Animator.StringToHash("VisualOnSelected");

        private void set_state_to_regular()
        {
            m_button_animator.Play(normal_anim);
        }

        private void set_state_to_disabled()
        {
            m_button_animator.Play(normal_anim);
        }

        private void set_state_to_selected()
        {
            m_button_animator.Play(highlighted_anim);
            m_is_selected = true;
        }

        private void set_state_to_deselected()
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

        private void update_helper(string title, Sprite image)
        {
            m_title_text.text = title;
            m_image.sprite = image;
        }

        /// <summary>
        /// With no item bound, the title is cleared and the image sprite is set to null.
        /// </summary>
        private void do_update()
        {
            if (m_data != null)
            {
                update_helper(m_data.GetTitle(), m_data.GetImage());
            }
            else
            {
                update_helper(string.Empty, null);
            }
        }

        /// <summary>
        /// Runs every frame while active, so the shown title and image follow the item's current
        /// values.
        /// </summary>
        private void Update()
        {
            do_update();
        }

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            if (m_data.IsEnabled())
            {
                if (m_is_selected)
                {
                    // Replays the selected state for the new item if the entry was already
                    // selected.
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
            // Visibility is set before the content refresh, so a hidden entry still holds current
            // text for when it is shown again.
            base.gameObject.SetActive(m_data.IsVisible());
            // Refreshes at once, so the entry is correct on the frame it is bound rather than on
            // the next Update.
            do_update();
        }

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
    }
}
