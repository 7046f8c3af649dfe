/*
 * Career-mode contracts. ICareerPlayerState reads the player's money, fans, momentum, teams,
 * incentives and hot seats. ICareerPlayerStateController carries the season notifications and
 * setters for the same data. ICareerProgress adds the wide career surface on top of standings and
 * anger coordination and hands out the player state through GetCareerPlayerState. IFansTracker
 * holds a fan count. Per-league members take a LeagueType, garage members add an int bay_idx, and
 * both ICareerProgress and IFansTracker pass save state as an untyped object through GetSaveData
 * and NotifyLoad.
 */
namespace DORNEMEX.GameState {

	using UnityEngine;
	using System.Collections.Generic;
	using DORNEMEX.Game;
	
	/// <summary>
	/// Player-facing read view of career state, reached through
	/// ICareerProgress.GetCareerPlayerState. AwardPracticePayout, CancelPracticePayout,
	/// SetPlayerTeamAppearance and AcceptIncentiveContract also change state.
	/// </summary>
	public interface ICareerPlayerState {
		CarAppearanceId			GetNextEventAppearance();
		Sprite					GetPlayerPic();

		//FInances
		bool					PlayerIsInLeague( LeagueType league );
		/// <summary>
		/// Hot-seat membership is asked without a league; GetHotSeatLeague names which league that
		/// is.
		/// </summary>
		bool					PlayerIsInHotSeatLeague();
		LeagueType				GetHotSeatLeague();
		
		/// <summary>
		/// Rank is per league; ICareerPlayerStateController.SetLeagueRank and GetLeagueRank take
		/// the same LeagueType.
		/// </summary>
		int						GetPlayerRank( LeagueType league );
		
		int						GetMoney();
		int						GetLifetimeEarnings();
		/// <summary>
		/// Combines two int money amounts into one int result.
		/// </summary>
		int						CalculateMoneySum(int value_a, int value_b);

		/// <summary>
		/// Award and cancel act on the practice payout, while CalcPracticeAwardPayout and
		/// GetPracticeAwardMoney return it as an int and take no league.
		/// </summary>
		void					AwardPracticePayout();
		void					CancelPracticePayout();
		int                     CalcPracticeAwardPayout();
		int						GetPracticeAwardMoney();

		int						GetFans();

		/// <summary>
		/// HasMomentum reports the condition itself, while JustGainedMomentum reports its recent
		/// onset.
		/// </summary>
		bool					HasMomentum();
		bool					JustGainedMomentum();
		
		/// <summary>
		/// Joined teams come as ITeamDisplay. The InRecentSeason variant looks the team up by
		/// league in the recent season instead of the current one.
		/// </summary>
		List<ITeamDisplay>		GetJoinedTeams();
		ITeamDisplay			GetJoinedTeamByLeague( LeagueType league_type );
		ITeamDisplay			GetJoinedTeamByLeagueInRecentSeason(LeagueType league_type);
		/// <summary>
		/// Get and Set pair for the player's car appearance in one league.
		/// </summary>
		CarAppearanceId			GetPlayerTeamAppearance(LeagueType league_type);
		void					SetPlayerTeamAppearance(LeagueType league_type, CarAppearanceId car_appearance_id);

		/// <summary>
		/// GetCurrentIncentive returns a display view, and AcceptIncentiveContract commits by
		/// IncentiveId for one league.
		/// </summary>
		IncentiveDisplay        GetCurrentIncentive(LeagueType league);
		void					AcceptIncentiveContract(IncentiveId incentive_id, LeagueType league);
        /// <summary>
        /// Goal finishing positions as ints per league, for the race and for practice or
        /// qualifying.
        /// </summary>
        int                     GetGoalPos(LeagueType league);
        int                     GetPracticeQualifyGoalPos(LeagueType league);

		HotSeatDisplay			GetActiveHotSeat();

