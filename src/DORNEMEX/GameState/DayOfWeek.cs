/*
 * Weekdays with Monday as 0, unlike System.DayOfWeek; LENGTH equals 7.
 */
namespace DORNEMEX.GameState {
	public enum DayOfWeek {
		MONDAY,
		TUESDAY,
        WEDNESDAY,
		THURSDAY,
		FRIDAY,
		SATURDAY,
		SUNDAY,
        LENGTH
	}
}
