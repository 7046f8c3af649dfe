/*
 * Three manufacturer models numbered 0–2, plus a MAX sentinel.
 */
namespace DORNEMEX.CarManager {

	public enum CarModel {
		FORD,
		CHEVY,
		TOYOTA,
		MAX,
		/// <summary>
		/// Shares the value 3 with MAX, so PACE_CAR == CarModel.MAX is true.
		/// </summary>
		PACE_CAR = MAX,
	}
}
