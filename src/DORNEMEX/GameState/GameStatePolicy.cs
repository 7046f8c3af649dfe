/*
 * Flags for how game state is handled, covering speed-rating adjustment, intro movies, narration
 * and race intros, saving results, loading screens, stage qualifying, race stories and name
 * plates, plus a PQRSetting. The static using on Settings lets PQRSetting be named unqualified.
 */
namespace DORNEMEX.GameState {

	using static Settings;

	public struct GameStatePolicy {
		public bool shouldAdjustSpeedRatingBasedOnUpgrades;
		public bool canRecordFirstTrackRating;
		public bool shouldPlayRaceIntroMovie;
		public bool shouldSaveRaceResults;
		public bool shouldUseDefaultLoadingScreen;
		public bool shouldAllowStageQualifying;
		public bool shouldPlayRaceIntro;
		public bool allowRaceStories;
		public bool shouldPlayRaceNarrationIntro;
		public bool useCustomNamePlate;

		public PQRSetting pqrSetting;
	}
}
