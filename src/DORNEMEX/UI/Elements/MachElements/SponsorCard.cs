/*
 * Fills a sponsor card from a bound item and drives its selected look through an
 * OverlapingButtonAnimationSystem. The card shows sponsor sprites, brand logos, per-race and
 * signing-bonus cash text and a discount percentage. Selection calls pass a selected or unselected
 * target to the animation system. Each frame, Update reads its zoom amount and blends the title,
 * value and background colours between their normal and selected styles. When m_is_displayonly is
 * set, Start, Update and the state setters leave the animation system alone, and the card stays a
 * static display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class SponsorCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		[SerializeField] private Image m_background;
		[SerializeField] private Image[] m_sponsor_images;
		[SerializeField] private TextMeshProUGUI[] m_titles;
		[SerializeField] private TextMeshProUGUI m_per_race_value;
		[SerializeField] private TextMeshProUGUI m_signing_bonus_value;
		[SerializeField] private TextMeshProUGUI m_discount_value;
		[SerializeField] private Image[] m_brand_logos;
		[SerializeField] private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;
		/// <summary>
		/// When true, Start, Update and the state setters skip the animation system; only
		/// OnInteracted still calls it.
		/// </summary>
		[SerializeField] private bool m_is_displayonly;

		/// <summary>
		/// Persists across SetData, so rebinding a selected card snaps it back to the selected
		/// look.
		/// </summary>
		private bool m_is_selected = false;
		private IMachMenuButtonDisplayable m_data;

		/// <summary>
		/// instant is passed through to the animation system: SetData passes true to snap on a
		/// rebind, while the list's selection changes pass false to animate.
		/// </summary>
		private void set_state_to_regular(bool instant)
		{
			if(!m_is_displayonly)
			{
				m_overlaping_button_anim_sys.SetSelected(false, instant);
			}
		}

		private void set_state_to_disabled(bool instant)
		{
			if(!m_is_displayonly)
			{
				m_overlaping_button_anim_sys.SetSelected(false, instant);
			}
		}

		private void set_state_to_selected(bool instant)
		{
			if(!m_is_displayonly)
			{
				m_overlaping_button_anim_sys.SetSelected(true, instant);
			}

			m_is_selected = true;
		}

		/// <summary>
		/// Always animates rather than snapping, and clears the flag only after the visual change
		/// is requested.
		/// </summary>
		private void set_state_to_deselected()
		{
			if(!m_data.IsEnabled())
			{
				set_state_to_disabled(false);
			}
			else
			{
				set_state_to_regular(false);
			}

			m_is_selected = false;
		}

		/// <summary>
		/// Every colour uses the same zoom amount as its blend factor. At 0 it gives the normal
		/// style and at 1 the selected style. At 0.5 the titles sit halfway between
		/// tileTitleTextColor and tileTitleSelectedTextColor.
		/// </summary>
		private void do_update()
		{
			foreach(var title in m_titles)
			{
				title.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
			}
			m_per_race_value.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
			m_signing_bonus_value.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
			m_discount_value.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
			
			m_background.color = Color.Lerp(MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());
		}

		/// <summary>
		/// Init runs once in Start, which Unity calls before the first Update reads the zoom
		/// amount.
		/// </summary>
		private void Start()
		{
			if(!m_is_displayonly)
			{
				m_overlaping_button_anim_sys.Init();
			}
		}

		private void Update()
		{
			if(!m_is_displayonly)
			{
				do_update();
			}
		}

		#region Interface
		#pragma warning disable CS0109

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// Disabled data skips every sprite and text write, so the card keeps whatever an
			// earlier binding showed.
			if(m_data.IsEnabled())
			{
				foreach(var image in m_sponsor_images)
				{
					image.sprite = m_data.GetImage();
				}

				foreach(var logo in m_brand_logos)
				{
					logo.sprite = m_data.GetImage2();
				}

				m_per_race_value.text = DORNEMEX.Utility.StringUtil.MakeCashString(m_data.GetInt());
				m_signing_bonus_value.text = DORNEMEX.Utility.StringUtil.MakeCashString(m_data.GetInt2());
				m_discount_value.text = DORNEMEX.Utility.StringUtil.MakePercentageString(m_data.GetFloatValue());

				// An already selected card snaps to selected, and a display-only card goes to
				// regular. Any other card takes the deselect path, which animates and clears the
				// flag.
				if(m_is_selected)
				{
					set_state_to_selected(true);
				}
				else if(m_is_displayonly)
				{
					set_state_to_regular(true);
				}
				else
				{
					set_state_to_deselected();
				}
			}
			else
			{
				set_state_to_disabled(true);
			}

			gameObject.SetActive(m_data.IsVisible());
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected(false);
		}

		System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			// Hands out the animation system's interaction result as the one yielded value, so the
			// code iterating this enumerator decides how to wait on it.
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
}
