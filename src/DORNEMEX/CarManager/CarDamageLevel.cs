/*
 * Three damage grades from light to heavy; MAX equals 3.
 */
namespace DORNEMEX.CarManager {

    public enum CarDamageLevel {
		LIGHT,
		MEDIUM,
		HEAVY,
		MAX
	}
}
