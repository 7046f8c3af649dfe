/*
 * Shows one driver in a multiplayer entry list: position, season total, car number image, name,
 * lap time, start position, and AI and chat icons. The list supplies an IMachMenuButtonDisplayable
 * through SetData, which fills every widget once and then styles the row. OnSelected and
 * OnDeselected switch between the regular and selected text colors and show or hide a selection
 * bar. Nothing updates per frame, so the row changes only when SetData or a selection call
 * arrives. The selection flag survives SetData, so a refreshed row keeps its highlight.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Types;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class MultiplayerEntryListDriverRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		#region Serialized Fields
		[SerializeField]
		private TextMeshProUGUI m_position;
		[SerializeField]
		private TextMeshProUGUI m_rolling_season_total;
		[SerializeField]
		private Image m_car_num;
		[SerializeField]
		private Image m_arrow;
		[SerializeField]
		private TextMeshProUGUI m_user_name;
		[SerializeField]
		private GameObject m_ai_icon;
		[SerializeField]
		private GameObject m_chat_icon;
		[SerializeField]
		private GameObject[] m_lap_and_start_display_items;
		[SerializeField]
		private GameObject m_not_applicable_display;
		[SerializeField]
		private TextMeshProUGUI m_lap_time;
		[SerializeField]
		private TextMeshProUGUI m_start_position;
		[SerializeField]
		private GameObject m_selection_bar;
		#endregion Serialized Fields

		#region Member Variables
		/// <summary>
		/// Set by set_state_to_selected and cleared only by set_state_to_deselected.
		/// set_state_to_regular leaves it alone, so SetData can rebind data without losing the
		/// selection.
		/// </summary>
		private bool m_is_selected;
		private IMachMenuButtonDisplayable m_data;
		#endregion Member Variables

		#region Private Functions
		private void set_state_to_regular()
		{
			m_position.color					= MachStyleSupplier.verticalListTextColor;
			m_rolling_season_total.color		= MachStyleSupplier.verticalListTextColor;
			m_lap_time.color					= MachStyleSupplier.verticalListTextColor;
			m_start_position.color				= MachStyleSupplier.verticalListTextColor;
			m_user_name.color					= MachStyleSupplier.verticalListTextColor;
			m_arrow.color                       = MachStyleSupplier.verticalListTextColor;
            m_selection_bar.SetActive(false);
		}

		private void set_state_to_disabled()
		{
			set_state_to_regular();
		}

		private void set_state_to_selected()
		{
			m_position.color				= MachStyleSupplier.verticalListSelectedTextColor;
			m_rolling_season_total.color	= MachStyleSupplier.verticalListSelectedTextColor;
			m_lap_time.color				= MachStyleSupplier.verticalListSelectedTextColor;
			m_start_position.color			= MachStyleSupplier.verticalListSelectedTextColor;
			m_user_name.color				= MachStyleSupplier.verticalListSelectedTextColor;
			m_arrow.color                   = MachStyleSupplier.verticalListSelectedTextColor;
			m_selection_bar.SetActive(true);

			m_is_selected = true;
		}

		/// <summary>
		/// A disabled row also gets the regular colors, because set_state_to_disabled just forwards
		/// to set_state_to_regular.
		/// </summary>
		private void set_state_to_deselected()
		{
			if (m_data.IsEnabled() == false)
			{
				set_state_to_disabled();
			}
			else
			{
				set_state_to_regular();
			}

			m_is_selected = false;
		}

		/// <summary>
		/// Turns a zero-based index into an ordinal string, passing 0 on as 1 and 4 as 5. Negative
		/// values mean no position and give an empty string.
		/// </summary>
		private string entry_list_ordinal(int num)
		{
			if (num < 0)
				return string.Empty;

			return StringUtil.MakeOrdinalString(num + 1);
		}

		#endregion Private Functions

		#region Protected Functions
		#endregion Protected Functions

		#region IMachListable Interface
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// Every part is first shown or hidden by the enabled flag. The enabled branch below
			// then overrides several of these with data-specific choices, so this block must stay
			// ahead of it.
			m_ai_icon.SetActive(m_data.IsEnabled());
			m_chat_icon.SetActive(m_data.IsEnabled());
			m_position.gameObject.SetActive(m_data.IsEnabled());
			m_rolling_season_total.gameObject.SetActive(m_data.IsEnabled());
			m_car_num.gameObject.SetActive(m_data.IsEnabled());
			m_lap_time.gameObject.SetActive(m_data.IsEnabled());
			m_start_position.gameObject.SetActive(m_data.IsEnabled());
			m_not_applicable_display.SetActive(m_data.IsEnabled());
			foreach (GameObject lap_and_start_item in m_lap_and_start_display_items)
				lap_and_start_item.SetActive(m_data.IsEnabled());
			m_user_name.gameObject.SetActive(m_data.IsEnabled());

			if (m_data.IsEnabled() == true)
			{
				m_position.text                     = entry_list_ordinal(m_data.GetInt());
				// A negative total leaves the label empty: -1 gives an empty string, while 12
				// gives "12".
				m_rolling_season_total.text         = m_data.GetInt2() >= 0 ? m_data.GetInt2().ToString() : string.Empty;
				// Hidden when the data has no sprite, which overrides the blanket activation
				// above.
				m_car_num.gameObject.SetActive(m_data.GetImage() != null);
				m_car_num.sprite                    = m_data.GetImage();
				m_user_name.text                    = m_data.GetTitle();
				// GetBool2 marks an AI entry. It shows the AI icon and the not-applicable display
				// and hides the lap and start items, so only one of the two groups is visible.
				m_ai_icon.SetActive(				m_data.GetBool2());

				foreach (GameObject lap_and_start_item in m_lap_and_start_display_items)
					lap_and_start_item.SetActive(!m_data.GetBool2());
				m_not_applicable_display.SetActive(m_data.GetBool2());

				m_lap_time.text                     = m_data.GetSubHeading();
				m_start_position.text               = entry_list_ordinal(m_data.GetInt3());
				m_chat_icon.SetActive(				m_data.GetBool3());

				if (m_is_selected == true)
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

			// Visibility is applied last and independently of the enabled state.
			gameObject.SetActive(m_data.IsVisible());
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
		#endregion IMachListable Interface
	}
}
