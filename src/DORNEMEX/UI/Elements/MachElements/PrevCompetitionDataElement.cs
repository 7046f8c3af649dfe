/*
 * Carries one previous competition's title, date range, rank image, place and race time for a list
 * row, read through the shared getters.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class PrevCompetitionDataElement : AMachListDataElement
	{
		private string m_title;
		private string m_date_range;
		private Sprite m_rank_image;
		private int m_rank_place;
		private string m_race_time;

		public PrevCompetitionDataElement(string title, 
        
		                                  string date_range,
		                                  Sprite rank_logo, 
        
		                                  int rank_place,
		                                  string race_time)
		{
			init(title,
			     date_range,
			     rank_logo, 
               
			     rank_place,
			     race_time);
		}

		/// <summary>
		/// Builds an empty placeholder whose only value is the place, set to index. Its id is then
		/// just the padded index, so index 4 gives "04".
		/// </summary>
		public PrevCompetitionDataElement(int index)
		{
			init(string.Empty,
			     string.Empty,
			     null,
			     index,
			     string.Empty);
		}
        
		private void init(string title,
		                  string date_range,
		                  Sprite rank_logo,
		                  int rank_place,
		                  string race_time)
		{
			m_title = title;
			m_date_range = date_range;
			m_rank_image = rank_logo;
			m_rank_place = rank_place;
			m_race_time = race_time;
		}
        
		/// <summary>
		/// The place is padded to at least two digits. Title "Cup" with place 3 gives "Cup03", and
		/// place 12 gives "Cup12".
		/// </summary>
		public override string GetId()
		{
			return m_title + m_rank_place.ToString("00");
		}

		public override string GetTitle()
		{
			return m_title;
		}
        
		public override string GetSubHeading()
		{
			return m_date_range;
		}
		
		public override Sprite GetImage()
		{
			return m_rank_image;
		}
		
		/// <summary>
		/// GetInt carries the place and GetLabel the race time.
		/// </summary>
		public override int GetInt()
		{
			return m_rank_place;
		}
        
		public override string GetLabel()
		{
			return m_race_time;
		}

	} // PrevCompetitionDataElement
} // DORNEMEX
