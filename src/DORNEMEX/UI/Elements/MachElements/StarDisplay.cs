/*
 * Fills a row of star images with filled, player-filled or empty sprites from rank counts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class StarDisplay : MonoBehaviour
	{
		[SerializeField] private Image[] m_ordered_stars;

		/// <summary>
		/// Stars before index rank are filled: with five stars, rank 3 fills indexes 0–2 and
		/// empties 3–4, and rank 0 or less empties them all.
		/// </summary>
		public void SetStars(int rank)
		{
			for(int i = 0; i < m_ordered_stars.Length; ++i)
			{
				m_ordered_stars[i].sprite = i < rank ? MachStyleSupplier.teamRankingFilled : MachStyleSupplier.teamRankingEmpty;
			}
		}

		/// <summary>
		/// With five stars, team 2 and player 4 give indexes 0–1 filled, 2–3 player-filled and 4
		/// empty. A player rank at or below the team rank falls back to the team rank alone.
		/// </summary>
		public void SetStars(int teamRank, int playerRank)
		{
			if (playerRank <= teamRank)
			{
				SetStars(teamRank);
				return;
			}

			for (int i = 0; i < m_ordered_stars.Length; ++i)
			{
				if (i >= playerRank)
				{
					m_ordered_stars[i].sprite = MachStyleSupplier.teamRankingEmpty;
				}
				else if (i >= teamRank)
				{
					m_ordered_stars[i].sprite = MachStyleSupplier.teamRankingPlayerFilled;
				}
				else
				{
					m_ordered_stars[i].sprite = MachStyleSupplier.teamRankingFilled;
				}
			}

		}
	}
}
