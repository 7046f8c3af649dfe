namespace DORNEMEX {
	/// <summary>
	/// based on AwardData.AwardType, all achievements that you want to record
	/// should clearly map onto the database requirements of that enum
	/// use the AwardData system to look up the Awards when NotifyAchievementCompleted()
	/// comes through.
	/// </summary>
	public enum AwardType {
		/// <summary>
		/// Values are fixed from zero in order; reordering would change which stored achievement
		/// each value maps to.
		/// </summary>
		WIN_RACE = 0,

		WIN_TEN_RACES,
		WIN_TWENTY_FIVE_RACES,
		WIN_FIFTY_RACES,
		WIN_SEVENTY_FIVE_RACES,
		WIN_ONE_HUNDRED_RACES,
		WIN_TWO_HUNDRED_RACES,

		COMPLETE_FULL_RACE,
		WIN_FULL_RACE,

		RACE_ALL_TRACKS,

		SPLIT_SCREEN_CHAMP,
		SPLIT_SCREEN_CHAMP_4_RACE,

		CREATE_CHARACTER,
		CUSTOM_CAR_CREATED,

		SEASON_FINISH_TRUCK,
		SEASON_FINISH_XFINITY,
		SEASON_FINISH_CUP,

		SEASON_WIN_TRUCK,
		SEASON_WIN_XFINITY,
		SEASON_WIN_CUP,

		CAREER_FINISH_ONE_SEASON,
		CAREER_FINISH_FIVE_SEASONS,
		CAREER_FINISH_TEN_SEASONS,

		CAREER_SIGN_WITH_TRUCK,
		CAREER_SIGN_WITH_XFINITY,

		CAREER_SIGN_WITH_CUP,

		FIRST_CAREER_WIN,
		EARN_A_LOT_OF_MONEY,
		FIRST_PART_PURCHASE,

		RACE_MULTIPLAYER,
		TEN_MULTIPLAYER_RACES,
		WIN_MULTIPLAYER_RACE,
		TEN_MULTIPLAYER_WINS,

		/// <summary>
		/// Marks the end of the first block; entries after it have values above MAX, so loops
		/// bounded by MAX skip them.
		/// </summary>
		MAX,

		// new PS4 version
		WIN_ALL_DIRT_TRACKS,
		WIN_ALL_ROAD_TRACKS,
		WIN_ALL_SHORT_TRACKS,
		WIN_ALL_SPEEDWAY_TRACKS,
		WIN_ALL_SUPERSPEEDWAY_TRACKS,

		SEASON_WIN_TRUCK_CHAMPIONSHIP,
		SEASON_WIN_XFINITY_CHAMPIONSHIP,
		SEASON_WIN_CUP_CHAMPIONSHIP,

		CAREER_TRUCK_PLAYOFFS,
		CAREER_XFINITY_PLAYOFFS,
		CAREER_CUP_PLAYOFFS,

		CAREER_MAX_CHASSIS,
		CAREER_MAX_EMPLOYEES,
		CAREER_MAXED_DEPARTMENTS,

		/// <summary>
		/// Stays earned when firing someone leaves only one employee who still meets it.
		/// </summary>
		CAREER_MAXED_EMPLOYEE,   // A Multiple use case.  If firing someone results in them being the only employee to meet this requirement, then don't reset.
		FIRST_EMPLOYEE_TRAINED,
		EMPLOYEE_STAT_MAXED,

		CAREER_SINGLE_DEPARTMENT_MAXED,
	}

	/// <summary>
	/// platform achievements.
	/// </summary>
	public interface IPlatAchievements {
		/// <summary>
		/// Looks up the award through AwardData when an achievement completes.
		/// </summary>
		void NotifyAchievementCompleted(AwardType ach);
	}
}
