/*
 * Displays one results row: title, position, championship points, optional wins count and logo,
 * all from the bound data. Its highlight comes from the data's GetBool, not from list selection.
 * set_state_to_regular picks highlighted or plain fonts, colours, sizes and background from that
 * flag, and the selected and disabled states reuse it. SetData and the cursor callbacks are
 * explicit interface implementations, so the list reaches them only through IMachListable and
 * IMachVListControlDisplayable. Update rewrites the texts and images every frame from m_data and
 * clears them while no data is bound.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{    
    public class MachVerticalResultsVisualElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMachVListControlDisplayable, IMGIAnimatable
    {
        [SerializeField] TextMeshProUGUI m_label_main;
        [SerializeField] TextMeshProUGUI m_label_pos;
        [SerializeField] TextMeshProUGUI m_label_championship_pts;
        [SerializeField] TextMeshProUGUI m_label_wins;
        [SerializeField] Image m_logo_image;
        [SerializeField] Image m_bg;
        [SerializeField] GameObject m_wins_display;

        IMachMenuButtonDisplayable m_data;
        bool m_is_selected;

        private void set_state_to_regular()
        {
            // This local is the data's own flag and is separate from the m_is_selected cursor
            // flag.
            bool is_selected= m_data.GetBool();

            if(is_selected == false)
            {
                m_label_main.font = MachStyleSupplier.primaryRegularFont;
                m_label_main.color = MachStyleSupplier.verticalListTextColor;
                m_label_main.fontSize = MachStyleSupplier.verticalListResultsTextSize;

                m_label_pos.font = MachStyleSupplier.primaryRegularFont;
                m_label_pos.color = MachStyleSupplier.verticalListTextColor;
                m_label_pos.fontSize = MachStyleSupplier.verticalListResultsTextSize;

                m_label_wins.font = MachStyleSupplier.primaryRegularFont;
                m_label_wins.color = MachStyleSupplier.verticalListTextColor;
                m_label_wins.fontSize = MachStyleSupplier.verticalListResultsTextSize;

                m_label_championship_pts.font = MachStyleSupplier.primaryRegularFont;
                m_label_championship_pts.color = MachStyleSupplier.verticalListTextColor;
                m_label_championship_pts.fontSize = MachStyleSupplier.verticalListResultsTextSize;
            }
            else 
            {
                m_label_main.font = MachStyleSupplier.primaryRegularFont;
                m_label_main.color = MachStyleSupplier.verticalListSelectedTextColor;
                m_label_main.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;

                m_label_pos.font = MachStyleSupplier.primaryRegularFont;
                m_label_pos.color = MachStyleSupplier.verticalListSelectedTextColor;
                m_label_pos.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;

                m_label_wins.font = MachStyleSupplier.primaryRegularFont;
                m_label_wins.color = MachStyleSupplier.verticalListSelectedTextColor;
                m_label_wins.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;

                m_label_championship_pts.font = MachStyleSupplier.primaryRegularFont;
                m_label_championship_pts.color = MachStyleSupplier.verticalListSelectedTextColor;
                m_label_championship_pts.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;
            }

            // The background shows only on a highlighted row. A plain row still gets the plain
            // sprite but keeps the image hidden.
            if(is_selected == true)
            {
                m_bg.sprite = MachStyleSupplier.verticalListResultsSelectedBg;
                m_bg.gameObject.SetActive(true);
            }
            else 
            {
                m_bg.sprite = MachStyleSupplier.verticalListResultsBg;
                m_bg.gameObject.SetActive(false);
            }

            // Every restyle clears the flag. set_state_to_selected calls this first and then sets
            // the flag back.
            m_is_selected = false;
        }

        /// <summary>
        /// This looks the same as regular; only the flag differs, and SetData uses it to keep the
        /// row marked selected across rebinding.
        /// </summary>
        private void set_state_to_selected()
        {
            set_state_to_regular();
            m_is_selected = true;
        }

        /// <summary>
        /// This looks the same as regular and, through it, also clears m_is_selected.
        /// </summary>
        private void set_state_to_disabled()
        {
            set_state_to_regular();
        }

        /// <summary>
        /// With no data the texts and logo sprite are cleared, but the logo and wins objects keep
        /// whatever visibility they had.
        /// </summary>
        private void set_visuals_from_data(bool is_data_valid)
        {
            if(is_data_valid == true)
            {
                m_label_main.text = m_data.GetTitle();
                m_label_pos.text = m_data.GetSubHeading();
                m_label_championship_pts.text = m_data.GetLabel();
                if(m_data.GetImage() != null)
                {
                    m_logo_image.gameObject.SetActive(true);
                    m_logo_image.sprite = m_data.GetImage();
                }
                else
                {
                    m_logo_image.gameObject.SetActive(false);
                }

                // A null second label hides the whole wins display, while an empty string still
                // shows it with blank text.
                if(m_data.GetLabel2() == null)
                {
                    m_wins_display.SetActive(false);
                }
                else
                {
                    m_wins_display.SetActive(true);
                    m_label_wins.text = m_data.GetLabel2();
                }
            }
            else
            {
                m_label_main.text = string.Empty;
                m_label_pos.text = string.Empty;
                m_label_championship_pts.text = string.Empty;
                m_label_wins.text = string.Empty;

                m_logo_image.sprite = null;
            }
        }

        void OnAwake()
        {
            set_state_to_regular();
        }

        void Update()
        {
            // Running every frame lets data changes show without another SetData.
            set_visuals_from_data(m_data != null ? true : false);
        }

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data) 
        {
            m_data = data;

            // m_data is read here before any check, so it must be non-null.
            if(m_data.IsEnabled() == true)
            {
                if(m_is_selected == true)
                    set_state_to_selected();
                else
                    set_state_to_regular();
            }
            else
            {
                set_state_to_disabled();
            }

            gameObject.SetActive(m_data.IsVisible());

        }
        void IMachListable<IMachMenuButtonDisplayable>.OnSelected() 
        {
            set_state_to_selected();
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() { yield break; }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() 
        {            
            if(m_data.IsEnabled() == true)
                set_state_to_regular();
            else
                set_state_to_disabled();
        }

        /// <summary>
        /// These forward to m_data, so SetData must have run first.
        /// </summary>
        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled() { return m_data.IsEnabled(); }
        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable() { return m_data.IsSelectable(); }
        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible() { return m_data.IsVisible(); }

        /// <summary>
        /// Left/right input, edge arrows and initialisation have no effect on this row.
        /// </summary>
        System.Collections.IEnumerator IMachVListControlDisplayable.Increment(bool value) { yield break; }
        System.Collections.IEnumerator IMachVListControlDisplayable.Decrement(bool value) { yield break; }
        void IMachVListControlDisplayable.InitVisuals(bool value1, bool value2, DORNEMEXAnimationSystem anim_system) { }
        void IMachVListControlDisplayable.SetArrowStatus(bool value1, bool value2) { }

        /// <summary>
        /// Both branches end in set_state_to_regular, so the look is the same either way and the
        /// selection flag is cleared.
        /// </summary>
        void IMachVListControlDisplayable.SetEnabled(bool enable) 
        { 
            if(enable == true)
                set_state_to_regular();
            else
                set_state_to_disabled();
        }

        void IMachVListControlDisplayable.SetTitle(string title) { }
        /// <summary>
        /// Returns null, so nothing can be attached to this row through the interface.
        /// </summary>
        GameObject IMachVListControlDisplayable.GetAttachPoint() { return null; }
    }
}
