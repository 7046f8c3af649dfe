/*
 * Shows one tournament series entry. With a logo, it shows the active display, the title and the
 * "remaining" text; without one, it shows the inactive display and blank text. Every state change
 * ends in set_logo_style, which colours the logo only when the entry is both selected and active.
 * Otherwise the logo is drawn in grayscale, and unselected logos are faded.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TournamentSelectVerticalButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		[SerializeField]
		private TextMeshProUGUI m_series_title;
		[SerializeField]
		private TextMeshProUGUI m_minutes_left;
		[SerializeField]
		private Image m_series_logo;
		[SerializeField] private GameObject m_active_display;
		[SerializeField] private GameObject m_inactive_display;
		private bool m_is_selected = false;
		/// <summary>
		/// True only when the last enabled data had an image; disabled data leaves it unchanged.
		/// </summary>
		private bool is_active;
		private IMachMenuButtonDisplayable m_data;

		private void set_state_to_regular()
		{
			set_logo_style();
		}

		private void set_state_to_disabled()
		{
			set_logo_style();
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
			set_logo_style();
		}

		/// <summary>
		/// The inner regular or disabled call styles the entry while m_is_selected is still true.
		/// The flag is then cleared and the style applied again, and that last call decides the
		/// look.
		/// </summary>
		private void set_state_to_deselected()
		{
			if (!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}
			else
			{
				set_state_to_regular();
			}

			m_is_selected = false;
			set_logo_style();
		}

		private void set_logo_style()
		{
			// A null material returns the Image to its default material, so the logo shows its own
			// colours.
			m_series_logo.material = m_is_selected && is_active ? null : MachStyleSupplier.grayscaleUIMaterial;
			Color temp = m_series_logo.color;
			// Alpha is 1 when selected and 0.4 otherwise, and the existing RGB is kept.
			temp.a = m_is_selected ? 1.0f : 0.4f;
			m_series_logo.color = temp;
			Color text_color = m_is_selected ? MachStyleSupplier.verticalListSelectedTextColor : MachStyleSupplier.verticalListTextColor;
			m_series_title.color = text_color;
			m_minutes_left.color = text_color;
		}

		#region Interface
		#pragma warning disable CS0109

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				// A missing image marks the series inactive while it stays enabled, so its logo
				// never leaves grayscale.
				if (m_data.GetImage() != null)
				{
					m_series_logo.gameObject.SetActive(true);
					m_active_display.SetActive(true);
					m_inactive_display.SetActive(false);
					m_series_logo.sprite = m_data.GetImage();
					m_series_title.text = m_data.GetLabel();
					// A GetLabel2 of "12 min" shows "12 min remaining".
					m_minutes_left.text = m_data.GetLabel2() + " remaining";
					is_active = true;
				}
				else
				{
					m_series_logo.gameObject.SetActive(false);
					m_active_display.SetActive(false);
					m_inactive_display.SetActive(true);
					m_series_title.text = string.Empty;
					m_minutes_left.text = string.Empty;
					is_active = false;
				}
				
				if (m_is_selected)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_regular();
				}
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

		System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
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
}
