/*
 * Fills a sponsor-interest card from a bound item. It shows sponsor and brand sprites, two cash
 * values, a discount only when positive, current and achieved markers, a locked or unlocked icon
 * and a showcase line. All content is written once in SetData, and no per-frame update follows.
 * The list's selection calls only change m_is_selected, which SetData reads to pick its selection
 * branch.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class SponsorInterestCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		[SerializeField] private Image m_sponsor_image;
		[SerializeField] private GameObject m_achieved_display;
		[SerializeField] private GameObject m_current_display;
		[SerializeField] private Image m_locked_image;
		[SerializeField] private Image m_unlocked_image;
		[SerializeField] private TextMeshProUGUI m_per_race_value;
		[SerializeField] private TextMeshProUGUI m_signing_bonus_value;
		[SerializeField] private GameObject m_discount_display;
		[SerializeField] private TextMeshProUGUI m_discount_value;
		[SerializeField] private Image m_brand_logo;
		[SerializeField] private TextMeshProUGUI m_showcase_value;

		[SerializeField] private bool m_is_displayonly;

		private bool m_is_selected = false;
		private IMachMenuButtonDisplayable m_data;

		private void set_state_to_regular()
		{
		}

		private void set_state_to_disabled()
		{
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
		}

		private void set_state_to_deselected()
		{
			if(!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}

			m_is_selected = false;
		}

		#region Interface
		#pragma warning disable CS0109

		/// <summary>
		/// Public as well as serving the interface, so code holding the concrete card can bind data
		/// without casting to IMachListable.
		/// </summary>
		public void SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if(m_data.IsEnabled())
			{
				m_sponsor_image.sprite = m_data.GetImage();
				m_brand_logo.sprite = m_data.GetImage2();

				m_per_race_value.text = DORNEMEX.Utility.StringUtil.MakeCashString(m_data.GetInt());
				m_signing_bonus_value.text = DORNEMEX.Utility.StringUtil.MakeCashString(m_data.GetInt2());
				// The discount is a whole percent: a GetInt3 of 15 shows "15% off", and 0 or less
				// hides the whole discount display on the next line.
				m_discount_value.text = m_data.GetInt3() + "% off";
				m_discount_display.gameObject.SetActive(m_data.GetInt3() > 0);

				// GetBool2 drives three displays together: true shows the unlocked icon and the
				// achieved marker, and false shows only the locked icon.
				m_current_display.SetActive(m_data.GetBool());
				m_locked_image.gameObject.SetActive(!m_data.GetBool2());
				m_unlocked_image.gameObject.SetActive(m_data.GetBool2());

				m_achieved_display.SetActive(m_data.GetBool2());

				m_showcase_value.text = m_data.GetSubHeading();

				// GetBool3 dims both lock icons and the showcase text to the disabled colour, and
				// otherwise uses the normal tile text colour. Both branches set all three, so a
				// rebind never keeps an earlier tint.
				if(m_data.GetBool3())
				{
					m_locked_image.color = MachStyleSupplier.tileDisabledTextColor;
					m_unlocked_image.color = MachStyleSupplier.tileDisabledTextColor;
					m_showcase_value.color = MachStyleSupplier.tileDisabledTextColor;
				}
				else
				{
					m_locked_image.color = MachStyleSupplier.tileTextColor;
					m_unlocked_image.color = MachStyleSupplier.tileTextColor;
					m_showcase_value.color = MachStyleSupplier.tileTextColor;
				}

				if(m_is_selected)
				{
					set_state_to_selected();
				}
				else if(m_is_displayonly)
				{
					set_state_to_regular();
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