		/// <summary>
		/// Race-time deltas as floats, one for the latest position gain and one for the latest
		/// loss.
		/// </summary>
		float					GetRecentPosUpRaceTimeDelta();
		float					GetRecentPosDownRaceTimeDelta();
	}


	/// <summary>
	/// Mutating side of player career state: season and race notifications, then hot seat, teams,
	/// money, fans, incentives, intro, sponsors and names. Here NotifyReadyToRace and
	/// NotifyStartNewSeason both return void, whereas ICareerProgress.NotifyStartNewSeason returns
	/// an IEnumerator.
	/// </summary>
	public interface ICareerPlayerStateController {
		
		// Events
		void					NotifyPrepareSeason();
		/// <summary>
		/// Takes a finished race's RaceResultsHandler with its league, the same type
		/// ISimRaceModel.GetRaceResultsHandler returns.
		/// </summary>
		void					NotifyCommitRaceResults(RaceResultsHandler race_results, LeagueType league);
		void					NotifyReadyToRace();
		void					NotifyStartNewSeason();
		void					NotifyStartPostSeason();

		// Hot Seat
		List<TeamId>			GetHotSeatExcludeTeams();
		void					ResetHotSeatExcludeTeams();
		/// <summary>
		/// Ranks are stored per league through SetLeagueRank and GetLeagueRank, and separately for
		/// the hot seat through SetHotSeatRank and GetHotSeatRank.
		/// </summary>
		void					SetLeagueRank(int rank, LeagueType league);
		int						GetLeagueRank(LeagueType league);
		void					SetHotSeatRank(int rank);
		int						GetHotSeatRank();
		IHotSeat				GetHotSeat();
		/// <summary>
		/// Records the hot seat outcome as success flag, event and int finish position.
		/// </summary>
		void					CompleteHotSeat(bool success, EventId event_id, int finish_pos);
		void					ClearRecentlyCompletedGoals();
		/// <summary>
		/// Scheduling takes an IHotSeat, GetScheduledHotSeat returns a HotSeatDisplay, and
		/// ActivateHotSeat takes no argument.
		/// </summary>
		void					SetScheduledHotSeat(IHotSeat hot_seat);
		bool					HasHotSeat();
		HotSeatDisplay			GetScheduledHotSeat();
		void					ActivateHotSeat();

		// Teams
		void					JoinTeam(TeamDisplay team, CarAppearanceId next_season_car);
		/// <summary>
		/// JoinTeam here takes a TeamDisplay and the next season car. ICareerProgress.JoinTeam
		/// instead takes a TeamId plus the persona to replace.
		/// </summary>
		void					LeaveTeam(TeamId team_id);

		/// <summary>
		/// Team picks are per-league slots; SetTeamPick and RemoveTeamPickSlot address a slot by
		/// slot_idx.
		/// </summary>
		void					AddTeamPickSlot(LeagueType league);
		List<TeamId>			GetTeamPicks(LeagueType league);
		void					SetTeamPick(LeagueType league, TeamId team_id, int slot_idx);
		void					RemoveTeamPickSlot(LeagueType league, int slot_idx);

		TeamId					GetSpecialInviteTeam(LeagueType league);
		void					SetSpecialInviteTeam(LeagueType league, TeamId team_id);

		/// <summary>
		/// Player-owned team lifecycle per league: set, activate, delete and get.
		/// </summary>
		void					SetPlayerOwnedTeamForLeague(PlayerOwnedTeam team, LeagueType league);
		void					ActivatePlayerOwnedTeamForLeague(LeagueType league);
		void					DeletePlayerOwnedTeamForLeague(LeagueType league);
		PlayerOwnedTeam			GetPlayerOwnedTeamForLeague(LeagueType league);

		// Finances
		void					AddMoney(int money);
		/// <summary>
		/// Balance changes are split into AddMoney and RemoveMoney, each taking an int;
		/// ICareerPlayerState.GetMoney reads the result.
		/// </summary>
		void					RemoveMoney(int money);

		// Fans
		void					AddFans(int fans);

