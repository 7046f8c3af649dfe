/*
 * Drives one row of a controller-mapping list. SetData copies an IMachMenuButtonDisplayable's
 * title and subheading into either a button row or a category header. The OnSelected and
 * OnDeselected calls switch the row between selected, regular and disabled styles taken from
 * MachStyleSupplier. InitVisuals has to run before any animated state change, because it builds
 * the two animator wrappers that set_state_to_selected and set_state_to_regular hand to the
 * animation system. m_is_selected is the state carried between calls, and SetData reads it to
 * restyle the row without animation when new data arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace DORNEMEX.UI.Elements.MachElements
{	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class ControllerMappingButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{		
        
		[SerializeField]
		protected GameObject m_category_display;
		[SerializeField]
		protected TMPro.TextMeshProUGUI m_category_text;

		[SerializeField]
		protected TextMeshProUGUI m_label_text;

		[SerializeField]
		protected Image m_label_bg;

		[SerializeField]
		protected GameObject m_button_display;
		[SerializeField]
        protected TextMeshProUGUI m_device_mappings;
		
		[SerializeField]
		protected Animator m_anim;
		
		/// <summary>
		/// Passed as the looping flag of both animators built in InitVisuals.
		/// </summary>
		readonly bool DOESNT_LOOP = false;
		/// <summary>
		/// Created only in InitVisuals and only when m_anim is assigned; the play calls check
		/// m_anim for null and active state before using them.
		/// </summary>
		DORNEMEXAnimator m_anim_selected;
		DORNEMEXAnimator m_anim_deselected;
		
		readonly static string ON_SELECTED = "On_Selected";
		readonly static string ON_DESELECTED = "On_Deselected";

		bool m_is_selected = false;
		IMachMenuButtonDisplayable m_data;

		
        /// <summary>
        /// The style is applied at once and the clip is optional, for example SetData passes false
        /// so rebinding data never replays it.
        /// </summary>
        private void set_state_to_selected(bool is_animated)
        {
            m_is_selected = true;
            set_selected_style();

            if (is_animated && m_anim != null && m_anim.isActiveAndEnabled)
            {
                m_anim_system.PlayDecoration(m_anim_selected);
            }
        }

        private void set_state_to_regular(bool is_animated)
        {
            m_is_selected = false;
            set_deselected_style();

            if (is_animated && m_anim != null && m_anim.isActiveAndEnabled)
            {
                m_anim_system.PlayDecoration(m_anim_deselected);
            }
        }

        /// <summary>
        /// The disabled look changes the label's font size, text colour and background only.
        /// m_device_mappings keeps its colour, and any unassigned label or background is skipped.
        /// </summary>
        private void set_state_to_disabled()
        {
            m_is_selected = false;
            if (m_label_text != null)
            {
                m_label_text.fontSize = MachStyleSupplier.verticalListWrapperDisabledTextSize;
                m_label_text.color = MachStyleSupplier.verticalListDisabledTextColor;
            }
            if (m_label_bg != null)
            {
                m_label_bg.sprite = MachStyleSupplier.verticalListWrapperDisabledBg;
            }
        }

        /// <summary>
        /// Chosen by the data's enabled flag. A disabled entry gets the disabled look with no
        /// animation, and an enabled one gets the regular look with the optional deselect clip.
        /// m_data must have been set by SetData.
        /// </summary>
        private void set_state_to_deselected(bool animated)
        {
            if (m_data.IsEnabled() == false)
            {
                set_state_to_disabled();
            }
            else {
                set_state_to_regular(animated);
            }
            
            m_is_selected = false;
        }

        /// <summary>
        /// Unlike the background, m_label_text and m_device_mappings are used without a null check,
        /// so both must be assigned in the inspector.
        /// </summary>
        public void set_deselected_style()
        {
            m_label_text.color = MachStyleSupplier.verticalListTextColor;
			
            m_device_mappings.color = MachStyleSupplier.verticalListTextColor;
            if (m_label_bg != null)
            {
                m_label_bg.sprite = MachStyleSupplier.verticalListWrapperUnselectedBg;
            }
        }

        public void set_selected_style()
        {
            m_label_text.color = MachStyleSupplier.verticalListSelectedTextColor;
            m_device_mappings.color = MachStyleSupplier.verticalListSelectedTextColor;
            if (m_label_bg != null)
            {
                m_label_bg.sprite = MachStyleSupplier.verticalListWrapperSelectedBg;
            }
        }
		
		/// <summary>
		/// Shows the button display while fonts are set and the animators are built, then hides it
		/// again; SetData later decides which display is visible.
		/// </summary>
		public void InitVisuals()
		{
			m_button_display.SetActive(true);
            m_label_text.font = MachStyleSupplier.primaryRegularFont;
            m_device_mappings.font = MachStyleSupplier.primaryRegularFont;
            if (m_anim != null)
			{
				m_anim_selected = new DORNEMEXAnimator(m_anim, ON_SELECTED, DOESNT_LOOP);
				m_anim_deselected = new DORNEMEXAnimator(m_anim, ON_DESELECTED, DOESNT_LOOP);				
			}
			m_button_display.SetActive(false);
		}
		
		//-------------------------------------
        // IMachListable
        //-------------------------------------
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
			m_data = data;

            // GetBool picks the layout. True shows the button row with its label background and
            // hides the category header, while false shows only the category header. Both texts
            // get the title so either layout reads correctly.
            if (m_data.IsEnabled()) {
                m_category_display.SetActive(!m_data.GetBool());
			    m_button_display.SetActive(m_data.GetBool());
                m_label_bg.gameObject.SetActive(m_data.GetBool());
			    m_label_text.text = m_data.GetTitle();
                m_category_text.text = m_data.GetTitle();
                m_device_mappings.text = m_data.GetSubHeading();
            
                // Keeps the current highlight without animation, so a row reused for new data
                // looks as it did before.
                if (m_is_selected == true) {
                    set_state_to_selected(false);
                }
                else {
                    set_state_to_regular(false);
                }
            }
            else {
                // Disabled entries get blank label and mappings text, while the displays and
                // category text are left as they were.
                m_label_text.text = String.Empty;
                m_device_mappings.text = String.Empty;
                set_state_to_disabled();
            }
            
            // Visibility is applied last and does not depend on the enabled state.
            gameObject.SetActive(m_data.IsVisible());
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(true);
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            // No interaction behaviour, so the coroutine ends at once.
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected(true);
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
        {
            // These forward to m_data and so need SetData to have run first.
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
