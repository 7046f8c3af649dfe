/*
 * Shows one image choice in a picker list, falling back to a serialized placeholder sprite when
 * the data has no image. Selection is tracked only in m_is_selected, which OnSelected and
 * OnDeselected flip and SetData reapplies. No animation or color change is driven from here, and
 * OnInteracted completes at once.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_BasicImagePicker : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
		private IMachMenuButtonDisplayable m_data;
		/// <summary>
		/// Survives SetData calls, so new data keeps the entry's previous selection.
		/// </summary>
		private bool m_is_selected = false;

		[SerializeField] Image image_display = null;
		[SerializeField] Sprite display_for_missing_image = null;

		#region  State Management

		void set_state_to_disabled()
        {
        }

        void set_state_to_selected()
        {
			m_is_selected = true;
        }

        void set_state_to_deselected()
        {
			m_is_selected = false;
        }

		#endregion

		#region List Data Setter
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;
				image_display.sprite = m_data.GetImage();
			// A null sprite from the data is replaced by display_for_missing_image, so missing
			// data alone never leaves the Image blank unless that placeholder is also unset.
			if (image_display.sprite == null)
			{
				image_display.sprite = display_for_missing_image;
			}

			if (m_data.IsEnabled())
			{
				if (m_is_selected)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_deselected();
				}
			}
			else
			{
				set_state_to_disabled();
			}

			// Visibility comes from the data whether or not it is enabled.
			this.gameObject.SetActive(m_data.IsVisible());
		}
		public void InitVisuals(DORNEMEXAnimationSystem anim_sys)
		{
		}
		#endregion

		#region List Data Provider Implementation

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected();
		}

        /// <summary>
        /// Ends immediately, so a caller waiting on it continues in the same step.
        /// </summary>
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

		#endregion
	}
} // end of namespace
