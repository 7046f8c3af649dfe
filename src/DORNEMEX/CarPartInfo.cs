/*
 * Static description of a car part type, which CarPart looks up by id. It holds a name, a
 * department, a rank up to RANK_MAX, durability and repair rate on a 1 to 5 scale, a brand and
 * per-condition performance values.
 */
using System;

namespace DORNEMEX {
	public class CarPartInfo {
		public CarPartId id;
		public string name;
		public DORNEMEX.GameState.TeamDepartmentType partType;
		public int rank;
		/// <summary>
		/// Index 0 is used at full condition and later indexes as condition drops; the array is
		/// stored as passed, not copied.
		/// </summary>
		public int [] performanceValues;
		public int conditionMax;
		public int durability; // DURABILITY_MIN = 1, DURABILITY_MAX = 5
		public int repairRate; // REPAIR_RATE_MIN = 1, REPAIR_RATE_MAX = 5;
		public CarPartBrand brand;

		public const int DURABILITY_MIN = 1;
		public const int DURABILITY_MAX = 5;
		public const int REPAIR_RATE_MIN = 1;
		public const int REPAIR_RATE_MAX = 5;
		public const int RANK_MAX = 3;

		public CarPartInfo() {
		}

		public CarPartInfo( CarPartId car_part_id, String n, int r, DORNEMEX.GameState.TeamDepartmentType part_type, int [] performance_vals, int condition_max, int dur, int repair_rate, CarPartBrand car_part_brand ) {
			id = car_part_id;
			name = n;
			rank = r;
			partType = part_type;
			performanceValues = performance_vals;
			conditionMax = condition_max;
			durability = dur;
			repairRate = repair_rate;
			brand = car_part_brand;
		}
	}
}
