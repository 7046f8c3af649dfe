/*
 * Carries an untyped data object together with the hot seat scheduler, team manager, incentive
 * factory and list, sponsor manager and per-league facility bundle.
 * ICareerPlayerStateController.LoadExtraData takes this bundle.
 */
namespace DORNEMEX.GameState {

	using DORNEMEX.Game;

	public struct CPS_ExtraDataParams {
		public object                               data;
        public HotSeatScheduler                     hot_seat_scheduler;
        public TeamManager                          team_manager;
        public IncentiveFactory                     incentive_factory;
        public IIncentiveList                       incentive_list;
        public SponsorManager                       sponsor_manager;
		public LeagueBundle<TeamFacility>			team_facility_bundle;
	}

}
