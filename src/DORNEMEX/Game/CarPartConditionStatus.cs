/*
 * Car part wear grades from CPCS_EXCELLENT (0) down to CPCS_WORN_OUT (3).
 */
namespace DORNEMEX.Game {

	public enum CarPartConditionStatus {
        CPCS_EXCELLENT,
		CPCS_FAIR,
		CPCS_POOR,
		CPCS_WORN_OUT
	}
}
