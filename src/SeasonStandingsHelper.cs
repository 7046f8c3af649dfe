/*
 * Turns the season standing state into display rows. Rows are sorted by chase order while the
 * player is in the chase and by points otherwise. Each row gets its car's number sprite and is
 * converted into DriverStandingsInfo with a one-based position. The chase variant keeps only the
 * current bracket's drivers. Static helpers also expose the player's position, the elimination
 * count and the last bracket index above the cutoff.
 */
using System;
using UnityEngine;
using DORNEMEX.Game;
using DORNEMEX.GameState;

public class SeasonStandingsHelper {
	public class DriverStandingsInfo {
		public int position;
		public string number;
		public Sprite numTexture;
		public string driver;

		public int wins;
		public int plusMinusPoints;
		public int championshipPoints;
		public int playoffPoints;
		public bool advancing;
	} // DriverStandingsInfo

	private const int MAX_DRIVERS_IN_SEASON = 40;

	/// <summary>
	/// Wins, plus/minus and advancing follow the chase state. In the chase they come from the
	/// current bracket; otherwise wins are season totals, plusMinusPoints stays 0 and advancing
	/// stays false.
	/// </summary>
	private static DriverStandingsInfo get_driver_standing(int position, SPParticipantStandingsDisplayRow standings_info) {
		DriverStandingsInfo info = new DriverStandingsInfo();
		info.position = (position + 1);

		var stateStandingProv = JalvoTixMaster.GetGlobal().GetSeasonStandingState();

		info.driver = standings_info.driverName;
		info.number = standings_info.driverNumber;
		info.numTexture = standings_info.driverNumberImg;
		info.wins = ( stateStandingProv.IsPlayerInChase() == true ? standings_info.winsInCurrentBracket : standings_info.winTotal );
		info.championshipPoints = standings_info.championshipPoints;
		info.playoffPoints = standings_info.unappliedPlayoffPoints;
		info.advancing = false;

		if( stateStandingProv.IsPlayerInChase() == true) {
			info.plusMinusPoints = standings_info.plusMinus;
			info.wins = standings_info.winsInCurrentBracket;
			info.advancing = standings_info.advancing;
		}

		return info;
	}

	private static DriverStandingsInfo[] get_standings( DORNEMEX.GameState.SPParticipantStandingsDisplayRow[] standings_infos ) {
		var res = new DriverStandingsInfo[standings_infos.Length];
		for ( int i =0; i< standings_infos.Length; i++) {
			 res[i] = get_driver_standing(i, standings_infos[i] );
		}
		return res;
	}

	/// <summary>
	/// Returns the last index above the elimination line, or -1 outside the chase; with 16 bracket
	/// drivers and 4 eliminations it is 16 - 1 - 4 = 11.
	/// </summary>
	private static int get_chase_cutoff_index() {
		var stateStandingProv =  JalvoTixMaster.GetGlobal().GetSeasonStandingState();
		if (stateStandingProv.IsPlayerInChase() == true) {
			return stateStandingProv.SeasonGetCurrentBracketTotalDrivers() - 1 - stateStandingProv.GetEliminationCount();
		}

		return -1;
	}

	private static int get_chase_cuttoff_thresh( DORNEMEX.GameState.ISPParticipantStandingsInfo[] standings_infos  ) {
		int ccutidx = get_chase_cutoff_index() ;
		// Reads the points of the driver at the cutoff index, or returns -1 when there is no
		// cutoff.
		return (ccutidx >= 0 ? standings_infos[ccutidx].championshipPoints : -1);
	}

	private static int find_car_idx_from_participant_id( ParticipantId participant_id) {
		var carlist = CarList.GetGlobal();
		// Searches the car list in order; -1 means no car carries that participant id.
		for(int car=0;car<carlist.Count();car++) {
			if(carlist[car].passport.participant_id==participant_id) {
				return car;
			}
		}
		return -1;
	}

	private static DORNEMEX.GameState.SPParticipantStandingsDisplayRow[] get_participant_standings_info() {
		var stateStandingProvider =  JalvoTixMaster.GetGlobal().GetSeasonStandingState();

		var standingInfo = stateStandingProvider.IsPlayerInChase() == true ? stateStandingProvider.GetChaseSortedStandings() : stateStandingProvider.GetPointsSortedStandings();

		for(int idx =0;idx< standingInfo.Length;idx++) {
			var carlist = CarList.GetGlobal();
			int carIdx = find_car_idx_from_participant_id(standingInfo[idx].participantId);
			// Rows whose participant has no matching car keep their existing number image.
			if( carIdx >= 0 ) {
				CarPassport rPassport = carlist[carIdx].passport;
				var carAppearance = DORNEMEX.CarAppearanceManager.GetCarAppearance(rPassport.appearance_id);
				standingInfo[idx].driverNumberImg = carAppearance.car_number_sprite;
			}
		}

		return standingInfo;
	}

	public static DriverStandingsInfo[] MakeSeasonStandings() {
		return get_standings(get_participant_standings_info());
	}

	public static DriverStandingsInfo[] MakeChaseStandings() {
		var gameMaster = JalvoTixMaster.GetGlobal();
		var stateStandingProvider =  gameMaster.GetSeasonStandingState();

		var standingInfoArray = get_participant_standings_info();

		// Resizing to the bracket's driver count keeps only the leading chase-sorted rows, for
		// example the first 12 of 40 for a 12-driver bracket.
		Array.Resize<SPParticipantStandingsDisplayRow>(ref standingInfoArray, stateStandingProvider.SeasonGetCurrentBracketTotalDrivers() );

		return get_standings(standingInfoArray);
	}

	public static int GetPlayerPos() {
		var stateStandingProvider = JalvoTixMaster.GetGlobal().GetSeasonStandingState();
		// Gives the bracket position in the chase and the points position otherwise; callers add 1
		// for display.
		return ( stateStandingProvider.IsPlayerInChase() == true ? stateStandingProvider.GetPlayerBracketPos() : stateStandingProvider.GetPlayerPointsPos() );
	}


	public static int GetNumDriversToEliminate() {
		var stateStandingProv = JalvoTixMaster.GetGlobal().GetSeasonStandingState();
		return stateStandingProv.GetEliminationCount();
	}

	public static int GetChaseCutoffIdx() {
		return get_chase_cutoff_index();
	}
} // SeasonStandingsHelper