		// Incentive
		void					SetIncentiveOffer(IncentiveOffer incentive_offer, LeagueType league);
		/// <summary>
		/// The offer is read separately from the Incentive itself, and CompleteIncentive takes only
		/// the league.
		/// </summary>
		IncentiveOffer			GetIncentiveOffer(LeagueType league);
		Incentive				GetIncentive(LeagueType league);
		void					CompleteIncentive(LeagueType league);

		//-------------------------------------------------------
		// Intro
		List<TeamId>			GetUnlockedHotSeatTeamIds();
		bool					IsIntroSeason();
        /// <summary>
        /// Receives the CPS_ExtraDataParams bundle and returns a bool.
        /// </summary>
        bool					LoadExtraData( CPS_ExtraDataParams p );
		CarAppearanceId			GetNextSeasonCar(LeagueType league);

		//-------------------------------------------------------
		// Sponsors
		void					SetSponsorName( LeagueType league, string sponsor_name );
		/// <summary>
		/// Sponsor name is set and read per league; AddSponsorAvailable returns a bool and the list
		/// getter yields SponsorId values.
		/// </summary>
		string					GetSponsorName(LeagueType league);
		bool					AddSponsorAvailable( LeagueType league, SponsorDisplay sponsor );
		List<SponsorId>			GetSponsorsAvailable(LeagueType league);

		//-------------------------------------------------------	
		void					SetCharacterFirstName(string first_name);
		string					GetCharacterFirstName();
		void					SetCharacterLastName(string last_name);
		string					GetCharacterLastName();

		//-------------------------------------------------------
		void						SetIntroLeague(LeagueType league);
		/// <summary>
		/// Intro league is stored with a setter and read back as a LeagueType.
		/// </summary>
		LeagueType					GetIntroLeague();
    }
	

	/// <summary>
	/// Career-wide contract that also inherits IStandingsResultsHandler and
	/// IParticipantAngerCoordinator. Its members span state, seasons, schedule, teams, garage,
	/// relations, messages, post-season, tutorials, showcases and saving.
	/// </summary>
	public interface ICareerProgress : IStandingsResultsHandler, IParticipantAngerCoordinator {

		//-------------------------------------------------------
		// Status
		CareerProgressState				GetCurrentState();
		/// <summary>
		/// Status reads: the current CareerProgressState, a CareerSummary and whether a career is
		/// in progress.
		/// </summary>
		CareerSummary					GetSummary();
		bool							IsCareerInProgress();

		//-------------------------------------------------------
		ISeasonProgress					GetSeasonProgressByLeague(LeagueType league_type);
        /// <summary>
        /// Each league offers a season progress object plus two view models and its historic
        /// seasons.
        /// </summary>
        ISeasonProgressViewModel        GetSeasonProgressViewModelByLeague(LeagueType league_type);
        ISeasonProgressPlayerViewModel  GetSeasonProgressPlayerViewModelByLeague(LeagueType league_type);
        IHistoricSeasons                GetHistoricSeasonsByLeague(LeagueType league);

		/// <summary>
		/// Participated season count and first-full-season check, per league.
		/// </summary>
		int								GetHistoricParticipatedSeasonCountByLeague(LeagueType league);
		bool							IsFirstFullSeason(LeagueType league);

		//-------------------------------------------------------
		void							SetCharacterName(string first_name, string last_name);

		//-------------------------------------------------------
		bool							IsPlayerDrivingCustomCar(LeagueType league);
		/// <summary>
		/// Player car questions for one league: custom car, appearance and garage setup
		/// availability.
		/// </summary>
		CarAppearanceId					GetPlayerCarAppearance( LeagueType league );
		bool                            IsGarageSetupAvailable( LeagueType league );
		/// <summary>
		/// Current-season counterparts of the per-league season getters, taking no league.
		/// </summary>
		ISeasonProgress                 GetCurrentSeasonProgress();
		ISeasonProgressViewModel        GetCurrentSeasonProgressViewModel();
		ISeasonProgressPlayerViewModel  GetCurrentSeasonProgressPlayerViewModel();

