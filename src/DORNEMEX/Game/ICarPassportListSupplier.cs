/*
 * Supplies a CarPassport per car index and the racing car count.
 */
namespace DORNEMEX.Game {

	public interface ICarPassportListSupplier {
		CarPassport GetPassport( int car );
		int			GetRacingCarCount();
	}

}
