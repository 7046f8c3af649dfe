/*
 * Shows one store tile for an IMachMenuButtonDisplayable: title, price tag and background sprite,
 * tinted toward a selected look as the overlapping-button animation zooms. SetData stores the data
 * and sets the animation to a selected, regular or disabled state. It then shows or hides the
 * object by the data's visibility and repaints at once. Update repaints every frame from the same
 * data. OnSelected and OnDeselected only move the animation system, so the colors catch up on the
 * next repaint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class DLCStoreListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;

        [SerializeField]
        private TextMeshProUGUI m_price_text;

        [SerializeField]
        private GameObject m_price_tag;

        [SerializeField]
        private Image m_selected_background;

        [SerializeField]
        private Image m_deselected_background;

        [SerializeField]
        private Sprite erase_selected_background_image;

        [SerializeField]
        private Sprite erase_deselected_background_image;

        [SerializeField]
        private Image[] m_tile_pieces_to_color;

        [SerializeField]
        private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

        /// <summary>
        /// Null until SetData runs. do_update falls back to empty text and the erase sprites while
        /// it is null, but set_state_to_deselected and the IMachListable queries read it directly,
        /// so those need SetData first.
        /// </summary>
        private IMachMenuButtonDisplayable m_data;

        #region state_logic

        /// <summary>
        /// Regular and disabled both map to an unselected animation, and the instant flag goes
        /// straight to SetSelected.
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
        /// Chooses the disabled or regular helper by the data's enabled flag, and both pass instant
        /// = false.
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
        #region logic

        /// <summary>
        /// An empty title or price leaves that text empty, and an empty price also hides the price
        /// tag: "" hides it while "4.99" shows it. A given sprite goes on both backgrounds alike. A
        /// null sprite swaps each background to its own erase sprite. The deselected background
        /// gets the grayscale material on every call.
        /// </summary>
        private void update_helper(string title,
                                   string price,
                                   Sprite background_image)
        {
			if (title != string.Empty)
			{
                m_title_text.text = title;
			}
			else
			{
				m_title_text.text = string.Empty;
			}
			
			if (price != string.Empty)
			{
				m_price_text.text = price;
			}
			else
			{
				m_price_text.text = string.Empty;
			}

            m_price_tag.SetActive(price != string.Empty);

            if (background_image != null)
            {
                m_selected_background.sprite = background_image;
                m_deselected_background.sprite = background_image;
            }
            else
            {
                m_selected_background.sprite = erase_selected_background_image;
                m_deselected_background.sprite = erase_deselected_background_image;
            }

            m_deselected_background.material = MachStyleSupplier.grayscaleUIMaterial;
        }

        /// <summary>
        /// Runs every frame from Update and once more at the end of SetData. Title and tile colors
        /// are blended by the animation's zoom amount, and Unity's Color.Lerp clamps t to 0..1.
        /// Zoom 0 gives the plain colors, 1 the selected colors and 0.5 the midpoint.
        /// </summary>
        private void do_update()
        {
            if (m_data != null)
            {
                update_helper(m_data.GetTitle(),
                              m_data.GetLabel(),
                              m_data.GetImage());
            }
            else
            {
                update_helper(string.Empty,
                              string.Empty,
                              null);
            }


	        m_title_text.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor,
                                            MachStyleSupplier.tileTitleSelectedTextColor,
                                            m_overlaping_button_anim_sys.GetZoomAmt());

	        Color c = Color.Lerp(MachStyleSupplier.tileBackgroundColor,
                                    MachStyleSupplier.tileBackgroundSelectedColor,
                                    m_overlaping_button_anim_sys.GetZoomAmt());

            // Null slots in the serialized array are skipped rather than throwing.
            for (int i = 0; i < m_tile_pieces_to_color.Length; ++i)
            {
                if (m_tile_pieces_to_color[i] != null)
                {
                    m_tile_pieces_to_color[i].color = c;
                }
            }
        }
        #endregion

        #region lifecycle

        /// <summary>
        /// Unity runs Start before this object's first Update, so the animation system is
        /// initialised before Update first asks it for its zoom amount.
        /// </summary>
        private void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }

        private void Update()
        {
            do_update();
        }
        #endregion

        #region IMachListable<IMachMenuButtonDisplayable>

        /// <summary>
        /// Enabled data either keeps an existing selection, re-entering it with instant = false, or
        /// snaps to regular. Disabled data snaps to the disabled state. The object is then active
        /// only if the data is visible. The direct repaint matters because an inactive object gets
        /// no Update calls.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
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

            do_update();
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        /// <summary>
        /// Yields whatever the animation system's OnInteracted returns, once, then ends.
        /// </summary>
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

    }// DLCStoreListDisplayElement
} // DORNEMEX
