/*
 * Shows a challenge pack's title, artwork and completed count, a fill bar sized to the completion
 * ratio, a completion badge, and either a pack display or a DLC display. All of these come from
 * the data during SetData: GetInt is the completed count, GetInt2 the total, and GetBool picks the
 * DLC display. Selection is held by the animation system and reapplied from GetSelected, and Start
 * must initialize that system first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_ChallengePackStatusButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] TMPro.TextMeshProUGUI m_title_text                 = null;
        [SerializeField] TMPro.TextMeshProUGUI m_challenges_completed       = null;

        [SerializeField] RectTransform         m_challenge_fillbar_background = null;
        [SerializeField] RectTransform         m_challenge_fillbar_fill       = null;

        [SerializeField] GameObject            m_pack_display  = null;
        [SerializeField] GameObject            m_dlc_display   = null;

        [SerializeField] Image                 m_selected_background   = null;
        /// <summary>
        /// Both backgrounds get the same sprite, and the deselected one is drawn with the grayscale
        /// material, so the two differ only in color.
        /// </summary>
        [SerializeField] Image                 m_deselected_background = null;

        [SerializeField] GameObject            m_all_challenges_completed_image = null;

        [SerializeField] OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;
        
        IMachMenuButtonDisplayable m_data;

        #region  State Management

        void set_state_to_regular(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        void set_state_to_disabled(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        void set_state_to_selected(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
        }

        void set_state_to_deselected()
        {
            // Reads m_data, so SetData must have run first.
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


        void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }

        #region List Data Setter
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
                    m_title_text.text = m_data.GetTitle();

					m_selected_background.sprite = m_data.GetImage();
					m_deselected_background.sprite = m_data.GetImage();

					m_deselected_background.material = MachStyleSupplier.grayscaleUIMaterial;

					// The amount and the label use separate style prefixes. For 3 of 12 the text
					// is the amount prefix, 3, the label prefix, then " / 12 COMPLETED".
					m_challenges_completed.text = MachStyleSupplier.gridStatAmountFont + m_data.GetInt().ToString() +
													MachStyleSupplier.gridStatLabelFont + " / " + m_data.GetInt2() + " COMPLETED";

                    // The width is the background width times completed over total, cast to float
                    // so integer division doesn't truncate the ratio. For 3 of 12 with a 400-unit
                    // background the fill is 100 wide; the fill keeps its own height.
                    m_challenge_fillbar_fill.sizeDelta = new Vector2(m_challenge_fillbar_background.sizeDelta.x * ((float)m_data.GetInt() / (float)m_data.GetInt2()),
                                                                                    m_challenge_fillbar_fill.sizeDelta.y);

                    // The badge shows once the completed count reaches or passes the total, so
                    // counts above the total still show it.
                    m_all_challenges_completed_image.SetActive(m_data.GetInt() >= m_data.GetInt2());

                    // GetBool turns on exactly one of the two displays: true shows the DLC
                    // display, false the pack display.
                    m_pack_display.SetActive(!m_data.GetBool());
					m_dlc_display.SetActive(m_data.GetBool());

                    // An already selected button animates back into selection; otherwise it snaps
                    // to regular.
                    if(m_overlaping_button_anim_sys.GetSelected())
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
                // Disabled data updates none of the texts, images or the bar, so they keep what
                // earlier data set.
                set_state_to_disabled(true);
            }

            this.gameObject.SetActive(m_data.IsVisible());
        }
        #endregion

        private void Update()
        {
            m_title_text.color = Color.Lerp(MachStyleSupplier.junkColor,
                                                MachStyleSupplier.junkColor  , 
                                                m_overlaping_button_anim_sys.GetZoomAmt());
        }

        #region List Data Provider Implementation

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            // Scale with bounce FX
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

        #endregion
    }
} // end of namespace
