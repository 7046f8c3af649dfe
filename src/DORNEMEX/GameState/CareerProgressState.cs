/*
 * Career phases from DEACTIVATED through season and event stages to RETIRED.
 */
namespace DORNEMEX.GameState {

	public enum CareerProgressState {
        DEACTIVATED,

		PRE_CAREER,
		PRE_SEASON,
        READY_TO_RACE,
		POST_RACE,
		POST_EVENT,
		PRE_EVENT,
		POST_SEASON,
		POST_CAREER,

		RETIRED
	}
}
