/*
 * Shared helpers that turn a player's record into an AI speed rating; subclasses implement
 * GetEffectiveSpeedRating and chain the protected steps. Ratings move between two scales: an index
 * 0..20 into m_rating_conversions, and that table's values, which the helpers mostly handle with
 * 85 subtracted. Several steps read cumulative records for player index 0 through
 * GSProxy.playerState. calc_increase adds random variation through UnityEngine.Random.
 */
using DORNEMEX.Game;
using System;
using UnityEngine;

namespace DORNEMEX.GameState
{
	public abstract class ASpeedRatingRetriever : ISpeedRatingRetriever
	{
		/// <summary>
		/// 21 entries, index 0..20, values rising from 92 to 105; minus 85 they span 7..20.
		/// </summary>
		protected int[] m_rating_conversions = new int[] { 92, 93, 94, 95, 96, 97, 97, 98, 98, 98, 99, 99, 99, 100, 101, 102, 103, 103, 104, 104, 105 };
		protected ASpeedRatingRetriever()
		{
		}
		public abstract int GetEffectiveSpeedRating(int rating, int[] recent_ratings, TrackSettingsConfig.AIFactorType difficulty_choice, bool is_qualifying, bool is_forced, bool is_super_speedway, int current_base_rating);

		protected int calc_fake_rating_from_previous_track_ratings(int rating, bool is_qualifying, int current_base_rating)
		{
			DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
			TrackId track_id = hub.GetEventInfo().track.id;
			int avg_rating = GSProxy.playerState.GetAverageRatingAtAllTracksAcrossLeagues(0); // In this game it means 0..20 range of the speed ratings, but where 0 is a min value failsafe, if this game used the speed ratings without bonuses.
			int flat_out_rating = current_base_rating;

			// A zero average falls back to the settings' defaultRating.
			if (avg_rating == 0)
			{
				avg_rating = get_default_rating();
			}
			if (flat_out_rating > 0)
			{
				// Example: base 12 and average 10 give 12; base 8 and average 10 give (8+10)/2 = 9
				// by integer division; a base of 0 or less uses the average.
				rating = flat_out_rating > avg_rating ? flat_out_rating : (flat_out_rating + avg_rating) / 2;
			}
			else
			{
				rating = avg_rating;
			}

			if (is_qualifying)
			{
				// When qualifying, the result is never below the base rating.
				rating = DORNEMEXMath.iMax(rating, flat_out_rating);
			}

			rating -= Mathf.RoundToInt(rating * 0.0f);
			rating -= 85;
			return rating;
		}
		protected int calc_qualify_rating(int rating, bool is_super_speedway)
		{
			int penalty_increase = 0;
			// Super speedway thresholds work out to 17 (-10), 14 (-5) and 12 (-2). Example: rating
			// 15 gets -5, then 15 plus 1..3 gives 11..13.
			if (is_super_speedway)
			{
				// Is qual, so make a bit tougher.
				if (rating >= m_rating_conversions[15] - 85)
				{
					penalty_increase = -10;
				}
				else if (rating >= m_rating_conversions[10] - 85)
				{
					penalty_increase = -5;
				}
				else if (rating >= m_rating_conversions[5] - 85)
				{
					penalty_increase = -2;
				}
				else
				{
					penalty_increase = 0;
				}
			}
			// Table index 6 minus 85 is 12, so ratings of 12 or less always gain exactly 1.
			int raised_rating = (rating <= m_rating_conversions[6] - 85) ? rating + 1 : rating + calc_increase();
			return (raised_rating) + (penalty_increase);
		}
		int calc_increase()
		{
			// Integer Range excludes 100, so k is 0..99: +1 at 10%, +2 at 30%, +3 at 60%.
			int k = UnityEngine.Random.Range(0, 100);
			if (k < 10)
			{
				return 1;
			}
			else if (k < 40)
			{
				return 2;
			}
			else
			{
				return 3;
			}
		}
		protected int convert_rating_new_to_old(int rating)
		{
			// Out-of-range indexes are pinned: 25 becomes 20 and returns 20; -3 becomes 0 and
			// returns 7.
			rating = clamp(0, m_rating_conversions.Length - 1, rating);
			return m_rating_conversions[rating] - 85;
		}
		int clamp(int min, int max, int val)
		{
			int clamped = DORNEMEXMath.iMin(max, val);
			return DORNEMEXMath.iMax(min, clamped);
		}
		int calc_recent_rating(int[] recent_ratings)
		{
			int sum = 0;
			for (int i = 0; i < recent_ratings.Length; ++i)
			{
				sum += recent_ratings[i];
			}
			// An empty array yields 0 instead of dividing by zero.
			int avg_rating = recent_ratings.Length > 0 ? sum / recent_ratings.Length : 0;
			return avg_rating;
		}


		protected int calc_difficulty_rating(int rating, TrackSettingsConfig.AIFactorType difficulty_choice)
		{
			/* New way: lower rating == better car */
			return rating;
		}

		/// <summary>
		/// Fewer than 5 total races leaves the rating unchanged. Otherwise the top-ten ratio picks
		/// the change: above 0.8 is +1, above 0.6 is 0, above 0.4 is -2, above 0.2 is -4, else -6.
		/// Example: 6 top tens in 12 races is 0.5, giving -2.
		/// </summary>
		protected int calc_recent_finish_adjusted_rating(int rating)
		{
			// This is the most brutal penalty you can get. It's the same tables as well.
			if (GSProxy.playerState.GetPlayerTotalRacesAcrossLeagues(0) < 5.0f)
			{
				return rating;
			}

			float top_ten_ratio = (float)GSProxy.playerState.GetPlayerTotalTopTensAcrossLeagues(0) / (float)GSProxy.playerState.GetPlayerTotalRacesAcrossLeagues(0);

			if (top_ten_ratio > 0.8f)
			{
				return rating + 1; // Better car.
			}
			if (top_ten_ratio > 0.6f)
			{
				return rating;
			}
			else if (top_ten_ratio > 0.4f)
			{
				return rating + -2;
			}
			else if (top_ten_ratio > 0.2f)
			{
				return rating + -4;
			}
			return rating + -6;
		}
		int ISpeedRatingRetriever.GetOldRating(int new_rating)
		{
			// Values of 85 or more are shifted down first: 97 becomes index 12, which returns 99.
			int idx = new_rating >= 85 ? new_rating - 85 : new_rating;
			return m_rating_conversions[idx];
		}
		int get_default_rating()
		{
			return GSProxy.playerState.GetSettingsData().defaultRating;
		}
	}
}
