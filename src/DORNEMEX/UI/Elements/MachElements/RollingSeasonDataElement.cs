/*
 * Holds one track's points and finish for a rolling season list, or a blank disabled entry.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class RollingSeasonDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_title;
		private int m_points;
		private int m_finish;

		/// <summary>
		/// Placeholder entry: finish -1 marks no result, and m_is_enabled, inherited from the base,
		/// is cleared.
		/// </summary>
		public RollingSeasonDataElement()
		{
			m_id = "BLANK";
			m_title = "BLANK";
			m_points = 0;
			m_finish = -1;
			m_is_enabled = false;
		}

		public RollingSeasonDataElement(string track_name,
		                                int points,
		                                int finish)
		{
			// The id joins track and finish, so "Oval" finishing 3 gives "Oval3".
			m_id = track_name + finish;
			m_title = track_name;
			m_points = points;
			m_finish = finish;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetTitle()
		{
			return m_title;
		}

		public override int GetInt()
		{
			return m_points;
		}

		public override int GetInt2()
		{
			return m_finish;
		}
	} // RollingSeasonDataElement
} // DORNEMEX
