using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A championship card: title, series name (GetLabel), the small-bar flag (GetBool), the place
	/// (GetInt, 0 for none), races run and races in all (GetInt2, GetInt3) and the series logo.
	/// </summary>
	public class MachChampionshipListDataElement : AMachListDataElement
	{
		private string m_title;
		private string m_series_name;
		private bool m_use_small_bar;
		private int m_place;
		private int m_race_count;
		private int m_race_total;
		private Sprite m_logo;
		private string m_id;

		public MachChampionshipListDataElement(string title, string series_name, bool use_small_bar, int place, int race_count, int race_total, Sprite logo, string id)
		{
			m_title = title;
			m_series_name = series_name;
			m_use_small_bar = use_small_bar;
			m_place = place;
			m_race_count = race_count;
			m_race_total = race_total;
			m_logo = logo;
			m_id = id;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetTitle()
		{
			return m_title;
		}

		public override string GetLabel()
		{
			return m_series_name;
		}

		public override bool GetBool()
		{
			return m_use_small_bar;
		}

		public override int GetInt()
		{
			return m_place;
		}

		public override int GetInt2()
		{
			return m_race_count;
		}

		public override int GetInt3()
		{
			return m_race_total;
		}

		public override Sprite GetImage()
		{
			return m_logo;
		}
	}
}
