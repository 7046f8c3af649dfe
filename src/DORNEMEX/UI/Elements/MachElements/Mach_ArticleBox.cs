/*
 * Shows a news article tile with a title and author, and colors every listed tile piece between
 * the normal and selected background colors by the animation system's zoom amount. Selection is
 * read back from OverlapingButtonAnimationSystem.GetSelected rather than kept in a field, so the
 * animation system is the only record of whether the tile is highlighted. SetData fills the text,
 * reapplies that state, sets visibility and then recolors at once. Update keeps recoloring every
 * frame while the zoom animates. Start initializes the animation system before use.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_ArticleBox : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] TMPro.TextMeshProUGUI m_news_title = null;
        [SerializeField] TMPro.TextMeshProUGUI m_news_author = null;
        [SerializeField] Image[] m_tile_pieces_to_color = null;

        [SerializeField] OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;

        [SerializeField] CanvasGroup m_main_canvas_group = null;

        IMachMenuButtonDisplayable m_data;
        #region  State Management

        void set_state_to_regular(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);

            // Canvas alpha is 1 in the regular, selected and disabled setters alike, so the
            // disabled look differs only in its text.
            m_main_canvas_group.alpha = 1f;
        }

        void set_state_to_selected(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
            m_main_canvas_group.alpha = 1f;
        }

        void set_state_to_disabled(bool instant)
        {
            set_state_to_regular(instant);
            m_main_canvas_group.alpha = 1f;
        }

        #endregion

        #region Visuals Management

        void do_update()
        {
            // Computed once per call and given to every piece, so all pieces always match.
            Color new_color = Color.Lerp(MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());

            for (int i = 0; i < m_tile_pieces_to_color.Length; i++)
            {
                // Null slots in the serialized array are skipped instead of throwing.
                if (m_tile_pieces_to_color[i] != null)
                {
                    m_tile_pieces_to_color[i].color = new_color;
                }
            }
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
                m_news_title.text = m_data.GetTitle();
                m_news_author.text = m_data.GetLabel();

                // A tile that is already selected animates back into selection, while an
                // unselected one snaps to regular instantly.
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
                // For disabled data the title is blanked and the author line shows a fixed
                // placeholder message in place of article data.
                m_news_title.text = string.Empty;
                m_news_author.text = "No article currently available";
                set_state_to_disabled(true);
            }


            this.gameObject.SetActive(m_data.IsVisible());

            // Recolors right away so a newly filled tile doesn't wait for the next Update to match
            // its state.
            do_update();
        }
        public void InitVisuals(DORNEMEXAnimationSystem anim_sys)
        {
        }
        #endregion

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

        /// <summary>
        /// Both branches go to the unselected look with animation; disabled data differs only
        /// through set_state_to_disabled.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            if (m_data.IsEnabled())
            {
                set_state_to_regular(false);
            }
            else
            {
                set_state_to_disabled(false);
            }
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
