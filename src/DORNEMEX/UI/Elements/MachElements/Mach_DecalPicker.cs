/*
 * Shows one decal choice as an image, using a serialized no-decal sprite when the data supplies
 * none. SetData sets the sprite, hides the DLC tag and scrim, and then reapplies the remembered
 * selection flag and the data's visibility. OnSelected and OnDeselected only flip that flag, and
 * OnInteracted finishes at once.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_DecalPicker : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
		private IMachMenuButtonDisplayable m_data;
		private bool m_is_selected = false;

		[SerializeField] Image decal_swatch = null;
		[SerializeField] Sprite no_decal = null;
		[SerializeField] GameObject m_dlc_tag = null;
		[SerializeField] GameObject m_dlc_scrim = null;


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

        /// <summary>
        /// Tag and scrim are toggled together, so they are always shown or hidden as a pair.
        /// </summary>
        void set_as_dlc(bool is_dlc)
        {
            m_dlc_tag.SetActive(is_dlc);
            m_dlc_scrim.SetActive(is_dlc);
        }

		#endregion

		#region List Data Setter
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;
				decal_swatch.sprite = m_data.GetImage();
                // Called with false on every SetData, so the DLC tag and scrim are hidden for any
                // data passed in.
                set_as_dlc(false);
			// A null sprite from the data shows the no_decal sprite instead.
			if (decal_swatch.sprite == null)
			{
				decal_swatch.sprite = no_decal;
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

			// Visibility follows the data whether or not it is enabled.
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
