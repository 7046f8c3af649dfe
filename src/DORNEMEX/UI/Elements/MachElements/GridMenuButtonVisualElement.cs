/*
 * Drives a grid menu button's look from its IMachMenuButtonDisplayable. An overlapping-button
 * animation system shows selection, a canvas group fades the button to half alpha when disabled,
 * and two optional extra images swap between the selected and deselected states. Update copies the
 * title and sub-heading from the data every frame and blanks both until data arrives. SetData
 * restores the selected or regular state from the animation system's current selection, and
 * OnDeselected picks regular or disabled from the data.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class GridMenuButtonVisualElement
	: AMachVisual
	, IMachListable<IMachMenuButtonDisplayable>
	, IMGIAnimatable
	{
		[SerializeField] private TextMeshProUGUI m_label_text;
		[SerializeField] private TextMeshProUGUI m_sublabel_text;

		[SerializeField] private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;
		[SerializeField] private CanvasGroup m_disabled_canvas_group;

		[SerializeField] private Image m_extra_selected_image;
		[SerializeField] private Image m_extra_deselected_image;

        private IMachMenuButtonDisplayable m_data = null;

        private void set_state_to_regular(bool instant)
		{
			m_overlaping_button_anim_sys.SetSelected(false, instant);
			m_disabled_canvas_group.alpha = 1;
			select_helper(false);
		}

		private void set_state_to_selected(bool instant)
		{
			m_overlaping_button_anim_sys.SetSelected(true, instant);
			m_disabled_canvas_group.alpha = 1;
			select_helper(true);
		}

		/// <summary>
		/// Order matters: set_state_to_regular resets alpha to 1, so the 0.5 fade must come after
		/// it.
		/// </summary>
		private void set_state_to_disabled(bool instant)
		{
			set_state_to_regular(instant);
			m_disabled_canvas_group.alpha = 0.5f;
			select_helper(false);
		}

		/// <summary>
		/// An extra image is shown only if it is assigned, has a sprite and matches the requested
		/// state.
		/// </summary>
		private void select_helper(bool is_selected)
		{
			if (m_extra_selected_image != null)
			{
				m_extra_selected_image.enabled = is_selected && m_extra_selected_image.sprite != null;
			}
			if (m_extra_deselected_image != null)
			{
				m_extra_deselected_image.enabled = !is_selected && m_extra_deselected_image.sprite != null;
			}
		}

		/// <summary>
		/// Puts the button in the regular state instantly before initialising the animation system.
		/// </summary>
		public void Init()
		{
			set_state_to_regular(true);
			m_overlaping_button_anim_sys.Init();
		}

		/// <summary>
		/// Both this and the interface version wait on the animation system's interaction sequence.
		/// </summary>
		public IEnumerator OnInteracted()
		{
			yield return m_overlaping_button_anim_sys.OnInteracted();
		}

		private void Update()
		{
            if (m_data != null) {
				m_label_text.text = m_data.GetTitle();
				m_sublabel_text.text = m_data.GetSubHeading();
			}
            else {
                m_label_text.text = string.Empty;
                m_sublabel_text.text = string.Empty;
			}
		}

		// FROM IMachListable
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				// Selection is read from the animation system, not a local flag, so a reload keeps
				// an already selected button selected, animated rather than instant.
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

			// Visibility is applied after the state is set.
			gameObject.SetActive(m_data.IsVisible());
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected(false);
		}

		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield return m_overlaping_button_anim_sys.OnInteracted();
		}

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
	}
}
