/*
 * Four tire positions, front pair first; MAX equals 4.
 */
namespace DORNEMEX.CarManager {

	public enum TireNames {
		FRONT_LEFT,
		FRONT_RIGHT,
		BACK_LEFT,
		BACK_RIGHT,
		MAX
	}
}