		//-------------------------------------------------------
		IUpgradeCollection				GetUpgrades();
		/// <summary>
		/// Returns a PhysType.DraftBuddyConfiguration for one persona.
		/// </summary>
		PhysType.DraftBuddyConfiguration	GetDraftBuddyConfiguration(PersonaId persona_id);

		//-------------------------------------------------------
		LeagueType								GetLeagueTypeForNextEvent();
		/// <summary>
		/// Leagues of the next event, the previous event and the highest joined team.
		/// </summary>
		LeagueType								GetLeagueTypeForPreviousEvent();
		LeagueType								GetLeagueTypeForHighestJoinedTeam();
		bool									ArePlayoffsActiveForAnySeason();

        //-------------------------------------------------------
        CareerStatusPacket                      GetCareerStatusPacket();

		//-------------------------------------------------------
		// CareerProgressController
		System.Collections.IEnumerator			NotifyEventComplete();
        /// <summary>
        /// This block mixes members returning System.Collections.IEnumerator, the type Unity
        /// coroutines use, with plain calls such as NotifyReadyToRace, SimRace and IsPlayerInRace.
        /// </summary>
        void                                    NotifyReadyToRace();
		System.Collections.IEnumerator			NotifyStartNewSeason();
		System.Collections.IEnumerator			NotifyPreSeasonComplete();
		void									SimRace();
		bool									IsPlayerInRace();

		//-------------------------------------------------------
		DayOfWeek								GetCurrentDay();
		int										GetCurrentWeek();
		int										GetCurrentSeasonCount();
		/// <summary>
		/// Overload of GetCurrentSeasonCount limited to one series.
		/// </summary>
		int										GetCurrentSeasonCount(LeagueType series);
		/// <summary>
		/// Next week's schedule as a list of CalendarDay entries.
		/// </summary>
		List<CalendarDay>						GetNextWeeksSchedule();

        /// <summary>
        /// Series intro path: a per-league start check, a general path check, a start notification
        /// and the intro series.
        /// </summary>
        bool                                    ShouldStartSeriesIntro(LeagueType league);
        bool                                    ShouldTakeIntroPath();
        void                                    NotifySeriesIntroStarted( LeagueType league );
        LeagueType                              GetIntroSeries();

        /// <summary>
        /// Full-season days as CalendarDay, followed by display getters for the current day,
        /// results, offers and invites.
        /// </summary>
        List<CalendarDay>                       GetAllSeasonEventDays();
        CalendarDay								GetCurrentEventDay();
        SimResultDisplay						GetSimResult();
        HotSeatOfferDisplay						GetHotSeatResult();
        IncentiveResultDisplay					GetIncentiveResult();
        RaceResultDisplay                       GetRaceResultDisplay();
        OfferDisplay							GetOffer();
        HotSeatOfferDisplay						GetHotSeatOffer();
        IncentiveOfferDisplay					GetIncentiveOffer();
		TeamInviteDisplay						GetTeamInvite();
        bool                                    JustMadeThePlayoffs();
        /// <summary>
        /// Takes the bracket's participant count.
        /// </summary>
        bool                                    JustMadeBracketX(int participant_count);
		bool									JustWonShowcase();
		bool									JustGotFirstWinInSeries(LeagueType league);


        //-------------------------------------------------------
        List<TeamSlot>							GetTeamSlots();
		/// <summary>
		/// Teams come as full, available or status lists per league, with contracts and lookups by
		/// team or event.
		/// </summary>
		List<TeamDisplay>						GetAllTeams( LeagueType league_type );
		List<TeamStatusDisplay>					GetAvailableTeams( LeagueType league_type );
		List<TeamStatusDisplay>					GetAllTeamStatuses( LeagueType league_type );
		List<TeamContractDisplay>				GetTeamContracts(LeagueType league);
		TeamDisplay								GetTeamById( TeamId team_id );
		TeamDisplay								GetTeamByEventId( EventId event_id );
		/// <summary>
		/// Joins by TeamId, naming the persona whose seat is taken and the next season car.
		/// </summary>
		void									JoinTeam(TeamId team_id, PersonaId persona_to_replace, CarAppearanceId next_season_car);
		void									LeaveTeam( TeamId team_id );

