/*
 * Prepares and runs a career season's flow across the cup, truck and middle leagues, and answers
 * the career queries built on that state. prepare_season is the central coroutine. It builds or
 * keeps the per-league facilities and managers, optionally restores a save, and handles the intro
 * start. It then builds the week schedule and calendar, simulates each league forward until its
 * next event is on the calendar, and settles offers, chassis and post-season car numbers.
 * NotifyStartNewSeason reruns it with the existing managers kept. The other helpers read the
 * shared player state, the facility bundle and the series managers to derive sponsors, car
 * appearances, performance scores and status packets.
 */
#define UNITY_CLIENT
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using DORNEMEX.Game;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Platform;

using ITeamManager = DORNEMEX.Game.ITeamManager;
using DORNEMEX.Types;

namespace DORNEMEX.GameState
{
    public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator
    {
        /// <summary>
        /// Must run as a coroutine because several steps yield on league switches, logo hookup and
        /// car loading. The step order matters: later steps read managers, facilities and progress
        /// state that earlier steps set up.
        /// </summary>
        private IEnumerator prepare_season(PrepareSeasonParams prepare_season_params)
        {
            // The week index restarts at zero before the week schedule and calendar are rebuilt
            // below.
            m_current_week_idx = 0;

            // Loading needs both the request flag and an existing save, so a missing save quietly
            // falls back to preparing a fresh season.
            bool should_load_from_save = prepare_season_params.shouldLoadFromSave && m_save != null;
            // Starts out matching the load decision and is forced to true later, after the
            // catch-up simulations; the PRE_CAREER branch can also set it early.
            m_career_started = should_load_from_save;

            // The relation manager is created once and kept across seasons, so
            // NotifyStartNewSeason's later call to it sees the accumulated relations.
            if (m_relation_manager == null)
            {
                m_relation_manager  = new RelationManager();
            }

            // Incidents are per race, so each season preparation starts with an empty list.
            m_incidents_this_race = new List<IncidentPacket>();

            // First-time setup only: NotifyStartNewSeason passes false, so facilities, paused
            // facilities, tweets, tutorial and team-pick flags from the previous season survive.
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                m_current_team_facility_bundle = new LeagueBundle<TeamFacility>();
                m_current_team_facility_bundle.SetForEachLeague(create_team_facility);

                m_paused_team_facilities = new LeagueBundle<object>();

                m_tweet_manager = new TweetManager();
                m_tutorial_manager = new TutorialManager();

                m_has_new_team_pick = new LeagueBundle<bool>();
            }

            // The save is applied before any manager is built; the hot-seat half of the save waits
            // until the schedulers exist.
            if (should_load_from_save)
            {
                bool loaded = load_from_save();
            }

            // These per-league bundles are only filled when the managers are being created, and
            // they are then handed to those managers' constructors.
            LeagueBundle<ITeamList>                 teams                       = new LeagueBundle<ITeamList>();
            LeagueBundle<IEventList>                hot_seat_schedules          = new LeagueBundle<IEventList>();
            LeagueBundle<IHotSeatList>              hot_seat_lists              = new LeagueBundle<IHotSeatList>();
            LeagueBundle<IIncentiveOfferList>       incentive_offer_lists       = new LeagueBundle<IIncentiveOfferList>();
            LeagueBundle<IIncentivePayoutSchedule>  incentive_payout_schedules  = new LeagueBundle<IIncentivePayoutSchedule>();
            LeagueBundle<ISponsorInfoList>          sponsor_info_lists          = new LeagueBundle<ISponsorInfoList>();
            LeagueBundle<IEventList>                team_pick_schedules         = new LeagueBundle<IEventList>();
            LeagueBundle<IShowcaseInfoList>         showcase_info_lists         = new LeagueBundle<IShowcaseInfoList>();

            // Replaced with a fresh bundle on every preparation; later code reads each league's
            // series manager back out of it by league.
            m_career_series_managers = new LeagueBundle<CareerSeriesManager>();

            // cup
            yield return crt_prepare_season_progress(LeagueType.CUP, prepare_season_params.gameDataProvider, should_load_from_save, prepare_season_params.nextSeasonVehicle.cup);
            // The same provider properties are read again after each league's coroutine, so each
            // league's slot receives whatever the provider exposes once that league has been
            // prepared.
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                teams.cup = prepare_season_params.gameDataProvider.teamList;
                hot_seat_lists.cup              = prepare_season_params.gameDataProvider.hotSeatList;
                hot_seat_schedules.cup          = prepare_season_params.gameDataProvider.hotSeatSchedule;
                incentive_offer_lists.cup       = prepare_season_params.gameDataProvider.incentiveOfferList;
                incentive_payout_schedules.cup  = prepare_season_params.gameDataProvider.incentivePayoutSchedule;
                sponsor_info_lists.cup          = prepare_season_params.gameDataProvider.sponsorInfoList;
                team_pick_schedules.cup         = prepare_season_params.gameDataProvider.teamPickSchedule;
                showcase_info_lists.cup         = prepare_season_params.gameDataProvider.showcaseInfoList;
            }

