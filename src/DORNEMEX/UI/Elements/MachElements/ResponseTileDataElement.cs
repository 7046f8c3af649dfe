/*
 * Stores an id, driver name, head shot and team name for a response tile. A second constructor
 * also passes the enabled, selectable and visible flags to the base class.
 */
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class ResponseTileDataElement : AMachListDataElement
	{
		private int m_id;
		private Sprite m_head_shot;
		private string m_driver_name;
		private string m_team_name;

		public ResponseTileDataElement(int id,
		                               string driver_name,
		                               Sprite head_shot,
                                   string team_name)
		{
			m_id = id;
			m_head_shot = head_shot;
			m_driver_name = driver_name;
			m_team_name = team_name;
		}

		public ResponseTileDataElement(int id,
		                               string driver_name,
		                               Sprite head_shot,
		                               string team_name,
		                               bool is_enabled,
		                               bool is_selectable,
		                               bool is_visible) :
		base(is_enabled,
		     is_selectable,
		     is_visible)
		{
			m_id = id;
			m_head_shot = head_shot;
			m_driver_name = driver_name;
			m_team_name = team_name;
		}

		/// <summary>
		/// Joins the id, name and team without separators, so 7, "Racer", "Team" gives
		/// "7RacerTeam".
		/// </summary>
		public override string GetId()
		{
			return m_id.ToString() + m_driver_name + m_team_name;
		}

		public override string GetTitle()
		{
			return m_driver_name;
		}

		public override UnityEngine.Sprite GetImage()
		{
			return m_head_shot;
		}

		/// <summary>
		/// The team name is exposed as the subheading and the driver name as the title.
		/// </summary>
		public override string GetSubHeading()
		{
			return m_team_name;
		}

    } // ResponseTileDataElement
} // DORNEMEX
