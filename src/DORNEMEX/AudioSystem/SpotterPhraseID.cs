/*
 * Identifiers for spotter phrases; the implicit values run from 0 to 69, then explicit ranges
 * follow.
 */
namespace DORNEMEX.AudioSystem {
	public enum SpotterPhraseID {
		SP_NONE,

		SP_CAR_LEFT,
		SP_CAR_RIGHT,
		SP_CAR_BOTH,
		SP_CLEAR_LEFT,
		SP_CLEAR_RIGHT,
		SP_CLEAR,
		SP_CLEAR_ALL,

		SP_X_CAR_LEFT,
		SP_X_CAR_RIGHT,

		SP_STILL_THERE,

		SP_STAY_LEFT,
		SP_STAY_RIGHT,
		SP_HOLD_LINE,
		SP_WATCH_IT,

		SP_GREEN_FLAG,
		SP_YELLOW_FLAG,
		SP_GREEN_FLAG_RACING,

		SP_CLEAR_OF_PITLANE,
		SP_WRONG_PITLANE,

		// Driver warnings
		SP_SLOW_DOWN,
		SP_LOW_FUEL,
		SP_WORN_TIRES,
		SP_ENGINE_DAMAGED,
		SP_RADIATOR_DAMAGED,
		SP_TIRE_BLOWN,
		SP_BRAKE_DAMAGE,
		SP_CLUTCH_FAILURE,
		SP_GRILLE_DEBRIS,
		SP_POWER_STEERING,

		// Lap times
		SP_BEST_LAP_EVER,
		SP_BEST_LAP,
		SP_LAST_LAP,
		SP_TWO_TO_GO,
		SP_FIVE_TO_GO,
		SP_TEN_TO_GO,
		SP_TWENTY_TO_GO,
		SP_HALF_WAY,

		SP_WON,
		SP_TOP_FIVE,
		SP_TOP_TEN,
		SP_TOP_TWENTY,

		SP_BAD_FINISH,

		SP_DONE_QUALIFY,
		SP_QUALIFY_LAP,

		SP_GOT_LEAD,
		SP_LOST_LEAD,

		SP_PITTING_CAR,
		SP_LEADER_IS_PITTING,
		SP_X_IS_PITTING,

		SP_PITS_ARE_OPEN,
		SP_PITS_ARE_CLOSED, 

		SP_RESTART_IS_IMMINENT,

		SP_BLACK_FLAG,

		SP_WRONG_WAY,

		SP_GO,
		SP_GETSET,
		SP_GETREADY,

		SP_HERE_COME_LAPPED_CARS,

		SP_PACECAR_LEAVING_TRACK,
		SP_PACECAR_ENTERING_TRACK,

		SP_X_HAS_CRASHED,
		SP_THERES_A_WRECK_X,
		SP_THERES_A_SPIN_X,

		/// <summary>
		/// The pre and post fuzz phrases fill values 64 to 69.
		/// </summary>
		SP_PRE_FUZZ1,
		SP_PRE_FUZZ2,
		SP_PRE_FUZZ3,

		SP_POST_FUZZ1,
		SP_POST_FUZZ2,
		SP_POST_FUZZ3,

		//This range should be maintained
		//Just a bunch of cars
		SP_CAR_FIRST = 70,  //maintained
		/// <summary>
		/// The inclusive range 70 to 113 holds 44 car values, and only its two ends have names.
		/// </summary>
		SP_CAR_LAST = 113,  //maintained

		// This is where road course stuff starts (turns on 1 - 4)
		SP_TURN1=114,
		SP_TURN2=115,
		SP_TURN3=116,
		SP_TURN4=117,

		SP_CAR_LEFT_ROAD_COURSE = 118,
		SP_CAR_RIGHT_ROAD_COURSE = 119,
		SP_CLEAR_LEFT_ROAD_COURSE = 120,
		SP_CLEAR_RIGHT_ROAD_COURSE = 121,

		SP_STAY_LEFT_ROAD_COURSE = 122,
		SP_STAY_RIGHT_ROAD_COURSE = 123,

		// NEW (STW)
		SP_STAGE_WON = 124,
		SP_STAGE_TOP_FIVE = 125,
		SP_STAGE_TOP_TEN = 126,

		// NEW
		SP_STAGE_OUTSIDE_TOP_TEN = 127,

		SP_GOAL_ACHIEVED = 128,

		/// <summary>
		/// Implicit after SP_GOAL_ACHIEVED = 128, so SP_MAX is 129.
		/// </summary>
		SP_MAX   
	}
}
