namespace DORNEMEX
{
	// NOTE: there is now a corresponding TutorialType enum in the BAZ Tutorial Messages svelte system.
	// Both indexes must match.
	public enum TutorialType
	{
		/// <summary>
		/// Values are indexes shared with an outside list, so adding entries only at the end keeps
		/// them matched.
		/// </summary>
		MESSAGES,
		INCENTIVES,
		CHOOSE_CAR,
		FACILITIES,
		TEAM_PICKS,
		HOT_SEAT_COMPLETE,
		PURCHASE_CAR,
		EMPLOYEE_MANAGEMENT,
		CAR_PART,
		EMPLOYEE_TRAINING,
		WORK_PLAN,
		WORK_PLAN_2,
		WORK_PLAN_3,
		AWARD_MOMENTUM,
		REPUTATION,
		GARAGE_SETUP,
		SPECIAL_OFFER,
		VIDEO_TOP_TEN,
		VIDEO_FIRST_WIN,
		VIDEO_3_WINS,
		VIDEO_WELCOME_305,
		VIDEO_WELCOME_410,
		VIDEO_FIRST_410_WIN,
		VIDEO_FIRST_CHAMPIONSHIP,
		VIDEO_FIRST_410_CHAMPIONSHIP,
		VIDEO_SECOND_410_CHAMPIONSHIP,
		VIDEO_TEN_WINS,
		VIDEO_25_WINS,
		VIDEO_FIFTY_WINS,
		VIDEO_ONE_HUNDRED_WINS,
		VIDEO_BAD_LUCK_SLUMP,
		VIDEO_BAD_FINISH
    };
}
