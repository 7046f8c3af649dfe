/*
 * Represents one owned car part that stores only its id and current condition. Every other value
 * is looked up on each call by searching TeamDataLibrary's car part infos for a matching id. When
 * no info matches, each getter returns a fixed fallback instead of failing. Condition maps to an
 * index into the info's performance values, which drives both performance skill and condition
 * status. Displayed durability combines durability, repair rate and rank on a 1 to 10 scale.
 */
using System;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;

namespace DORNEMEX.Game {
	[System.Serializable]
	public class CarPart {
		public CarPartId id;
		public int condition;     /// Used as 1-based indexing

		public const int CONDITION_MIN = 1;

		public CarPart() {
		}

		/// <summary>
		/// A new part starts at its info's condition maximum, or at CONDITION_MIN if the id has no
		/// info.
		/// </summary>
		public CarPart( CarPartId cp_id ) {
			id = cp_id;
			condition = get_condition_max();
		}

		private CarPartInfo get_car_part_info() {
			CarPartInfo cpi1 = Array.Find( TeamDataLibrary.GetCarPartInfos(), cpi => cpi.id == id );
			return cpi1;
		}

		private int get_condition_max() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.conditionMax : CarPart.CONDITION_MIN;
		}

		/// <summary>
		/// Splits the condition range into equal steps, with index 0 best. With conditionMax 10 and
		/// 4 values, the step is 10/3. Condition 10 gives ceil(2.7)=3 and index 0, condition 4
		/// gives ceil(0.9)=1 and index 2, and condition 1 gives index 3. The bound keeps
		/// out-of-range conditions on a valid index.
		/// </summary>
		private int calc_performance_idx( CarPartInfo car_part_info, int given_condition ) {
			int performance_max = DORNEMEXMath.iMax( car_part_info.performanceValues.Length - 1, 0 );
			int den = DORNEMEXMath.iMax( performance_max, 1 );
			float condition_increment = (float)car_part_info.conditionMax/(float)den;
			int idx = performance_max - Mathf.CeilToInt( (given_condition - 1)/condition_increment );
			return DORNEMEXMath.iBound( idx, 0, performance_max );
		}

		private CarPartConditionStatus calc_car_part_condition_status( int given_condition ) {
			CarPartInfo cpi1 = get_car_part_info();
			if ( cpi1 == null ) {
				return CarPartConditionStatus.CPCS_EXCELLENT; // If we get a NULL value we don't want the condition status to read/be poor
			}

			int idx = calc_performance_idx( cpi1, given_condition );
			// The status is the performance index cast to the enum, so status order follows the
			// order of the performance values.
			return (CarPartConditionStatus)(idx);
		}

		private int invert_repair_rank( int rank ) {
			// Reverses the 1 to 5 scale: 1 becomes 5 and 5 becomes 1.
			return 5 - rank + CarPartInfo.DURABILITY_MIN;
		}

		/// <summary>
		/// For durability 3, repair rate 2 and rank 2: 3*2+2=8, plus 3*(4-1)+2=11, total 19, and
		/// 19/3=6. Best inputs (5, 1, 3) give 30/3=10, matching GetDurabilityMax. Worst inputs (1,
		/// 5, 1) give 2/3=0, which is raised to 1.
		/// </summary>
		private int calculate_display_durability( int durability, int repair_rate, int rank ) {
			// Adding rank since they are, in effect, different parts; within the simulation, rank is polled for independently
			int val = 0;
			val = CarPartInfo.RANK_MAX*( durability - 1 ) + rank;
			val += CarPartInfo.RANK_MAX*( invert_repair_rank( repair_rate )- 1 ) + rank;
			return DORNEMEXMath.iBound( val/CarPartInfo.RANK_MAX, CarPartInfo.DURABILITY_MIN, 10 );
		}

		////// Public interface
		public TeamDepartmentType GetPartType() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.partType : TeamDepartmentType.TDT_ENGINE;
		}

		public int GetPerformanceSkill() {
			CarPartInfo cpi1 = get_car_part_info();
			if ( cpi1 == null ) {
				return 0;
			}

			int idx = calc_performance_idx( cpi1, this.condition );
			return cpi1.performanceValues[idx];
		}

		public int GetMaxPerformanceSkill() {
			CarPartInfo cpi1 = get_car_part_info();
			if ( cpi1 == null ) {
				return 0;
			}

			// Index 0 is the value used at full condition.
			return cpi1.performanceValues[0];
		}

		public String GetName() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.name : String.Empty;
		}

		public int GetRank() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.rank : 1;
		}

		public int GetConditionMax() {
			return get_condition_max();
		}

		public CarPartConditionStatus GetCarPartConditionStatus() {
			return calc_car_part_condition_status( this.condition );
		}

		public CarPartConditionStatus CalculateCarPartConditionStatus( int given_condition ) {
			return calc_car_part_condition_status( given_condition );
		}

		public int GetDurability() {
			CarPartInfo cpi1 = get_car_part_info();
			if ( cpi1 == null ) {
				return 0;
			}

			return calculate_display_durability( cpi1.durability, cpi1.repairRate, cpi1.rank );
		}

		public int GetDurabilityMax() {
			return 10;
		}

		public int GetRepairRate() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.repairRate : 0;
		}

		public CarPartBrand GetBrand() {
			CarPartInfo cpi1 = get_car_part_info();
			return cpi1 != null ? cpi1.brand : CarPartBrand.BUDGET;
		}
	}
}
