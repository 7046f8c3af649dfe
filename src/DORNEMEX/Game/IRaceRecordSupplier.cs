/*
 * Per-car race record lookups keyed by car index. GetCarByPlace maps a place back to a car, and
 * GetMostLedLaps takes no car.
 */
namespace DORNEMEX.Game {

	public interface IRaceRecordSupplier {
		int		GetLapsLedByCar( int car );
		int		GetMostLedLaps();
		int		GetPlaceByCar(int car);
		int		GetLapsAccruedByCar(int car);
		int		GetLapsDownByCar( int car );
		float   GetRaceTimeByCar(int car);
		int     GetCarByPlace(int place);
	}

}
