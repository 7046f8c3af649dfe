/*
 * Plain inputs of a momentum calculation: momentum, finish position, rank and league.
 */
namespace DORNEMEX.Game {
	public struct CalcMomemntumParams {
		public int momentum;
		public int finishPos;
		public int rank;
		public LeagueType league;
	}
}
