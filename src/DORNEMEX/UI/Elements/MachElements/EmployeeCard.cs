/*
 * Fills an employee card from an IMachMenuButtonDisplayable with a name, a headshot and three stat
 * readouts (engine, aero, suspension), each shown as "current" or "current/max". Each stat group
 * is faded unless its flag is set. A list calls SetData to load the card, then OnSelected and
 * OnDeselected as focus moves. Selection is kept only in m_is_selected, and the enabled,
 * selectable and visible queries are passed through to the stored data, so SetData must run before
 * any other interface call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class EmployeeCard
	: AMachVisual
	, IMachListable<IMachMenuButtonDisplayable>
	, IMGIAnimatable
	{
		[SerializeField] private Image m_headshot_image;
		[SerializeField] private GameObject m_unassigned_tag;
		[SerializeField] private TextMeshProUGUI m_name;
		[SerializeField] private CanvasGroup m_engine_display;
		[SerializeField] private CanvasGroup m_aero_display;
		[SerializeField] private CanvasGroup m_suspension_display;
		[SerializeField] private TextMeshProUGUI m_engine_stat;
		[SerializeField] private TextMeshProUGUI m_aero_stat;
		[SerializeField] private TextMeshProUGUI m_suspension_stat;
		[SerializeField] private Image m_engine_color_rect;
		[SerializeField] private Image m_aero_color_rect;
		[SerializeField] private Image m_suspension_color_rect;
		[SerializeField] private Animator m_button_animator;
		/// <summary>
		/// When set, SetData takes the regular state instead of restoring selection, so the card
		/// acts as a static display.
		/// </summary>
		[SerializeField] private bool display_only;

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

		/// <summary>
		/// Clears selection; a card whose data has become disabled goes through the disabled state
		/// first.
		/// </summary>
		private void set_state_to_deselected()
		{
			if (!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}

			m_is_selected = false;
		}

		/// <summary>
		/// Kept across SetData calls, so reloading data restores the card's existing focus state.
		/// </summary>
		private bool m_is_selected;
		private IMachMenuButtonDisplayable m_data;

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				m_name.text = m_data.GetTitle();

				m_unassigned_tag.SetActive(false);

				// A null image leaves the previous headshot sprite in place.
				if (m_data.GetImage() != null)
				{
					m_headshot_image.sprite = m_data.GetImage();
				}

				string str;

				//load stats
				str = m_data.GetInt().ToString();//current

				// A negative max means no max is shown: current 3 with max 5 gives "3/5", and with
				// max -1 gives "3".
				if (m_data.GetInt5() >= 0)//max is >=0
				{
					str += "/" + m_data.GetInt5().ToString();
				}

				m_engine_stat.text = str;

				//load stats
				str = m_data.GetInt2().ToString();//current

				if (m_data.GetInt6() >= 0)//max is >=0
				{
					str += "/" + m_data.GetInt6().ToString();
				}

				m_aero_stat.text = str;

				//load stats
				str = m_data.GetInt3().ToString();//current

				if (m_data.GetInt7() >= 0)//max is >=0
				{
					str += "/" + m_data.GetInt7().ToString();
				}

				m_suspension_stat.text = str;

				m_engine_color_rect.color = MachStyleSupplier.junkColor;
				m_aero_color_rect.color = MachStyleSupplier.junkColor;
				m_suspension_color_rect.color = MachStyleSupplier.junkColor;

				// A stat whose flag is false stays on screen but faded to 8% alpha.
				m_engine_display.alpha = m_data.GetBool2() ? 1.0F : 0.08F;
				m_aero_display.alpha = m_data.GetBool3() ? 1.0F : 0.08F;
				m_suspension_display.alpha = m_data.GetBool4() ? 1.0F : 0.08F;

				// Selection is re-applied from m_is_selected after the refresh, unless the card is
				// display-only.
				if (display_only)
				{
					set_state_to_regular();
				}
				else if (m_is_selected)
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
				// Disabled data skips every text and image update, so the card keeps whatever it
				// last showed.
				set_state_to_disabled();
			}

			// Visibility is set last and apart from the enabled check, so a disabled card can
			// still be shown.
			this.gameObject.SetActive(m_data.IsVisible());
		}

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
			return (m_data.IsEnabled());
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
		{
			return (m_data.IsSelectable());
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
		{
			return (m_data.IsVisible());
		}
	}
}
