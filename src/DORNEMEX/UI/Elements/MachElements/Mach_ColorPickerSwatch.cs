/*
 * Shows one color choice as a plain color swatch or, when flagged, as a rainbow or hair-tone
 * swatch. SetData chooses which swatch objects are active from the data's two flags before any
 * enabled check, so disabled entries still show their swatch. Selection is only a flag that
 * OnSelected and OnDeselected flip and SetData reapplies.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_ColorPickerSwatch : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
		private IMachMenuButtonDisplayable m_data;
		private bool m_is_selected = false;

		[SerializeField] Image color_swatch = null;
		[SerializeField] GameObject rainbow_swatch = null;
		[SerializeField] GameObject hairtone_swatch = null;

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
				// The color is written even when the plain swatch ends up hidden.
				color_swatch.color = m_data.GetColor();
				// The plain swatch shows only when both flags are false. GetBool turns on the
				// rainbow swatch and GetBool2 the hair-tone swatch; when both are true, those two
				// are active together.
				color_swatch.gameObject.SetActive(m_data.GetBool() == false && m_data.GetBool2() == false);

				rainbow_swatch.SetActive(m_data.GetBool());

				hairtone_swatch.SetActive(m_data.GetBool2());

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

			// Visibility comes from the data regardless of the enabled branch.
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
        /// Finishes immediately; there is no interaction effect.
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
