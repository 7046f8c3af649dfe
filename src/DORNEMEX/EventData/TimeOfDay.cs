/*
 * Race lighting choice: DAY (0) or NIGHT (1).
 */
namespace DORNEMEX.EventData {

	public enum TimeOfDay {
		DAY,
		NIGHT
	}
}
