/*
 * Pairs a car part's static info with a price and an integer brand value.
 */
namespace DORNEMEX {
	public class CarPartSeriesInfo {
		public CarPartInfo info;
		public int price;
		public int brand;

		public CarPartSeriesInfo() {
		}

		public CarPartSeriesInfo( CarPartInfo car_part_info, int p, int b ) {
			info = car_part_info;
			price = p;
			brand = b;
		}
	}
}
