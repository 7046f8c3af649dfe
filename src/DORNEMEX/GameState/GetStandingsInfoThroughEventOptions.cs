/*
 * Chooses whether standings through an event include the final one.
 */
namespace DORNEMEX.GameState {

	public enum GetStandingsInfoThroughEventOptions {
		EXCLUDE_FINAL_EVENT,
        INCLUDE_FINAL_EVENT
	}
}