		/// <summary>
		/// Returns ITeamDisplay entries here, whereas the controller's GetTeamPicks returns TeamId
		/// values.
		/// </summary>
		List<ITeamDisplay>						GetTeamPicks(LeagueType league);
		void									SetTeamPick(LeagueType league, TeamId team_id, int slot_idx);
		bool									HasNewTeamPick(LeagueType league);

		ITeamDisplay							GetSpecialInviteTeam(LeagueType league);

		//-------------------------------------------------------
		// Player Owned Teams
		ICustomTeamLogoList						GetCustomTeamLogoList();
		/// <summary>
		/// Custom team names come as a plain string array next to a logo list.
		/// </summary>
		string[]								GetCustomTeamNameList();
		bool									CanPlayerOwnTeam();
		/// <summary>
		/// Starting a team takes name, logo, league, chassis and sponsor; continuing takes only
		/// league and sponsor.
		/// </summary>
		void									StartPlayerOwnedTeam(string team_name, CustomTeamLogoId team_logo_id, LeagueType league, TeamChassisType chassis_type, SponsorId sponsor_id);
		void                                    ContinuePlayerOwnedTeam(LeagueType league, SponsorId sponsor_id);
		ITeamDisplay							GetPlayerOwnedTeam(LeagueType league);
		bool									HasPlayerOwnedTeamInLeague(LeagueType league);
		int										GetPlayerOwnedTeamCost(LeagueType league);

        //-------------------------------------------------------
        int                                     GetReputationScore();
        /// <summary>
        /// Relations read overall, per persona, as recent lists and as rival or friend checks.
        /// </summary>
        List<RelationDisplay>                   GetCurrentRelations();
		RelationDisplay							GetCurrentRelation( PersonaId requested_driver );
        List<ResponseDisplay>                   GetRecentIncidentList();
        List<ResponseDisplay>                   GetRecentPleasantList();
        List<ResponseDisplay>					GetRecentFriendsList();
        List<ResponseDisplay>					GetRecentRivalsList();
        bool									IsRival( PersonaId driver );
		bool									IsFriend( PersonaId driver );
        int                                     GetRecentIncidentCount();
        bool                                    HadRecentIncidentofSeverity(PhysType.AIIncidentType severity);
        /// <summary>
        /// By and At variants of the rival and friend counts take a level and league; the
        /// InAnyLeague forms drop the league.
        /// </summary>
        List<ResponseDisplay>                   GetRivalsByAngerLevel(int anger_level, LeagueType league_type);
        int                                     GetRivalCountByAngerLevel(int anger_level, LeagueType league_type);
        int                                     GetRivalCountAtAngerLevel(int anger_level, LeagueType league_type);
		int										GetRivalCountByAngerLevelInAnyLeague(int anger_level);
        List<ResponseDisplay>                   GetFriendsByFriendLevel(int anger_level, LeagueType league_type);
        int                                     GetFriendCountByFriendLevel(int friend_level, LeagueType league_type);
        int                                     GetFriendCountAtFriendLevel(int friend_level, LeagueType league_type);
		int										GetFriendCountByFriendLevelInAnyLeague(int friend_level);
		/// <summary>
		/// The bool selects the rival side or the friend side before counting at a level across
		/// leagues.
		/// </summary>
		int										GetRelationshipCountAcrossAllLeaguesAtLevel(bool on_rival_side, int level);
        /// <summary>
        /// Takes a sender, series and exclusion list and returns a PersonaId.
        /// </summary>
        PersonaId                               ValidateGenericTweetSender(PersonaId sender, LeagueType series, List<PersonaId> exclusion_list);
		PhysType.AIIncidentType					GetInteractionWith(PersonaId racer);
		void									ImproveRelationship(PersonaId racer);
		/// <summary>
		/// The isMinor flag marks a lesser worsening of the relationship.
		/// </summary>
		void									WorsenRelationship(PersonaId racer, bool isMinor);