            // xfinity
            yield return crt_prepare_season_progress(LeagueType.XFINITY, prepare_season_params.gameDataProvider, should_load_from_save, prepare_season_params.nextSeasonVehicle.xfinity);
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                teams.xfinity = prepare_season_params.gameDataProvider.teamList;
                hot_seat_lists.xfinity               = prepare_season_params.gameDataProvider.hotSeatList;
                hot_seat_schedules.xfinity           = prepare_season_params.gameDataProvider.hotSeatSchedule;
                incentive_offer_lists.xfinity        = prepare_season_params.gameDataProvider.incentiveOfferList;
                incentive_payout_schedules.xfinity   = prepare_season_params.gameDataProvider.incentivePayoutSchedule;
                sponsor_info_lists.xfinity           = prepare_season_params.gameDataProvider.sponsorInfoList;
                team_pick_schedules.xfinity          = prepare_season_params.gameDataProvider.teamPickSchedule;
                showcase_info_lists.xfinity          = prepare_season_params.gameDataProvider.showcaseInfoList;
            }

            // truck
            yield return crt_prepare_season_progress(LeagueType.TRUCK, prepare_season_params.gameDataProvider, should_load_from_save, prepare_season_params.nextSeasonVehicle.truck);
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                teams.truck = prepare_season_params.gameDataProvider.teamList;
                hot_seat_lists.truck               = prepare_season_params.gameDataProvider.hotSeatList;
                hot_seat_schedules.truck           = prepare_season_params.gameDataProvider.hotSeatSchedule;
                incentive_offer_lists.truck        = prepare_season_params.gameDataProvider.incentiveOfferList;
                incentive_payout_schedules.truck   = prepare_season_params.gameDataProvider.incentivePayoutSchedule;
                sponsor_info_lists.truck           = prepare_season_params.gameDataProvider.sponsorInfoList;
                team_pick_schedules.truck          = prepare_season_params.gameDataProvider.teamPickSchedule;
                showcase_info_lists.truck          = prepare_season_params.gameDataProvider.showcaseInfoList;
            }

            // The sponsor logos are hooked up before the showcase manager is built, because that
            // manager takes the sponsor manager and the series managers as inputs.
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                m_team_manager      = new TeamManager(teams);
                m_hot_seat_scheduler = new HotSeatScheduler(hot_seat_schedules, hot_seat_lists);
                m_incentive_factory = new IncentiveFactory(incentive_offer_lists, incentive_payout_schedules);
                m_team_pick_scheduler = new TeamPickScheduler(team_pick_schedules);
                m_sponsor_manager   = new SponsorManager(sponsor_info_lists);
                yield return m_sponsor_manager.HookUpSponsorLogos();
                m_showcase_manager = new ShowcaseManager(showcase_info_lists, m_sponsor_manager, m_career_series_managers);
            }

            // Restoring hot seats needs the scheduler, team manager, incentive factory, sponsor
            // manager and facilities, so it must come after the managers above are built.
            if (should_load_from_save)
            {
                load_hot_seats_from_save(m_career_player_state, m_hot_seat_scheduler, m_team_manager, m_incentive_factory, prepare_season_params.gameDataProvider.incentiveList, m_sponsor_manager, m_current_team_facility_bundle);
            }

            // A fresh season tells the player state that preparation is happening; a loaded save
            // skips this so the restored state is left as it is.
            if (!should_load_from_save)
            {
                ICareerPlayerStateController prepare_controller = m_career_player_state as ICareerPlayerStateController;
                prepare_controller.NotifyPrepareSeason();
            }

            // Facilities are configured only on the first-time path; a new season keeps the
            // facilities that update_facilities_for_new_season already adjusted.
            if (prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler)
            {
                config_team_facility(m_current_team_facility_bundle, m_career_player_state, LeagueType.CUP);
                config_team_facility(m_current_team_facility_bundle, m_career_player_state, LeagueType.XFINITY);
                config_team_facility(m_current_team_facility_bundle, m_career_player_state, LeagueType.TRUCK);
            }

            // Before the career begins, a valid start league sets up an intro season. An invalid
            // one marks the career as started, which skips the intro setup below.
            if (get_career_progress_state() == CareerProgressState.PRE_CAREER)
            {
                ICareerPlayerStateController controller = m_career_player_state as ICareerPlayerStateController;
                if (LeagueManager.IsValidLeague(prepare_season_params.startLeague))
                {
                    controller.SetIntroLeague(prepare_season_params.startLeague);
                }
                else
                {
                    m_career_started = true;
				}

                // The intro team uses the first custom name, the first custom logo, a dirt-flat
                // chassis and the first sponsor of that league's intro showcase. Each of those
                // lists must therefore have at least one entry.
                if (LeagueManager.IsValidLeague(prepare_season_params.startLeague))
                {
				string player_first_name                    = TeamDataLibrary.GetCustomTeamNameList()[0];
                CustomTeamLogoId team_logo_id             = TeamDataLibrary.GetCustomTeamLogoList()[0].id;
                LeagueType league = prepare_season_params.startLeague;
                TeamChassisType player_chassis              = TeamChassisType.TCT_DIRT_FLAT;
                SponsorId sponsor_id                        = m_showcase_manager.GetIntroShowcase(league).currentSeriesSponsors[0].id;

                // Passing true as is_intro means no signing bonus is paid and no purchase cost is
                // taken, and the intro part set is used.
                start_player_owned_team(player_first_name, team_logo_id, league, player_chassis, sponsor_id, true);

                var series_manager = m_career_series_managers.GetByLeague(league);
                ISeasonProgress season_progress = series_manager.GetSeasonProgress();
                // The intro season's car is the player's own career appearance rather than a
                // persona's car.
                season_progress.SetPlayerCarAppearanceId(CarAppearanceId.CAREER_ID);

                // A one-race incentive offer is built for the intro league, stored, and then
                // accepted at its medium tier right away, so the player begins the intro with a
                // contract already in place.
                var creation_params = new RandomIncentiveOfferCreationParams();
                creation_params.league = league;
                creation_params.seasonProgress = season_progress;
                creation_params.standingsPosition = series_manager.GetSeasonProgressPlayerViewModel().GetBracketPos();
                creation_params.leagueRank = 4;
                creation_params.raceCountOverride = 1;

                IncentiveOffer random_offer = m_incentive_factory.MakeRandomIncentiveOffer(creation_params);
                controller.SetIncentiveOffer(random_offer, league);
                ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;
                player_state.AcceptIncentiveContract(random_offer.mediumIncentive.id, league);
                }
			}
			else if (is_intro_season())
			{
				// For an intro season loaded from a save, the intro league is restored from the
				// first joined team; with no joined teams it is left unset.
				ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;
				List<ITeamDisplay> joined_teams = player_state.GetJoinedTeams();
				ICareerPlayerStateController controller = m_career_player_state as ICareerPlayerStateController;
                if (joined_teams.Count >= 1)
                {
                    controller.SetIntroLeague(joined_teams[0].league);
                }
			}

            // create week and calendar
            create_season_week_schedule();
            create_calendar();

            // Init the calendar position
            CareerProgressState progress_state = get_career_progress_state();
            // After an event or race, the calendar is placed on the event just finished instead of
            // moving to the current week, so post-event handling still points at it.
            bool should_init_to_prev_event = progress_state == CareerProgressState.POST_EVENT || progress_state == CareerProgressState.POST_RACE;

            if (should_init_to_prev_event)
            {
                init_calendar_to_prev_event();
            }
            else
            {
                update_this_week();
            }

            // Each league whose next event is not yet on the calendar switches the active league,
            // waiting for the switch, and then simulates forward to that event. The checks run
            // truck first, then cup, then the remaining league.
            SeasonEvent next_s3_event = get_next_event_from_season(m_career_series_managers.truck.GetSeasonProgress());
            if (next_s3_event != null &&
                !next_event_is_on_calendar(m_career_series_managers.truck.GetSeasonProgress(), next_s3_event))
            {
                yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(LeagueType.TRUCK);
                sim_to_next_calendar_event(m_career_series_managers.truck);
            }

            SeasonEvent next_s1_event = get_next_event_from_season(m_career_series_managers.cup.GetSeasonProgress());
            if (next_s1_event != null &&
                !next_event_is_on_calendar(m_career_series_managers.cup.GetSeasonProgress(), next_s1_event))
            {
                yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(LeagueType.CUP);
                sim_to_next_calendar_event(m_career_series_managers.cup);
            }

            SeasonEvent next_s2_event = get_next_event_from_season(m_career_series_managers.xfinity.GetSeasonProgress());
            if (next_s2_event != null &&
                !next_event_is_on_calendar(m_career_series_managers.xfinity.GetSeasonProgress(), next_s2_event))
            {
                yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(LeagueType.XFINITY);
                sim_to_next_calendar_event(m_career_series_managers.xfinity);

            }

            // The career counts as started only after the catch-up simulations, whichever way the
            // flag was set earlier.
            m_career_started = true;

            // The week is refreshed again because the simulations may have moved events. In the
            // previous-event case the calendar stays where init_calendar_to_prev_event put it.
            if (!should_init_to_prev_event)
            {
                update_this_week();
            }

            if (is_post_season_prep())
            {
                prepare_post_season();
            }

            // A save taken right after a race commits those results now. The null and flags are
            // passed as given and are not the same as a live race's commit.
            if (get_career_progress_state() == CareerProgressState.POST_RACE)
            {
                commit_race_results(null, false, true);
            }

            ICareerPlayerState cps = m_career_player_state as ICareerPlayerState;
            // Before an event, a new offer is rolled only when the player is not hot-seating in
            // the current league and holds neither an incentive nor an offer there. The offer
            // displays are then filled in every PRE_EVENT case.
            if (get_career_progress_state() == CareerProgressState.PRE_EVENT)
            {
                ICareerPlayerStateController cpsc = m_career_player_state as ICareerPlayerStateController;
                LeagueType league = get_current_league();
                bool is_hot_seat = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;
                if (!is_hot_seat &&
                    cpsc.GetIncentive(league) == null &&
                    cpsc.GetIncentiveOffer(league) == null)
                {
                    update_incentive_offer();
                }

                yield return crt_fill_offer_displays();
            }

            if (get_current_series_manager() != null)
            {
                // The chassis is captured before the league switch so it can be put back
                // afterwards.
                TeamChassisType race_chassis = m_race_chassis;
                yield return set_league_for_next_event();

                // When loaded from a save, a player who neither owns a team nor hot-seats in this
                // league gets the pre-switch chassis written back, undoing any change the league
                // switch made to m_race_chassis.
                if (should_load_from_save)
                {
                    CareerSeriesManager series_mgr = get_current_series_manager();
                    LeagueType league = series_mgr.GetLeague();
                    bool is_hot_seat = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;
                    bool is_joined = does_player_own_team(league);
                    if(!is_joined && !is_hot_seat)
                    {
                        m_race_chassis = race_chassis;
                    }
                }
            }

            if (get_career_progress_state() == CareerProgressState.POST_SEASON)
            {
                // The planned, unfinished post-season league is preferred. Otherwise the first
                // league by priority that is not complete is used, and its league becomes the
                // active one at the end.
                PostSeasonStatus post_season_status = get_current_post_season_planned_status() ?? m_post_season_league_status.GetByLeaguePriority(delegate(PostSeasonStatus pss) {
                    return pss.state != PostSeasonState.PSS_COMPLETE;
                });

                add_missing_owned_team_sponsors();

                // Each joined team's league is made current in turn, because get_player_car_number
                // reads the current league. The number is stored on that league's post-season
                // status.
                List<ITeamDisplay> joined_teams = cps.GetJoinedTeams();
                for (int team_idx = 0; team_idx < joined_teams.Count; ++team_idx)
                {
                    LeagueType league = joined_teams[team_idx].league;
                    yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(league);
                    ProductiveCoroutine<string> get_player_car_num = new ProductiveCoroutine<string>(get_player_car_number());
                    yield return get_player_car_num;
                    m_post_season_league_status.GetByLeague(league).carNum = get_player_car_num.Value();
                }

                // The active league is left on the chosen post-season league after the car-number
                // loop switched it around.
                yield return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(post_season_status.league);
            }
        }

        /// <summary>
        /// The car number is produced as the coroutine's final yielded string, which the caller
        /// reads through ProductiveCoroutine; the other yields only wait for loading.
        /// </summary>
        private IEnumerator get_player_car_number()
        {
            var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            var car_appearance_id = get_player_car_appearance(league);
            
            // A non-career appearance belongs to a persona, so its number comes straight from the
            // persona data with no loading.
            if (car_appearance_id != CarAppearanceId.CAREER_ID)
            {
                var persona_id = CarAppearanceManager.GetPersonaForCarAppearance(car_appearance_id);
                var persona = GSProxy.gameState.GetGameDataProvider().personaList.GetById(persona_id);
                yield return persona.carNumberString;
                yield break;
            }
        
            var cached_state = CarAppearanceManager.GetCarAppearanceCachedState(car_appearance_id);
            // A career appearance that is not cached as valid is loaded first, so GetCarAppearance
            // below returns loaded data.
            if (cached_state != CarAppearanceCachedState.Valid)
            {
                yield return CarAppearanceManager.LoadCarAppearance(car_appearance_id, false);
            }
            var car_appearance = CarAppearanceManager.GetCarAppearance(car_appearance_id);
            yield return car_appearance.car_number.ToString();
        }

        // Validation functions
        private void init_validation(string caller)
        {
        }

        // private methods
        private void update_facilities_for_joined_team(LeagueType league, ITeamDisplay last_season_team, ITeamDisplay next_season_team)
        {
            // Only a player-owned team's facility is worth keeping, so its save data is parked in
            // the paused bundle before being replaced.
            if (last_season_team != null && last_season_team.isPlayerOwned)
            {
                m_paused_team_facilities.SetByLeague(league, m_current_team_facility_bundle.GetByLeague(league).GetSaveData());
            }

            // The league's facility is always replaced by one configured for the incoming team.
            TeamFacility new_facility = new TeamFacility(league);
            new_facility.ConfigureFacility(TeamDataLibrary.GetFacilityConfigForTeam(next_season_team));
            m_current_team_facility_bundle.SetByLeague(league, new_facility);
        }

        /// <summary>
        /// Used as the per-league callback of SetForEachLeague in NotifyStartNewSeason. The
        /// returned facility becomes that league's entry.
        /// </summary>
        private TeamFacility update_facilities_for_new_season(TeamFacility facility, LeagueType league)
        {
            ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;
            ITeamDisplay last_season_team = player_state.GetJoinedTeamByLeagueInRecentSeason(league);
            ITeamDisplay next_season_team = player_state.GetJoinedTeamByLeague(league);
            // Continuing with a player-owned team keeps the facility but clears the work done last
            // season.
            if (next_season_team != null && next_season_team.isPlayerOwned)
            {
                facility.ResetWorkDone();
            }

            // Leaving a league without a new team parks an owned facility's data and returns a
            // blank facility. A team that continues, or a new team with no previous one, keeps the
            // facility passed in.
            if (last_season_team != null && next_season_team == null)
            {
                if (last_season_team.isPlayerOwned)
                {
                    m_paused_team_facilities.SetByLeague(
                        league,
                        m_current_team_facility_bundle.GetByLeague(league).GetSaveData()
                        );
                }
                TeamFacility new_facility = new TeamFacility(league);
                return new_facility;
            }
            else
            {
                return facility;
            }
        }


        private string get_next_track_name()
        {
            CareerSeriesManager series_manager = get_current_series_manager();

            // With no current series (post season), or once its last event is raced, a fixed
            // label is shown instead of a track.
            if (series_manager == null || series_manager.GetSeasonProgress().IsSeasonFinished())
            {
                return "Post Season";
            }

            ISeasonProgress season_progress = series_manager.GetSeasonProgress();
            // Otherwise the track comes from the event at the current event index of the current
            // series.
            SeasonEvent season_event = season_progress.GetSeasonInfo().seasonEventList[season_progress.GetCurrentEventIdx()];
            return season_event.eventInfo.track.trackName;
        }

        private List<TeamContractDisplay> get_team_contracts(LeagueType league)
        {
            ICareerPlayerStateController career_player_state_controller = m_career_player_state as ICareerPlayerStateController;
            // Team picks may contain null ids or ids unknown in this league; both are skipped, so
            // the result can be shorter than the pick list.
            List<TeamId> team_ids = career_player_state_controller.GetTeamPicks(league);
            List<TeamContractDisplay> team_contracts = new List<TeamContractDisplay>();
            for (int i = 0; i < team_ids.Count; ++i)
            {
                if (team_ids[i] == null) continue;

                ITeamInfo team_info = m_team_manager.FindTeamByIdAndLeague(team_ids[i], league);
                if (team_info == null) continue;

                TeamContractDisplay team_contract = new TeamContractDisplay();
                team_contract.team = new TeamDisplay(
                    team_info,
                    m_sponsor_manager.GetSponsorByTeam(team_info)
                );

                team_contracts.Add(team_contract);
            }

            // A special invite, when present, is appended after the regular picks.
            TeamId special_invite_id = career_player_state_controller.GetSpecialInviteTeam(league);
            if (special_invite_id != null)
            {
                ITeamInfo team_info = m_team_manager.FindTeamByIdAndLeague(special_invite_id, league);
                TeamContractDisplay team_contract = new TeamContractDisplay();
                team_contract.team = new TeamDisplay(
                    team_info,
                    m_sponsor_manager.GetSponsorByTeam(team_info)
                );

                team_contracts.Add(team_contract);
            }

            return team_contracts;
        }

        private SponsorId find_highest_ranked_available_sponsor(LeagueType league)
        {
            ISeasonProgressPlayerViewModel player_view_model = m_career_series_managers.GetByLeague(league).GetSeasonProgressPlayerViewModel();
            ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;
            bool is_higher_league = is_in_higher_league(league, player_state);
            // In the post season, membership is judged by last season's joined team, because the
            // current-league check reflects the coming season.
            bool is_player_in_league = get_career_progress_state() == CareerProgressState.POST_SEASON ? player_state.GetJoinedTeamByLeagueInRecentSeason(league) != null : player_state.PlayerIsInLeague(league);
            // A player outside the league is treated as last in the field. For example, with a
            // maximum of 40 cars the position used is 39.
            int player_points_position = is_player_in_league
                ? player_view_model.GetBracketPos()
                : DORNEMEXOptionsHub.GetMaxRacingCars(league, false)-1;
            // Being in a higher league overrides everything and counts as first place, position 0,
            // for sponsor eligibility.
            if (is_higher_league)
            {
                player_points_position = 0;
            }

            int player_reputation = m_relation_manager.CalcReputation();
            int player_fans = player_state.GetFans();

            List<ISponsorInfo> signable_sponsors = m_sponsor_manager.GetSignableSponsors(league, player_points_position, player_fans, player_reputation);
            // Sorts by rank from highest to lowest, so ranks 2, 5 and 3 become 5, 3, 2 and the
            // rank-5 sponsor's id is returned. At least one sponsor must be signable.
            signable_sponsors.Sort(delegate(ISponsorInfo lhs, ISponsorInfo rhs)
            {
                return rhs.rank - lhs.rank;
            });
            return signable_sponsors[0].id;
        }

        private CarAppearanceId get_player_car_appearance(LeagueType league)
        {
            ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;

            // In the post season the car is chosen for the coming season: the career appearance
            // for an owned team, the planned next-season car for a joined team, and null when
            // there is no team.
            if (get_career_progress_state() == CareerProgressState.POST_SEASON)
            {
                ITeamDisplay team_to_display = player_state.GetJoinedTeamByLeague(league);
                if (team_to_display != null)
                {
                    if(team_to_display.isPlayerOwned)
                    {
                        return CarAppearanceId.CAREER_ID;
                    }
                    else
                    {
                        return (m_career_player_state as ICareerPlayerStateController).GetNextSeasonCar(league);
                    }
                }
                else
                    return null;
            }

            // A hot seat in this league drives the hot seat's assigned car, or null if no hot seat
            // is active.
            if (player_state.PlayerIsInHotSeatLeague() && player_state.GetHotSeatLeague() == league)
            {
                HotSeatDisplay hot_seat = player_state.GetActiveHotSeat();
                return hot_seat != null ? hot_seat.carToDrive : null;
            }

            // Otherwise the league's season progress holds the car appearance.
            var series_manager = m_career_series_managers.GetByLeague(league);
            ISeasonProgress season_progress = series_manager.GetSeasonProgress();
            return season_progress.GetPlayerCarAppearanceId();
        }

        private PostSeasonStatus get_current_post_season_planned_status()
        {
            // Picks the first league, by league priority, whose post-season status is planned and
            // not yet complete. It returns null when no league qualifies.
            PostSeasonStatus post_season_status = m_post_season_league_status.GetByLeaguePriority(delegate(PostSeasonStatus pss) {
                return pss.isPlanned && pss.state != PostSeasonState.PSS_COMPLETE;
            });

            if (post_season_status == null)
            {
                return null;
            }

            bool is_completed_or_not_planned = post_season_status.state == PostSeasonState.PSS_COMPLETE || !post_season_status.isPlanned;
            return is_completed_or_not_planned ? null : post_season_status;
        }

        private void complete_post_season_team_state(LeagueType league, bool should_train_employees)
        {
            PostSeasonStatus post_season_status = m_post_season_league_status.GetByLeague(league);
            // Choosing to train employees stops at the team-complete stage rather than complete.
            // Searches that look for statuses that are not PSS_COMPLETE still find it afterwards.
            post_season_status.state = should_train_employees ? PostSeasonState.PSS_TEAM_COMPLETE : PostSeasonState.PSS_COMPLETE;
        }

        private bool just_made_the_playoffs()
        {
            CareerSeriesManager series_manager = get_current_series_manager();
            if (series_manager == null)
            {
                return false;
            }

            ICareerPlayerState player_state = m_career_player_state as ICareerPlayerState;
            // Hot seat drives in the current league never count as making the playoffs.
            if (player_state.PlayerIsInHotSeatLeague() && player_state.GetHotSeatLeague() == get_current_league())
            {
                return false;
            }

            ISeasonProgressPlayerViewModel player_view_model = series_manager.GetSeasonProgressPlayerViewModel();
            // Only reported right after an event, when the progress state is POST_EVENT.
            return get_career_progress_state() == CareerProgressState.POST_EVENT && player_view_model.JustMadePlayoffs();
        }

        private void start_player_owned_team(
            string team_name,
            CustomTeamLogoId team_logo_id,
            LeagueType league,
            TeamChassisType chassis,
            SponsorId sponsor_id,
            bool is_intro
            )
        {
            ISponsorInfo sponsor_info = m_sponsor_manager.GetSponsor(league, sponsor_id);
            SponsorDisplay sponsor_display = new SponsorDisplay(sponsor_info, m_sponsor_manager.GetLogo(sponsor_info.id));
            PlayerOwnedTeam player_owned_team = new PlayerOwnedTeam(team_name, team_logo_id, league, sponsor_display);
            TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague(league);
            // A fresh facility is built with the player-owned configuration for the league, and
            // the player's bay is upgraded to the chosen chassis.
            team_facility = new TeamFacility(league);
            team_facility.ConfigureFacility(TeamFacility.CreatePlayerOwnedConfig(league));
            team_facility.UpgradeFacility(team_facility.GetPlayerBayIdx(), chassis);

            var initial_parts = TeamFacility.GetInitialCarPartsToPurchase(league, sponsor_display.partDiscount, sponsor_display.discountBrand);

            // The intro picks a different starting entry in each department's run of parts than a
            // normal start does.
            var start_index = is_intro ? 3 : 0;

            // One part is bought and assigned per department, from the first department through
            // TDT_WINGS inclusive. The index is department_idx * 18 + start_index, so department 2
            // uses entry 39 in the intro and entry 36 otherwise.
            for (int department_idx = 0; department_idx <= (int)TeamDepartmentType.TDT_WINGS; ++department_idx)
            {
                CarPartId initial_part_id = initial_parts[department_idx * 18 + start_index].carPart.id;
                int bay_idx = team_facility.GetPlayerBayIdx();
                team_facility.PurchasePart(bay_idx, initial_part_id);
                team_facility.AssignEmployee(bay_idx, (TeamDepartmentType)department_idx, initial_part_id);
            }

            player_owned_team.SetFacility(team_facility);
            ICareerPlayerStateController controller = m_career_player_state as ICareerPlayerStateController;
            controller.SetPlayerOwnedTeamForLeague(player_owned_team, league);
            controller.ActivatePlayerOwnedTeamForLeague(league);

            // Outside the intro, the player receives the sponsor's signing bonus and then pays the
            // team purchase cost plus the initial facility upgrade cost. The intro is free.
            if (!is_intro)
            {
                controller.AddMoney(sponsor_display.signingBonus);
            }

            StaticTeamFacilityData static_data = TeamDataLibrary.GetStaticDataByLeague(league);
            int money_cost = static_data.purchaseCost;
            money_cost += TeamFacility.GetInitialFacilityUpgradeCost(league);
            if (!is_intro)
            {
                controller.RemoveMoney(money_cost);
            }

            // The new facility is stored in the bundle last, after the team and player state
            // already reference it.
            m_current_team_facility_bundle.SetByLeague(league, team_facility);
        }

        /// <summary>
        /// Sums the installed parts' skills in the given bay: current skill when current is true,
        /// otherwise the maximum skill. For example, parts of 10 and 20 plus a wing of 5 score 30
        /// in a league without wings and 35 in one with them.
        /// </summary>
        private int calculate_performance(LeagueType league, int bay_idx, bool current)
        {
            List<CarPart> parts = m_current_team_facility_bundle.GetByLeague(league).GetInstalledCarParts(bay_idx);
            int score = 0;
            for (int idx = 0; idx < parts.Count; idx++)
            {
                if (parts[idx].GetPartType() == TeamDepartmentType.TDT_WINGS && !(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).hasWings))
                    continue;
                score += current ? parts[idx].GetPerformanceSkill() : parts[idx].GetMaxPerformanceSkill();
            }

            return score;
        }

        private bool is_event_showcase(LeagueType league, EventId event_id)
        {
            // An event counts as a showcase whenever the showcase manager finds a showcase for it
            // in that league.
            return m_showcase_manager.GetShowcaseByEventId(league, event_id) != null;
        }

        // ICareerProgress
        public ISeasonProgress GetCurrentSeasonProgress()
        {
            init_validation("SeasonProgress");
            // Reads through the current series manager, so it depends on a current series
            // existing.
            return get_current_series_manager().GetSeasonProgress();
        }

        public ISeasonProgressViewModel GetCurrentSeasonProgressViewModel()
        {
            init_validation("SeasonProgressViewModel");
            return get_current_series_manager().GetSeasonProgressViewModel();
        }

        public ISeasonProgressPlayerViewModel GetCurrentSeasonProgressPlayerViewModel()
        {
            init_validation("SeasonProgressPlayerViewModel");
            return get_current_series_manager().GetSeasonProgressPlayerViewModel();
        }

        public IUpgradeCollection GetUpgrades()
        {
            return m_upgrades;
        }

        public PhysType.DraftBuddyConfiguration GetDraftBuddyConfiguration(PersonaId persona_id)
        {
            // Each call builds a new configuration holding the two fixed time values below.
            PhysType.DraftBuddyConfiguration configuration = new PhysType.DraftBuddyConfiguration();
            configuration.vs_player_active_t   = 0f;
            configuration.vs_player_inactive_t = 600f;
            return configuration;
        }

        public string GetCharacterFirstName()
        {
            ICareerPlayerStateController player_state = m_career_player_state as ICareerPlayerStateController;
            return player_state.GetCharacterFirstName();
        }

        public string GetCharacterLastName()
        {
            ICareerPlayerStateController player_state = m_career_player_state as ICareerPlayerStateController;
            return player_state.GetCharacterLastName();
        }

        CareerSummary ICareerProgress.GetSummary()
        {
            // With no save loaded, an empty summary is returned instead of null.
            if (m_save == null)
            {
                return new CareerSummary();
            }
            return m_save.summary;
        }

        CareerProgressState ICareerProgress.GetCurrentState()
        {
            return get_career_progress_state();
        }

        bool ICareerProgress.IsCareerInProgress()
        {
            return is_career_in_progress();
        }

        ISeasonProgress ICareerProgress.GetSeasonProgressByLeague(LeagueType league_type)
        {
            init_validation("SeasonProgress");
            CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
            return series_manager.GetSeasonProgress();
        }

        ISeasonProgressViewModel ICareerProgress.GetSeasonProgressViewModelByLeague(LeagueType league_type)
        {
            init_validation("SeasonProgressViewModel");
            CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
            return series_manager.GetSeasonProgressViewModel();
        }

        ISeasonProgressPlayerViewModel ICareerProgress.GetSeasonProgressPlayerViewModelByLeague(LeagueType league_type)
        {
            init_validation("SeasonProgressPlayerViewModel");
            CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
            // Unlike the sibling getters, this one returns null when the league has no series
            // manager.
            if (series_manager == null)
            {
                return null;
            }
            return series_manager.GetSeasonProgressPlayerViewModel();
        }

        IHistoricSeasons ICareerProgress.GetHistoricSeasonsByLeague(LeagueType league)
        {
            return m_historic_seasons.GetHistoricSeasonsByLeague(league);
        }

        int ICareerProgress.GetHistoricParticipatedSeasonCountByLeague(LeagueType league)
        {
            SeasonProgress progress = m_career_series_managers.GetByLeague(league).GetSeasonProgress();
            // Counts the historic seasons in this league in which the player's current participant
            // id took part.
            return SeasonHistorian.GetTotalSeasons(m_historic_seasons.GetHistoricSeasonsByLeague(league), progress.GetPlayerParticipantId());
        }

        bool ICareerProgress.IsFirstFullSeason(LeagueType league)
        {
            // True only when exactly one season of this league is recorded in history.
            int count = m_historic_seasons.GetCount(league);
            return count == 1;
        }

        LeagueType ICareerProgress.GetLeagueTypeForNextEvent()
        {
            return get_league_type_for_next_event();
        }

        LeagueType ICareerProgress.GetLeagueTypeForPreviousEvent()
        {
            // LeagueType.MAX serves as the no-league answer, both when there is no current series
            // and when the current series is still on its first event.
            CareerSeriesManager cur_series_manager = get_current_series_manager();
            if (cur_series_manager == null)
            {
                return LeagueType.MAX;
            }

            if (cur_series_manager.GetSeasonProgress().GetCurrentEventIdx() == 0)
            {
                return LeagueType.MAX;
            }

            return get_series_manager_for_prev_event().GetSeasonProgress().GetSeasonInfo().leagueType;
        }

        LeagueType ICareerProgress.GetLeagueTypeForHighestJoinedTeam()
        {
            return get_league_type_for_highest_joined_team();
        }

        bool ICareerProgress.ArePlayoffsActiveForAnySeason()
        {
            init_validation("SeasonProgress");
            // Stops at the first league with active playoffs, checking truck, then the middle
            // league, then cup.
            return are_playoffs_active_for_season(m_career_series_managers.truck)
                || are_playoffs_active_for_season(m_career_series_managers.xfinity)
                || are_playoffs_active_for_season(m_career_series_managers.cup);
        }

        CareerStatusPacket ICareerProgress.GetCareerStatusPacket()
        {
            CareerStatusPacket status_packet = new CareerStatusPacket();

            ICareerPlayerState cps = m_career_player_state;
            ICareerPlayerStateController cpsc = (m_career_player_state as ICareerPlayerStateController);

            status_packet.currentLeague = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            LeagueBundle<bool> rl = new LeagueBundle<bool>();
            // Marks each league where the player holds a rank above zero. The highest league is
            // the first marked league in league priority order.
            rl.SetForEachLeague(delegate(LeagueType l) { return cps.GetPlayerRank(l) > 0; });
            status_packet.highestLeague = rl.GetLeagueByPriority(delegate(bool rl_) { return rl_; });

            ITeamDisplay team = cps.GetJoinedTeamByLeague(status_packet.currentLeague);
            bool player_has_team = team != null;
            bool player_is_in_league_hotseat = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == status_packet.currentLeague;
            IHotSeat hot_seat = cpsc.GetHotSeat();

            // Counts come from the player's own bay when a team is joined, and from the hot seat's
            // chassis list, with zero parts, when hot-seating in the current league. Otherwise
            // they keep the packet's defaults.
            status_packet.hasGarage = player_has_team && team.isPlayerOwned;
            if (player_has_team)
            {
                TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague(status_packet.currentLeague);
                status_packet.numCars = team_facility.GetAllChassis(team_facility.GetPlayerBayIdx()).Length;
                status_packet.numCarParts = team_facility.GetAllCarParts(team_facility.GetPlayerBayIdx()).Length;
            }
            else if (player_is_in_league_hotseat && hot_seat != null)
            {
                status_packet.numCars = hot_seat.allChassis.Length;
                status_packet.numCarParts = 0;
            }

            return status_packet;
        }

        IEnumerator ICareerProgress.NotifyEventComplete()
        {
            yield return notify_event_complete();
        }

        void ICareerProgress.NotifyReadyToRace()
        {
            notify_ready_to_race();
        }

        IEnumerator ICareerProgress.NotifyStartNewSeason()
        {
            // The career is marked started before the season is rebuilt, so the preparation runs
            // as a continuing career.
            m_career_started = true;

            // Facilities are adjusted per league from last season's and next season's teams before
            // the player state is told the season changed.
            m_current_team_facility_bundle.SetForEachLeague(update_facilities_for_new_season);

            ICareerPlayerStateController cpsc = m_career_player_state as ICareerPlayerStateController;
            // The next-season cars are read before the player state is notified, so they reflect
            // the player state as it was before that notification.
            CarAppearanceId next_season_cup_car = cpsc.GetNextSeasonCar(LeagueType.CUP);
            CarAppearanceId next_season_xfinity_car = cpsc.GetNextSeasonCar(LeagueType.XFINITY);
            CarAppearanceId next_season_truck = cpsc.GetNextSeasonCar(LeagueType.TRUCK);

            cpsc.NotifyStartNewSeason();

            // The season is rebuilt without a save and without recreating the managers, so the
            // existing team, hot seat, incentive, sponsor and showcase managers carry over.
            var prepare_season_params = new CareerProgress.PrepareSeasonParams();
            prepare_season_params.gameDataProvider                      = GSProxy.gameState.GetGameDataProvider();
            prepare_season_params.shouldLoadFromSave                    = false;
            prepare_season_params.shouldCreateTeamManagerAndHotSeatScheduler = false;
            // A league with no planned next-season car falls back to the player's career
            // appearance.
            prepare_season_params.nextSeasonVehicle = new LeagueBundle<CarAppearanceId>
            {
                cup     = next_season_cup_car != null ? next_season_cup_car : CarAppearanceId.CAREER_ID,
                xfinity = next_season_xfinity_car != null ? next_season_xfinity_car : CarAppearanceId.CAREER_ID,
                truck   = next_season_truck != null ? next_season_truck : CarAppearanceId.CAREER_ID
            };

            yield return prepare_season(prepare_season_params);

            // The relation manager is told about the new season only for leagues whose facility is
            // configured, using that league's fresh season progress.
            LeagueManager.ForAllValidLeagues(delegate (LeagueType league_type)
            {
                if (m_current_team_facility_bundle.GetByLeague(league_type).IsConfigured())
                {
                    m_relation_manager.NotifyStartNewSeason(m_career_series_managers.GetByLeague(league_type).GetSeasonProgress());
                }
            });
        }

        IEnumerator ICareerProgress.NotifyPreSeasonComplete()
        {
            // Once the pre-season is over, a fresh incentive offer is rolled and the offer
            // displays are refilled from it.
            update_incentive_offer();
            yield return crt_fill_offer_displays();
        }
    }
}
