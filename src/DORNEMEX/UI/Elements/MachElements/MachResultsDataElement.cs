using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A standings or results row: the driver's name (GetTitle), place (GetSubHeading), score
	/// (GetLabel), plus/minus or wins (GetLabel2), playoff points (GetLabel3), the driver's number
	/// (GetImage), and flags for our driver (GetBool) and the red and green bars (GetBool2,
	/// GetBool3). Name and place make the id.
	/// </summary>
	public class MachResultsDataElement : AMachListDataElement
	{
		private string m_driver_name;
		private string m_place;
		private string m_score;
		private string m_plus_minus;
		private string m_playoff_points;
		private bool m_is_red_bar;
		private bool m_is_green_bar;
		private Sprite m_driver_number_image;
		private bool m_is_our_driver;

		public MachResultsDataElement(string driver_name, string place, string score, string plus_minus, string playoff_points,
			bool is_red_bar, bool is_green_bar, Sprite driver_number_image, bool is_our_driver)
		{
			m_driver_name = driver_name;
			m_place = place;
			m_score = score;
			m_plus_minus = plus_minus;
			m_playoff_points = playoff_points;
			m_is_red_bar = is_red_bar;
			m_is_green_bar = is_green_bar;
			m_driver_number_image = driver_number_image;
			m_is_our_driver = is_our_driver;
		}

		public override string GetId()
		{
			return string.Format("{0}.{1}", m_place, m_driver_name);
		}

		public override string GetTitle()
		{
			return m_driver_name;
		}

		public override string GetSubHeading()
		{
			return m_place;
		}

		public override string GetLabel()
		{
			return m_score;
		}

		public override string GetLabel2()
		{
			return m_plus_minus;
		}

		public override string GetLabel3()
		{
			return m_playoff_points;
		}

		public override Sprite GetImage()
		{
			return m_driver_number_image;
		}

		public override bool GetBool()
		{
			return m_is_our_driver;
		}

		public override bool GetBool2()
		{
			return m_is_red_bar;
		}

		public override bool GetBool3()
		{
			return m_is_green_bar;
		}
	}
}