		ICareerPlayerState						GetCareerPlayerState();

		//-------------------------------------------------------
		System.Collections.IEnumerator			Activate( IGameDataProvider game_data_provider, LeagueType start_league );
		/// <summary>
		/// Activate is an IEnumerator taking the game data provider and start league; Deactivate
		/// and IsActivated complete the pair.
		/// </summary>
		void									Deactivate();
		bool									IsActivated();
		System.Collections.IEnumerator			SkipToPostSeason();
		void									FakeRace();


		//-------------------------------------------------------
		int			CalcTotalWins();
		/// <summary>
		/// Career-wide totals across nine statistics.
		/// </summary>
		int			CalcTotalChampionshipWins();
		int			CalcTotalTop5s();
		int			CalcTotalTop10s();
		int			CalcTotalTop20s();
		int			CalcTotalPoleQualifies();
		int			CalcTotalLapsCompleted();
		int			CalcTotalLapsLed();
		int			CalcTotalRaces();

		/// <summary>
		/// Per-league forms of the nine totals above, in the same order.
		/// </summary>
		int			CalcTotalWinsInLeague(LeagueType league);
		int			CalcTotalChampionshipWinsInLeague(LeagueType league);
		int			CalcTotalTop5sInLeague(LeagueType league);
		int			CalcTotalTop10sInLeague(LeagueType league);
		int			CalcTotalTop20sInLeague(LeagueType league);
		int			CalcTotalPoleQualifiesInLeague(LeagueType league);
		int			CalcTotalLapsCompletedInLeague(LeagueType league);
		int			CalcTotalLapsLedInLeague(LeagueType league);
		int			CalcTotalRacesInLeague(LeagueType league);

		//-------------------------------------------------------
		int						GetChassisCountMax();
		/// <summary>
		/// Chassis queries are per league and bay, with a track-adjusted view for one event.
		/// </summary>
		int                     GetChassisCount(LeagueType league, int bay_idx);
		ChassisDisplay[]        GetAllChassis(LeagueType league, int bay_idx);
		ChassisDisplay[]        GetAllTrackAdjustedChassis(LeagueType league, int bay_idx, EventId event_id);
		void                    UpdateChassisForRace();
		/// <summary>
		/// Race chassis can be set explicitly or auto-picked; GetRaceChassis takes no league or
		/// bay.
		/// </summary>
		void					SetRaceChassis(LeagueType league, int bay_idx, TeamChassisType chassis_type);
		void					AutoPickRaceChassis(LeagueType league, int bay_idx);
		TeamChassisType			GetRaceChassis();
		ChassisDisplay[]        GetAllPurchaseableChassis(LeagueType league, int bay_idx);
		ChassisDisplay[]        GetAllInitialPurchaseableChassis(LeagueType league);
		TeamChassisType			GetPreferredChassisType(LeagueType league, IEventInfo event_info);
		List<ITrackInfo>		GetTracksByPreferredChassisType(LeagueType league, TeamChassisType chassis_type);

		//-------------------------------------------------------
		int						GetBayCount(LeagueType league);
		/// <summary>
		/// Bay count and the player's bay index give the bay_idx values used by garage members.
		/// </summary>
		int						GetPlayerBayIndex(LeagueType league);
		FacilityDisplay			GetFacility(LeagueType league);
		int						GetFacilityUpgradeCost(LeagueType league);
		int						GetInitialFacilityUgradeCost(LeagueType league);
		/// <summary>
		/// A facility upgrade names the chassis to add to the bay.
		/// </summary>
		void					UpgradeFacility(LeagueType league, int bay_idx, TeamChassisType chassis_to_add );

