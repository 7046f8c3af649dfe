/*
 * Jingle genres; None is 0 and MAX is 9, one past Misc.
 */
namespace DORNEMEX.AudioSystem {
	public enum JingleCategory {
		None,
		Rock,
		Country,
		HipHop,
		Pop,
		Electronic,
		Disco,
		Funk,
		Misc,

		MAX
	}
}
