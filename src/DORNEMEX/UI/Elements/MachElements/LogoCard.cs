/*
 * Displays one list entry as a card with a title and logo images, and tints the title and
 * background each frame by how far the OverlapingButtonAnimationSystem has zoomed in. The owning
 * list pushes data through SetData and selection changes through OnSelected and OnDeselected.
 * Those calls only set the animation system's target. Update then reads back its zoom amount to
 * blend the colors, so the tint follows the animation rather than jumping. Start must run Init on
 * the animation system before the other calls rely on it.
 */
using DORNEMEX.UI.Elements.MachElements;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class LogoCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] Image[] m_logo_images = null;
        [SerializeField] TMPro.TextMeshProUGUI m_title = null;
        [SerializeField] Image m_background = null;

        [SerializeField] OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;

        /// <summary>
        /// Survives SetData calls, so a card that receives new data keeps its highlighted look;
        /// only the selected and deselected setters change it.
        /// </summary>
        bool m_is_selected = false;
        IMachMenuButtonDisplayable m_data = null;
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
            m_is_selected = true;
        }

        /// <summary>
        /// Chooses the look from the current data, so m_data must already be set; both branches
        /// animate rather than snap.
        /// </summary>
        void set_state_to_deselected()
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

        #endregion

        #region Visuals Management
        void do_update()
        {
            // Color.Lerp clamps its factor to 0..1, so a zoom amount of 0 gives the plain colors,
            // 1 the selected ones and 0.5 a halfway mix.
            m_title.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
            m_background.color = Color.Lerp(MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());

        }
        #endregion

        #region Unity Functions

        void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }

        void Update()
        {
            do_update();
        }
        #endregion

        #region List Data Setter
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
                m_title.text = m_data.GetTitle();
                // Every logo image gets the same sprite. For disabled data this step and the title
                // are skipped, leaving whatever the previous data showed.
                Array.ForEach(m_logo_images, i => i.sprite = m_data.GetImage());

                if (m_is_selected)
                {
                    // Reapplied instantly so a refreshed card lands in its remembered state
                    // without replaying the transition.
                    set_state_to_selected(true);
                } else
                {
                    set_state_to_deselected();
                }
            }
            else
            {
                set_state_to_disabled(true);
            }

            // Visibility is applied last and outside the enabled branch, so disabled data can
            // still be shown.
            this.gameObject.SetActive(m_data.IsVisible());
        }
        #endregion

        #region List Data Provider Implementation

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        /// <summary>
        /// Yields the animation system's interaction enumerator, so a caller running this as a
        /// coroutine waits for that effect.
        /// </summary>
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
