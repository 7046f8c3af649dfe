/*
 * Three car makes valued 0–2, like CarManager.CarModel but without MAX.
 */
namespace DORNEMEX.DriverData {

	public enum CarModel {
        FORD,
        CHEVY,
        TOYOTA,
    }
}
