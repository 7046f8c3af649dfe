/*
 * Shows one vehicle entry in a multiplayer list: driver name, car number image, league logo and
 * series name. SetData only stores the data and tracks the selection. Update rewrites all four
 * widgets from the stored data every frame and shows placeholders while no data is set. The league
 * the row stands for is set in the inspector and read through GetLeague, independent of the data.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Types;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class MultiplayerVehicleRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		#region Serialized Fields
		[SerializeField]
		private TextMeshProUGUI m_series_name;
		[SerializeField]
		private TextMeshProUGUI m_driver_name;
		[SerializeField]
		private Image m_driver_car_num_image;
		[SerializeField]
		private Image m_league_logo;

		[SerializeField]
		private LeagueType m_league;
		#endregion Serialized Fields

		#region Member Variables
		private IMachMenuButtonDisplayable m_data;
		private bool m_is_selected;
		#endregion Member Variables

		#region Private Functions
		/// <summary>
		/// The state methods change no visuals here. They only keep m_is_selected, which SetData
		/// checks when it rebinds data.
		/// </summary>
		private void set_state_to_regular()
		{
			m_is_selected = false;
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
		}

		private void set_state_to_disabled()
		{
		}

		private void set_visuals_from_data(bool is_data_valid)
		{
			if (is_data_valid == true)
			{
				m_driver_name.text = m_data.GetTitle();
				m_driver_car_num_image.sprite = m_data.GetImage2();
                m_league_logo.sprite    = m_data.GetImage();
                // The label gets a fixed suffix, so a label of "Pro" becomes "Pro Series".
                m_series_name.text      = m_data.GetLabel() + " Series";
                
            }
            else
			{
                // Placeholders shown until SetData has been called. The sprites are cleared so
                // that no old image stays.
                m_driver_name.text = "--";
                m_driver_car_num_image.sprite = null;
                m_league_logo.sprite = null;
                m_series_name.text = "--";
            }
		}

		private void OnAwake()
		{
			set_state_to_regular();
		}

		private void Update()
		{
			set_visuals_from_data(m_data != null);
		}
		#endregion Private Functions

		#region Protected Functions
		#endregion Protected Functions

		#region IMachListable Interface
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled() == true)
			{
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
				// Disabled data leaves the selection flag as it was.
				set_state_to_disabled();
			}

			gameObject.SetActive(m_data.IsVisible());
		}

		public LeagueType GetLeague()
		{
			return m_league;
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
			if (m_data.IsEnabled() == true)
			{
				set_state_to_regular();
			}
			else
			{
				set_state_to_disabled();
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
		#endregion IMachListable Interface
	}
}