		//-------------------------------------------------------
		int						GetDepartmentQualityMax(LeagueType league, int bay_idx, TeamDepartmentType department);
		/// <summary>
		/// Per-league int arrays give department upgrade costs and quality maxima.
		/// </summary>
		DepartmentDisplay		GetDepartment(LeagueType league, int bay_idx, TeamDepartmentType department_type);
        DepartmentDisplay[]	    GetAllDepartments(LeagueType league, int bay_idx);
		void                    UpgradeDepartment(LeagueType league, int bay_idx, TeamDepartmentType department_type, int upgrade_to_level);
        int[]                   GetUpgradeDepartmentCostTable(LeagueType league);
        int[]                   GetDepartmentQualityMaxTable(LeagueType league);

        //-------------------------------------------------------
        BayWorkPlanDisplay		GetCurrentBayWorkPlan(LeagueType league, int bay_idx);
		/// <summary>
		/// Bay work installs or removes parts, runs work and answers whether work can start or
		/// remains.
		/// </summary>
		void					InstallCarPart(LeagueType league, int bay_idx, TeamDepartmentType department, CarPartId car_part_id);
		void					UninstallCarPart(LeagueType league, int bay_idx, CarPartId car_part_id);
		void					DoBayWork(LeagueType league, int bay_idx);
		void					UpgradeChassis(LeagueType league, int bay_idx, TeamDepartmentType department, int amount);
		bool					WorkCanBeStarted(LeagueType league, int bay_idx);
		bool					HasUndoneWork(LeagueType league, int bay_idx);
		bool					HasDoneSomeWork(LeagueType league, int bay_idx);

		//-------------------------------------------------------
		int						GetCarPartCountMax(LeagueType league, int bay_idx);
		/// <summary>
		/// Car part members cover listing, installing, buying, repairing, selling and performance
		/// totals per bay.
		/// </summary>
		CarPartDisplay[]        GetAllCarParts(LeagueType league, int bay_idx);
		InstallableCarPart[]    GetInstallableCarParts(LeagueType league, int bay_idx, TeamDepartmentType department_type);
		PurchasableCarPart[]    GetAllCarPartsToPurchase(LeagueType league, int bay_idx);
		PurchasableCarPart[]    GetCarPartsToPurchaseByType(LeagueType league, int bay_idx, TeamDepartmentType department_type);
		PurchasableCarPart[]	GetInitialCarPartsToPurchase(LeagueType league);
        void					PurchaseCarPart(LeagueType league, int bay_idx, CarPartId car_part_id);
        void					RepairCarPart(LeagueType league, int bay_idx, TeamDepartmentType department);
		int						CalcRepairCost(LeagueType league, int bay_idx, CarPartId car_part_id);
        CarPartDisplay[]        GetCarPartsByType(LeagueType league, int bay_idx, TeamDepartmentType department);
		CarPartDisplay          GetInstalledCarPart(LeagueType league, int bay_idx, TeamDepartmentType department);
		CarPartDisplay[]        GetInstalledCarParts(LeagueType league, int bay_idx);
		int						GetTotalPerformance(LeagueType league, int bay_idx);
		int						GetMaxPerformance(LeagueType league, int bay_idx);
		void					SellCarPart(LeagueType league, int bay_idx, CarPartId car_part_id);
		int						CalculatePartSellPrice(LeagueType league, int bay_idx, CarPartId car_part_id);
		int						GetMaxPartCount();

        //-------------------------------------------------------
        void					TrainEmployee(LeagueType league, int bay_idx, CarPartId car_part_id, TeamDepartmentType department_type, int train_to_level);
        /// <summary>
        /// Training cost and action take the same part, department and target level.
        /// </summary>
        int                     GetEmployeeTrainingCost(LeagueType league, int bay_idx, CarPartId car_part_id, TeamDepartmentType department_type, int train_to_level);

