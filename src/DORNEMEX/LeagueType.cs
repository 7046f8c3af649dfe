/*
 * Four leagues; INVALID shares MAX's value of 4, outside the valid values 0 to 3.
 */
namespace DORNEMEX {
	public enum LeagueType {
		CUP,
		XFINITY,
		TRUCK,
		DIRT,

		MAX,
		INVALID = MAX,
	}
}
