/*
 * Track categories for career track upgrades, SHORT (0) to FLAT (5).
 */
namespace DORNEMEX.GameState {

	public enum CareerTrackUpgradeType {
		SHORT,
		SPEEDWAY,
		SUPER_SPEEDWAY,
		ROAD,
		BANKED,
		FLAT
	}
}
