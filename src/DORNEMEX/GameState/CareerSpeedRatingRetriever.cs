/*
 * Gives AI speed ratings in career mode from the chosen AI difficulty and the league of the next
 * career event, not from the ratings passed in. A fixed rating for the difficulty plus a
 * per-league adjustment is shifted down by the EASY baseline. For qualifying, the result is then
 * passed through calc_qualify_rating from the base class.
 */
using DORNEMEX;

namespace DORNEMEX.GameState {
	public class CareerSpeedRatingRetriever : ASpeedRatingRetriever, ISpeedRatingRetriever {
		private const int DIRT_ADJUSTMENT = -1;
		private const int TRUCK_ADJUSTMENT = -1;
		private const int XFINITY_ADJUSTMENT = 0;
		private const int CUP_ADJUSTMENT = 1;

		private const int EASY = 85;
		private const int NORMAL = 95;
		private const int HARD = 100;
		private const int EXPERT = 102;
		private const int LEGEND = 107;

		public CareerSpeedRatingRetriever() {
		}

		/// <summary>
		/// Uses the league of the next career event; any league not listed gets the Xfinity
		/// adjustment of 0.
		/// </summary>
		private int get_league_speed_adjustment() {
			ICareerProgress cp = GSProxy.gameState.GetCareerProgress();
			LeagueType lt = cp.GetLeagueTypeForNextEvent();
			switch ( lt ) {
				case LeagueType.CUP:
					return CUP_ADJUSTMENT;
				case LeagueType.TRUCK:
					return TRUCK_ADJUSTMENT;
				case LeagueType.XFINITY:
					return XFINITY_ADJUSTMENT;
				case LeagueType.DIRT:
					return DIRT_ADJUSTMENT;
				default:
					return XFINITY_ADJUSTMENT;
			}
		}

		private int clamp( int min, int max, int val ) {
			int p1 = DORNEMEXMath.iMin( max, val );
			return DORNEMEXMath.iMax( min, p1 );
		}

		/// <summary>
		/// An AI factor not listed returns -1, which after the EASY shift gives -86 in Xfinity.
		/// </summary>
		private int get_career_difficulty() {
			TrackSettings.Data tsd = GSProxy.gameState.GetTrackSettingsData();

			switch ( tsd.aiFactor ) {
				case TrackSettingsConfig.AIFactorType.EASY:
					return EASY;
				case TrackSettingsConfig.AIFactorType.NORMAL:
					return NORMAL;
				case TrackSettingsConfig.AIFactorType.HARD:
					return HARD;
				case TrackSettingsConfig.AIFactorType.EXPERT:
					return EXPERT;
				case TrackSettingsConfig.AIFactorType.LEGEND:
					return LEGEND;
			}

			return -1;
		}

		public override int GetEffectiveSpeedRating( int rating, int [] recent_ratings, TrackSettingsConfig.AIFactorType difficulty_choice, bool is_qualifying, bool is_forced, bool is_super_speedway, int current_base_rating ) {
			// HARD in Cup gives 100+1=101, which becomes 16 after subtracting EASY. EASY in Truck
			// gives 84, which becomes -1. The other parameters are not used here.
			int rating1 = get_career_difficulty() + get_league_speed_adjustment();

			rating1 -= EASY; // this accounts for our player rating being lower than the indexed rating set for the track (because of how the track AI factor actually works)
			if ( is_qualifying ) {
				rating1 = calc_qualify_rating( rating1, is_super_speedway );
			}

			return rating1;
		}
	}
}
