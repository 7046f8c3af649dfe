/*
 * Separates UI display cars (0) from simulation cars (1).
 */
namespace DORNEMEX.CarManager {

	public enum MngrCarType {
		UI_CAR,
		SIM_CAR
	}
}
