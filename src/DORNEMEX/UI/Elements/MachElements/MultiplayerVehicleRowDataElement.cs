/*
 * Holds one multiplayer vehicle row's values and hands them out through the shared list-element
 * getters. Both constructors store the same four values through init. The longer one also passes
 * enabled, selectable and visible flags to the base class, while the shorter one uses the base's
 * parameterless constructor.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class MultiplayerVehicleRowDataElement : AMachListDataElement
	{
		private string m_driver_name;
		private Sprite m_driver_car_num;
		private Sprite m_league_logo;
		private string m_series_name;

		public MultiplayerVehicleRowDataElement(string driver_name,
		                                        Sprite car_num,
		                                        Sprite league_logo,
		                                        string series_name)
		{
			init(driver_name,
			     car_num,
			     league_logo,
			     series_name);
		}

		public MultiplayerVehicleRowDataElement(string driver_name,
		                                        Sprite car_num,
		                                        Sprite league_logo,
		                                        string series_name,
		                                        bool is_enabled,
		                                        bool is_selectable,
		                                        bool is_visible) :
		base(is_enabled,
		     is_selectable,
		     is_visible)
		{
			init(driver_name,
			     car_num,
			     league_logo,
			     series_name);
		}

		private void init(string driver_name,
		                  Sprite car_num,
		                  Sprite league_logo,
		                  string series_name)
		{
			m_driver_name = driver_name;
			m_driver_car_num = car_num;
			m_league_logo = league_logo;
			m_series_name = series_name;
		}

		/// <summary>
		/// The driver name doubles as the id, so two rows with the same name share an id.
		/// </summary>
		public override string GetId()
		{
			return m_driver_name.ToString();
		}

		public override string GetTitle()
		{
			return m_driver_name;
		}

		/// <summary>
		/// Image slot one is the league logo and slot two the car-number sprite. GetLabel carries
		/// the series name.
		/// </summary>
		public override Sprite GetImage()
		{
			return m_league_logo;
		}

		public override Sprite GetImage2()
		{
			return m_driver_car_num;
		}

		public override string GetLabel()
		{
			return m_series_name;
		}

	} // MultiplayerVehicleRowDataElement
} // DORNEMEX
