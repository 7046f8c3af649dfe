/*
 * Carries one track's trophy stats: single-player and multiplayer race and win counts, a
 * PerDifficultyData array and a locked flag. The track name is also the id.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TrophyRowDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_track_name;
		private int m_races;
		private int m_mp_races;
		private int m_wins;
		private int m_mp_wins;
		private PerDifficultyData[] m_pdd;
		private bool m_is_locked;

		public TrophyRowDataElement(string track_name,
		                            int races,
		                            int mp_races,
		                            int wins,
		                            int mp_wins,
		                            PerDifficultyData[] pdd,
		                            bool is_locked)
		{
			m_track_name = track_name;
			m_races = races;
			m_mp_races = mp_races;
			m_wins = wins;
			m_mp_wins = mp_wins;
			m_pdd = pdd;
			m_is_locked = is_locked;
			m_id = track_name;
		}

		/// <summary>
		/// Writes the inherited m_is_selectable after construction, the only place this class
		/// changes it.
		/// </summary>
		public void SetSelectable(bool is_selectable)
		{
			m_is_selectable = is_selectable;
		}
        
		public override string GetId()
		{
			return m_id;
		}

		public override string GetTitle()
		{
			return m_track_name;
		}

		/// <summary>
		/// Getter slots do not follow the constructor order: GetInt is races, GetInt2 wins, GetInt3
		/// multiplayer races and GetInt4 multiplayer wins.
		/// </summary>
		public override int GetInt()
		{
			return m_races;
		}

		public override int GetInt2()
		{
			return m_wins;
		}

		public override int GetInt3()
		{
			return m_mp_races;
		}

		public override int GetInt4()
		{
			return m_mp_wins;
		}

		public override bool GetBool()
		{
			return m_is_locked;
		}
        
		/// <summary>
		/// Returns the same array instance passed to the constructor, so any change to its elements
		/// shows through.
		/// </summary>
		public override PerDifficultyData[] GetPDD()
		{
			return m_pdd;
		}

	} // TrophyRowDataElement
} // DORNEMEX
