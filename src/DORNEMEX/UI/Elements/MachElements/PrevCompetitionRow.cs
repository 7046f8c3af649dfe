/*
 * Shows one row of a previous competition's results, with its title, sub-heading, a rank image
 * with ordinal, and a time label, all taken from an IMachMenuButtonDisplayable. The selection
 * state methods only track a flag and change no visuals. do_update rewrites all texts from m_data
 * every frame, so the row follows any change in the data without another SetData call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DORNEMEX;
using DORNEMEX.Utility;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class PrevCompetitionRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;

        [SerializeField]
        private TextMeshProUGUI m_date_text;

        [SerializeField]
        private Image m_series_logo;

        [SerializeField]
        private Image m_rank_image;

        [SerializeField]
        private TextMeshProUGUI m_rank_text;

        [SerializeField]
        private TextMeshProUGUI m_race_time;

        private bool m_is_selected;

        private IMachMenuButtonDisplayable m_data;

        /// <summary>
        /// Both resting states are empty: being regular, disabled or deselected changes nothing on
        /// screen.
        /// </summary>
        private void set_state_to_regular()
        {

        }

        private void set_state_to_disabled()
        {
        }

        private void set_state_to_selected()
        {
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

        /// <summary>
        /// With data that has an image, the rank image is shown, the series logo hidden, the rank
        /// written as an ordinal of GetInt and the label used as the race time. Without an image,
        /// the rank becomes "--" and the time "N/A", and the series logo's active state is left
        /// untouched. Only the null-data branch hides the logo as well.
        /// </summary>
        void do_update()
        {
            if (m_data != null)
            {
                m_title_text.text = m_data.GetTitle();
                m_date_text.text = m_data.GetSubHeading();
                if (m_data.GetImage() != null)
                {
					m_rank_image.gameObject.SetActive(true);
					m_rank_image.sprite = m_data.GetImage();
					m_series_logo.gameObject.SetActive(false);
					m_rank_text.text = StringUtil.MakeOrdinalString(m_data.GetInt());
					m_race_time.text = m_data.GetLabel();
				}
				else
				{
					m_rank_image.gameObject.SetActive(false);
					m_rank_text.text = "--";
					m_race_time.text = "N/A";
				}
				
            }
            else
            {
                m_title_text.text = string.Empty;
                m_date_text.text = string.Empty;
                m_rank_image.gameObject.SetActive(false);
                m_series_logo.gameObject.SetActive(false);
                m_rank_text.text = "--";
                m_race_time.text = "N/A";

            }
        }

        /// <summary>
        /// Runs do_update each frame, so the null-data branch can show while Update runs before the
        /// first SetData.
        /// </summary>
        private void Update()
        {
            do_update();
        }

        /// <summary>
        /// A null argument throws at the IsEnabled call before do_update is reached, so the
        /// empty-row branch is never shown through this path. Visibility is set before the texts
        /// are refreshed.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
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

            gameObject.SetActive(m_data.IsVisible());

            do_update();
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected();
        }

        /// <summary>
        /// Completes immediately, so interacting with a row has no animation.
        /// </summary>
        System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

        /// <summary>
        /// These queries forward to m_data and throw if it has not been set.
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
    }
}