        //-------------------------------------------------------
        PitCrewDisplay			GetPitCrew(LeagueType league, int bay_idx);
        /// <summary>
        /// Pit crew skills are trained to a level. GetPitCrew4TireTimeRange takes speed and
        /// accuracy levels directly instead of a bay.
        /// </summary>
        void					TrainPitCrew(LeagueType league, int bay_idx, PitCrewSkillType skill_type, int train_to_level);
        int                     GetPitCrewTrainingCost(LeagueType league, int bay_idx, PitCrewSkillType skill_type, int train_to_level);
        PitCrewHelper.TimeRange GetPitCrew4TireTimeRange(LeagueType league, int speed_level, int accuracy_level);

        //-------------------------------------------------------
        List<SponsorStatusDisplay>	GetAllSponsors(LeagueType league);
		/// <summary>
		/// Sponsors are listed per league; recently earned sponsors span all leagues.
		/// </summary>
		List<SponsorDisplay>		GetAvailableSponsors(LeagueType league);
		SponsorStatusDisplay		GetSponsor(LeagueType league);
        List<RecentlyEarnedSponsor> GetRecentlyEarnedSponsors();

        //-------------------------------------------------------
        List<TweetDisplayInfo>		GetTweets();
        /// <summary>
        /// Message lists for tweets, mentor messages, news and agent messages, each with a viewed
        /// notification.
        /// </summary>
        List<TweetDisplayInfo>      GetMentorMessages();
        List<CareerNewsDisplayInfo>	GetCareerNews();
        List<AgentDisplayInfo>      GetAgentMessages();
        bool                        CheckForVideo(int tweet_id);
        void						NotifyTweetViewed(TweetDisplayInfo tweet);
		void						NotifyAgentViewed(AgentDisplayInfo agent_message);
		void						NotifyNewsViewed(CareerNewsDisplayInfo news_message);
		IPersona					GetTweetDisplayOverridePersona(int tweet_id);

        //-------------------------------------------------------
        LeagueBundle<PostSeasonStatus>  GetAllPostSeasonStatus();
        /// <summary>
        /// Post-season status is kept per league. SetPostSeasonStatusPlan takes a bool for each
        /// league.
        /// </summary>
        PostSeasonStatus            GetCurrentPostSeasonPlannedStatus();
		PostSeasonStatus            GetPostSeasonStatus(LeagueType league);
		void						SetPostSeasonStatusPlan(LeagueBundle<bool> plan);
		void						AcceptPaintJob(LeagueType league);
		void                        NotifyPostSeasonWorkDone(LeagueType league);
		void                        NotifyPostSeasonTrainingDone(LeagueType league);

		//-------------------------------------------------------
        bool                        AreSeriesAvailableToRace();
        /// <summary>
        /// Returns an IEnumerator for updating the player's car number across series.
        /// </summary>
        System.Collections.IEnumerator       UpdatePlayerCarNumForSeries();

        //-------------------------------------------------------
        bool                        ShouldShowTutorial(TutorialType tutorial_type);
        /// <summary>
        /// Tutorials are checked and marked shown by TutorialType.
        /// </summary>
        void                        NotifyTutorialShown( TutorialType tutorial_type );

		//-------------------------------------------------------
		bool						IsNextRaceShowcase();
		/// <summary>
		/// Showcase checks for the next race and for one league event, plus its display.
		/// </summary>
		bool						IsEventShowcase(LeagueType league, EventId event_id);
		ShowcaseDisplay				GetShowcaseByEventId(LeagueType league, EventId event_id);

		//-------------------------------------------------------
		object						GetSaveData();
		/// <summary>
		/// NotifyLoad takes an untyped object in the form GetSaveData returns and reports a bool.
		/// </summary>
		bool						NotifyLoad(object data);

	}

	/// <summary>
	/// Holds a fan count with an add method and the same untyped save and load pair as
	/// ICareerProgress.
	/// </summary>
	public interface IFansTracker {
		
		int							GetFanCount();
		void						AddFans(int amt);

		object						GetSaveData();
		bool						NotifyLoad(object data);
	}

}
