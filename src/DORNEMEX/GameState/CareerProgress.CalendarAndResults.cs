/*
 * Works out the career calendar and builds the display data shown after a race. Weekly events come
 * from the three series managers' season progress and are merged and sorted by date. Calendar
 * lookups map an event date to one of the fixed weeks in m_season_weeks and to a day slot inside
 * that week, so create_season_week_schedule must run before those lookups. After a race,
 * fill_result_displays fills the race result display first, then at most one of the hot seat, sim
 * or incentive displays; the hot seat and incentive displays copy the fan figure the race display
 * stored. Save loading restores fields and sub-managers in sequence and returns false at the first
 * sub-load that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Game;
using DORNEMEX.Types;
using DORNEMEX.Utility;

namespace DORNEMEX.GameState {
    public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator {

        // find events
        private List<SeasonEventWithLeague> find_events_in_week(
            SeasonEvent.Date start_date,
            SeasonEvent.Date end_date) {
            // Gathers the upcoming events of every series that fall inside the given week, one
            // league at a time through find_events_in_week_helper, then merges them into one list
            // ordered by date. A finished season adds nothing to the result.
            var truck_se =
                find_events_in_week_helper(
                    start_date,
                    end_date,
                    m_career_series_managers.truck.GetSeasonProgress(),
                    LeagueType.TRUCK);

            var xfin_se =
                find_events_in_week_helper(
                    start_date,
                    end_date,
                    m_career_series_managers.xfinity.GetSeasonProgress(),
                    LeagueType.XFINITY);

            var cup_se =
                find_events_in_week_helper(
                    start_date,
                    end_date,
                    m_career_series_managers.cup.GetSeasonProgress(),
                    LeagueType.CUP);

            var seasonEventsInWeek = new List<SeasonEventWithLeague>();

            seasonEventsInWeek.AddRange(truck_se);
            seasonEventsInWeek.AddRange(xfin_se);
            seasonEventsInWeek.AddRange(cup_se);

            // List.Sort is not a stable sort, so events that share a date may not keep the truck,
            // xfinity, cup order in which they were appended.
            seasonEventsInWeek.Sort(sort_events_by_date);

            return seasonEventsInWeek;
        }

        private int sort_events_by_date(SeasonEventWithLeague se_a, SeasonEventWithLeague se_b) {
            // Comparison for List.Sort, so events are ordered ascending by
            // SeasonEvent.Date.Compare.
            return se_a.seasonEvent.date.Compare(se_b.seasonEvent.date);
        }

        private List<SeasonEventWithLeague> find_events_in_week_helper(
            SeasonEvent.Date start_date,
            SeasonEvent.Date end_date,
            SeasonProgress season_progress,
            LeagueType league_type) {
            // Walks forward from the season's current event index and collects events while each
            // one lies inside start_date..end_date. The loop stops at the first event outside the
            // range, so only a consecutive run starting at the current event is returned. For
            // example, if the current event is dated before start_date, the list comes back empty
            // even when later events fall in the week.
            var events_in_week = new List<SeasonEventWithLeague>();

            if (!season_progress.IsSeasonFinished()) {
                var season_info = season_progress.GetSeasonInfo();
                if (!season_progress.IsSeasonFinished()) {
                    for (int i = season_progress.GetCurrentEventIdx();
                        i < season_info.seasonEventList.Count && is_date_between_dates(season_info.seasonEventList[i].date,
                                                                                start_date,
                                                                                end_date);
                        ++i) {
                        events_in_week.Add(new SeasonEventWithLeague(season_info.seasonEventList[i],
                                                             league_type));
                    }
                }

            }

            return events_in_week;
        }

        private bool is_date_between_dates(
            SeasonEvent.Date d,
            SeasonEvent.Date start_d,
            SeasonEvent.Date end_d) {
            // Both bounds are inclusive: a date equal to start_d or to end_d counts as inside.
            return d.Compare(start_d) >= 0 && d.Compare(end_d) <= 0;
        }

        private DayOfWeek get_day_of_week(SeasonEvent.Date target_date, SeasonEvent.Date week_start, SeasonEvent.Date week_end) {
            // Maps a date to its slot in a seven-slot week. When the date shares the week's start
            // month, the slot is the day offset from week_start. Otherwise the week has crossed
            // into a new month, and the slot is counted back from week_end. Example: in a week
            // that starts on day 27 and ends on day 5 of the next month, day 29 gives 29 - 27 = 2
            // and day 3 gives 6 - (5 - 3) = 4. A date with no matching slot falls through to
            // MONDAY.
            bool edge_of_month = target_date.month == week_start.month;
            if (edge_of_month) {
                for (int i = 0; i < 7; ++i) {
                    if (target_date.day == week_start.day + i) {
                        return (DayOfWeek)i;
                    }
                }
            }
            else {
                for (int i = 0; i < 7; ++i) {
                    if (target_date.day == week_end.day - i) {
                        return (DayOfWeek)(6 - i);
                    }
                }
            }

            return DayOfWeek.MONDAY;
        }

        private bool player_has_races_in_league(LeagueType league) {
            // True when the player races the league's season or holds a hot seat in that league.
            // The hot seat league is read only when PlayerIsInHotSeatLeague reports one.
            ICareerPlayerState cps = m_career_player_state;

            bool in_season_league = cps.PlayerIsInLeague(league);
            bool in_hs_league = cps.PlayerIsInHotSeatLeague() ? cps.GetHotSeatLeague() == league : false;

            return in_season_league || in_hs_league;
        }

        private SeasonEvent get_next_event_from_season(SeasonProgress season_progress) {
            // Returns the event at the current index, or null once the season is finished, so
            // callers must handle null.
            var season_info = season_progress.GetSeasonInfo();

            if (!season_progress.IsSeasonFinished()) {
                int current_event = season_progress.GetCurrentEventIdx();
                return season_info.seasonEventList[current_event];
            }

            return null;
        }

        private SeasonEvent get_prev_event_from_season(ISeasonProgress season_progress) {
            var season_info = season_progress.GetSeasonInfo();
            // Finds the latest event before the current position that appears on this career's
            // calendar. It returns null when the player has no races in that league or when no
            // earlier event qualifies.
            LeagueType player_league = season_info.leagueType;

            // if player doesn't have any races in this series, skip for now
            if (!player_has_races_in_league(player_league)) {
                return null;
            }

            // A finished season has no usable current index, so the search starts from the end of
            // the list. For example, a finished season of 36 events searches back from index 35.
            int next_event_index = season_progress.IsSeasonFinished() ?
                season_info.seasonEventList.Count : season_progress.GetCurrentEventIdx();
            int prev_event_index =
                find_valid_previous_event_index(next_event_index, season_info.seasonEventList);
            if (prev_event_index < 0) {
                return null;
            }

            // if the event is not on this career's calendar, then it's not what we're after.
            if (check_event_is_on_calendar(season_info.seasonEventList[prev_event_index])) {
                return season_info.seasonEventList[prev_event_index];
            }

            return null;
        }

        private int find_valid_previous_event_index(int next_event_index, List<SeasonEvent> event_list) {
            // Steps back from next_event_index - 1 until an event is on the calendar, and returns
            // -1 when none is. Example: next index 5, with events 4 and 3 off the calendar and
            // event 2 on it, returns 2.
            int current_index = next_event_index - 1;
            while (current_index >= 0 && !check_event_is_on_calendar(event_list[current_index])) {
                --current_index;
            }
            return current_index;
        }

        private bool check_event_is_on_calendar(SeasonEvent season_event) {
            // Uses the same slot arithmetic as get_day_of_week but indexes week.days directly. The
            // event counts as on the calendar only when that day slot holds an event whose
            // eventInfo id matches this one. A slot with no event gives false.
            Week week = find_week_of_date(season_event.date);
            int week_idx = season_event.date.month == week.startDate.month
                ? (season_event.date.day - week.startDate.day) : ((week.days.Length - 1) - (week.endDate.day - season_event.date.day));
            return week.days[week_idx].todaysEvent != null &&
                week.days[week_idx].todaysEvent.id == season_event.eventInfo.id;
        }

        private Week find_week_of_date(SeasonEvent.Date date) {
            // Scans m_season_weeks in order and returns the first week whose inclusive range holds
            // the date. A date outside every week yields a freshly constructed Week.
            for (int i = 0; i < m_season_weeks.Count; ++i) {
                if (is_date_between_dates(date, m_season_weeks[i].startDate, m_season_weeks[i].endDate)) {
                    return m_season_weeks[i];
                }
            }

            return new Week();
        }

        private void disconnect_view_models() {
            // Tells each league's series manager to drop its view model connections.
            m_career_series_managers.DoForAllLeagues((series_manager) => {
                series_manager.DisconnectViewModels();
            });
        }

        private IEnumerator crt_prepare_season_progress(LeagueType league_type, IGameDataProvider game_data_provider, bool should_load_from_save, CarAppearanceId next_season_car) {
            // make sure that this league has been activated
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(league_type);

            // This is a coroutine, and the league switch is yielded first, so the new series
            // manager is built only after that league is current. The manager starts from the
            // league's season definition and the next-season car. When loading, it then takes the
            // saved state for that league before being stored under that league in
            // m_career_series_managers.
            var csm = new CareerSeriesManager(league_type, game_data_provider,
                game_data_provider.careerSeasonDefinition.GetByLeague(league_type),
                next_season_car);
            if (should_load_from_save) {
                csm.NotifyLoad(m_save.careerSeriesManagers.GetByLeague(league_type));
            }
            m_career_series_managers.SetByLeague(league_type, csm);
        }

        private bool load_from_save() {
            // Copies the saved calendar position and chassis, then restores each sub-system in
            // turn. It returns false at the first sub-load that fails, and fields set before that
            // point keep their loaded values, so a false result leaves the career partly loaded.
            m_current_week_idx = m_save.currentWeekIdx;
            m_current_day = m_save.currentDay;
            m_race_chassis = m_save.raceChassis;

            // restore career player state
            if (!m_career_player_state.NotifyLoad(m_save.careerPlayerState)) {
                return false;
            }

            // restore historic seasons
            m_historic_seasons = new HistoricSeasonBundle();
            // m_historic_seasons has just been replaced with a new bundle before its three leagues
            // load, so earlier historic data is discarded even if a load below fails.
            if (!m_historic_seasons.historicSeasons.cup.NotifyLoad(m_save.historicSeasons.cup)) {
                return false;
            }
            if (!m_historic_seasons.historicSeasons.xfinity.NotifyLoad(m_save.historicSeasons.xfinity)) {
                return false;
            }
            if (!m_historic_seasons.historicSeasons.truck.NotifyLoad(m_save.historicSeasons.truck)) {
                return false;
            }

            // restore relation manager
            if (!m_relation_manager.NotifyRelationManagerLoad(m_save.rivalManager)) {
                return false;
            }

            // Facility state for the three leagues is restored in cup, xfinity, truck order.
            // Paused facilities are then assigned directly from the save.
            if (!m_current_team_facility_bundle.cup.NotifyLoad(m_save.facilities.cup)) {
                return false;
            }
            if (!m_current_team_facility_bundle.xfinity.NotifyLoad(m_save.facilities.xfinity)) {
                return false;
            }
            if (!m_current_team_facility_bundle.truck.NotifyLoad(m_save.facilities.truck)) {
                return false;
            }

            m_paused_team_facilities = m_save.pausedFacilities;

            if (!m_tweet_manager.NotifyLoad(m_save.tweetManager)) {
                return false;
            }

            m_post_season_league_status = m_save.postSeasonLeagueStatus;

            m_has_seen_series_intro = m_save.hasSeenSeriesIntro;

            m_has_new_team_pick = m_save.hasNewTeamPick;

            m_career_started = m_save.careerStarted;

            m_can_view_garage_setups = m_save.canViewGarageSetups;

            if (!m_tutorial_manager.NotifyLoad(m_save.tutorialManager)) {
                return false;
            }

            return true;
        }

        private bool load_hot_seats_from_save(ICareerPlayerState cps
            , HotSeatScheduler hot_seat_scheduler
            , TeamManager team_manager
            , IncentiveFactory incentive_factory
            , IIncentiveList incentive_list
            , SponsorManager sponsor_manager
            , LeagueBundle<TeamFacility> team_facility_bundle) {
            // Bundles the saved player state with the managers it depends on into
            // CPS_ExtraDataParams and hands them to the controller view of m_career_player_state.
            // The cast throws InvalidCastException if the player state does not implement
            // ICareerPlayerStateController. The result of LoadExtraData is passed straight
            // through.
            var cpsc = (ICareerPlayerStateController)m_career_player_state;
            var cpsec_params = new CPS_ExtraDataParams();
            cpsec_params.data = m_save.careerPlayerState;
            cpsec_params.hot_seat_scheduler = hot_seat_scheduler;
            cpsec_params.team_manager = team_manager;
            cpsec_params.incentive_factory = incentive_factory;
            cpsec_params.incentive_list = incentive_list;
            cpsec_params.sponsor_manager = sponsor_manager;
            cpsec_params.team_facility_bundle = team_facility_bundle;

            if (!cpsc.LoadExtraData(cpsec_params)) {
                return false;
            }

            return true;
        }

        private IEnumerator set_league_for_next_event() {
            // Coroutine that makes the current series manager's league the active one. It waits on
            // SetCurrentLeague before choosing that league's default chassis for the race.
            var series_manager = get_current_series_manager();
            LeagueType league = series_manager.GetLeague();

            // switch the game over to the next event's league
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(league);

            // store what chassis the player will be racing
            m_race_chassis = TeamFacility.GetDefaultChassisTypeForLeague(league);
        }

        private bool does_player_own_team(LeagueType league) {
            // False when the player has no joined team in the league, and also when the joined
            // team is not player owned.
            var cps = m_career_player_state;
            var team = cps.GetJoinedTeamByLeague(league);
            return team != null && team.isPlayerOwned;
        }

        private void create_season_week_schedule() {
            // Fixed calendar of forty consecutive seven-day weeks, indexed 0 to 39. Calendar
            // lookups search this list, so it must be filled before find_week_of_date or
            // check_event_is_on_calendar run. Several weeks span two months, which is why the
            // day-slot code handles a month change.
            m_season_weeks = new List<Week>()
            {  new Week(new SeasonEvent.Date(2017, 2, 20), new SeasonEvent.Date(2017, 2, 26)), // 0
                new Week(new SeasonEvent.Date(2017, 2, 27), new SeasonEvent.Date(2017, 3, 5)), // 1
                new Week(new SeasonEvent.Date(2017, 3, 6), new SeasonEvent.Date(2017, 3, 12)), // 2
                new Week(new SeasonEvent.Date(2017, 3, 13), new SeasonEvent.Date(2017, 3, 19)), // 3
                new Week(new SeasonEvent.Date(2017, 3, 20), new SeasonEvent.Date(2017, 3, 26)), // 4
                new Week(new SeasonEvent.Date(2017, 3, 27), new SeasonEvent.Date(2017, 4, 2)), // 5
                new Week(new SeasonEvent.Date(2017, 4, 3), new SeasonEvent.Date(2017, 4, 9)), // 6
                new Week(new SeasonEvent.Date(2017, 4, 10), new SeasonEvent.Date(2017, 4, 16)), // 7
                new Week(new SeasonEvent.Date(2017, 4, 17), new SeasonEvent.Date(2017, 4, 23)), // 8
                new Week(new SeasonEvent.Date(2017, 4, 24), new SeasonEvent.Date(2017, 4, 30)), // 9
                new Week(new SeasonEvent.Date(2017, 5, 1), new SeasonEvent.Date(2017, 5, 7)), // 10
                new Week(new SeasonEvent.Date(2017, 5, 8), new SeasonEvent.Date(2017, 5, 14)), // 11
                new Week(new SeasonEvent.Date(2017, 5, 15), new SeasonEvent.Date(2017, 5, 21)), // 12
                new Week(new SeasonEvent.Date(2017, 5, 22), new SeasonEvent.Date(2017, 5, 28)), // 13
                new Week(new SeasonEvent.Date(2017, 5, 29), new SeasonEvent.Date(2017, 6, 4)), // 14
                new Week(new SeasonEvent.Date(2017, 6, 5), new SeasonEvent.Date(2017, 6, 11)), // 15
                new Week(new SeasonEvent.Date(2017, 6, 12), new SeasonEvent.Date(2017, 6, 18)), // 16
                new Week(new SeasonEvent.Date(2017, 6, 19), new SeasonEvent.Date(2017, 6, 25)), // 17
                new Week(new SeasonEvent.Date(2017, 6, 26), new SeasonEvent.Date(2017, 7, 2)), // 18
                new Week(new SeasonEvent.Date(2017, 7, 3), new SeasonEvent.Date(2017, 7, 9)), // 19
                new Week(new SeasonEvent.Date(2017, 7, 10), new SeasonEvent.Date(2017, 7, 16)), // 20
                new Week(new SeasonEvent.Date(2017, 7, 17), new SeasonEvent.Date(2017, 7, 23)), // 21
                new Week(new SeasonEvent.Date(2017, 7, 24), new SeasonEvent.Date(2017, 7, 30)), // 22
                new Week(new SeasonEvent.Date(2017, 7, 31), new SeasonEvent.Date(2017, 8, 6)), // 23
                new Week(new SeasonEvent.Date(2017, 8, 7), new SeasonEvent.Date(2017, 8, 13)), // 24
                new Week(new SeasonEvent.Date(2017, 8, 14), new SeasonEvent.Date(2017, 8, 20)), // 25
                new Week(new SeasonEvent.Date(2017, 8, 21), new SeasonEvent.Date(2017, 8, 27)), // 26
                new Week(new SeasonEvent.Date(2017, 8, 28), new SeasonEvent.Date(2017, 9, 3)), // 27
                new Week(new SeasonEvent.Date(2017, 9, 4), new SeasonEvent.Date(2017, 9, 10)), // 28
                new Week(new SeasonEvent.Date(2017, 9, 11), new SeasonEvent.Date(2017, 9, 17)), // 29
                new Week(new SeasonEvent.Date(2017, 9, 18), new SeasonEvent.Date(2017, 9, 24)), // 30
                new Week(new SeasonEvent.Date(2017, 9, 25), new SeasonEvent.Date(2017, 10, 1)), // 31
                new Week(new SeasonEvent.Date(2017, 10, 2), new SeasonEvent.Date(2017, 10, 8)), // 32
                new Week(new SeasonEvent.Date(2017, 10, 9), new SeasonEvent.Date(2017, 10, 15)), // 33
                new Week(new SeasonEvent.Date(2017, 10, 16), new SeasonEvent.Date(2017, 10, 22)), // 34
                new Week(new SeasonEvent.Date(2017, 10, 23), new SeasonEvent.Date(2017, 10, 29)), // 35
                new Week(new SeasonEvent.Date(2017, 10, 30), new SeasonEvent.Date(2017, 11, 5)), // 36
                new Week(new SeasonEvent.Date(2017, 11, 6), new SeasonEvent.Date(2017, 11, 12)), // 37
                new Week(new SeasonEvent.Date(2017, 11, 13), new SeasonEvent.Date(2017, 11, 19)), // 38
                new Week(new SeasonEvent.Date(2017, 11, 20), new SeasonEvent.Date(2017, 11, 26)) // 39
            };
        }

        private bool is_activated() {
            // The career counts as activated once the series manager bundle exists.
            return (m_career_series_managers != null);
        }

        private void fill_result_displays(PlayerRaceResult pr, ChassisDisplay chassis_before_race, ChassisDisplay chassis_after_race) {
            // Builds every post-race display. The race result display is filled first because the
            // hot seat and incentive displays copy its fanFinish. After that, only one follow-up
            // display is filled: a hot seat result when one is active; else a sim result for the
            // intro season of the player's hot seat league; else an incentive result when a player
            // race result exists.
            var cps_c = (ICareerPlayerStateController)m_career_player_state;
            var cps = m_career_player_state;
            HotSeatDisplay active_hot_seat = cps.GetActiveHotSeat();

            // Reads the league of the event in today's slot of the current week, using
            // m_current_day as the index into days.
            LeagueType current_league = m_current_week.days[(int)m_current_day].eventsLeague;

            NHostData.DamageReport report;
            // Without a player result the damage report is all zeros, which later classifies as
            // CLEAN.
            if (pr != null) {
                report = pr.DamageReport;
            }
            else {
                // create a dummy report with zeros only
                report = new NHostData.DamageReport();
                report.damage_aero = 0f;
                report.damage_chassis = 0f;
                report.damage_engine = 0f;
                report.damage_radiator = 0f;
            }

            fill_race_result_display(chassis_before_race, chassis_after_race, report);

            if (active_hot_seat != null) {
                fill_hot_seat_result_display(active_hot_seat);
            }
            else if (cps.PlayerIsInHotSeatLeague() && current_league == cps.GetHotSeatLeague() && cps_c.IsIntroSeason()) {
                fill_sim_result_display();
            }
            else if (pr != null) {
                var series_manager = get_current_series_manager();
                var season_progress = series_manager.GetSeasonProgress();
                // Looks up the finish at the event before the current index, the same index the
                // race result display uses.
                int event_idx = get_previous_event_idx(season_progress);
                int actual_finish = series_manager.GetSeasonProgressPlayerViewModel().GetFinishPos(event_idx);
                fill_incentive_result_display(pr, actual_finish);
            }
        }

        private void fill_race_result_display(ChassisDisplay chassis_before_race, ChassisDisplay chassis_after_race, NHostData.DamageReport damage_report) {
            // Builds m_race_result_display from the player's bay in the current league's facility.
            // It returns early without building anything when the finish position at the previous
            // event is negative. In that case m_race_result_display keeps whatever it held before.
            var cm = get_current_series_manager();
            var l = cm.GetLeague();
            var season_progress = cm.GetSeasonProgress();

            TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague(cm.GetLeague());
            int bayIdx = team_facility.GetPlayerBayIdx();

            int event_idx = get_previous_event_idx(season_progress);
            int actual_finish = cm.GetSeasonProgressPlayerViewModel().GetFinishPos(event_idx);
            if (actual_finish < 0) { return; } // as in, no result

            m_race_result_display = new RaceResultDisplay();
            // For each installed part, the matching chassis area gets its maximum condition, a
            // condition status before and after the race, and the pre-race bonus stored as the
            // after-race previous bonus. Wing data is filled only when the league has wings, and
            // other part types are ignored.
            List<CarPart> parts = team_facility.GetInstalledCarParts(bayIdx);

            m_race_result_display.chassisBeforeRace = chassis_before_race;
            m_race_result_display.chassisAfterRace = chassis_after_race;
            for (int i = 0; i < parts.Count; ++i) {
                CarPart part = parts[i];
                TeamDepartmentType DepartmentTypeEnum = part.GetPartType();
                switch (DepartmentTypeEnum) {
                case TeamDepartmentType.TDT_ENGINE:
                    m_race_result_display.chassisBeforeRace.engineMax = part.GetConditionMax();
                    m_race_result_display.chassisAfterRace.engineMax = part.GetConditionMax();
                    m_race_result_display.chassisBeforeRace.engineConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_before_race.engineCurrent);
                    m_race_result_display.chassisAfterRace.engineConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_after_race.engineCurrent);
                    m_race_result_display.chassisAfterRace.engineBonusPrevious =
                        chassis_before_race.engineBonusCurrent;
                    break;
                case TeamDepartmentType.TDT_CHASSIS:
                    m_race_result_display.chassisBeforeRace.chassisMax = part.GetConditionMax();
                    m_race_result_display.chassisAfterRace.chassisMax = part.GetConditionMax();
                    m_race_result_display.chassisBeforeRace.chassisConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_before_race.chassisCurrent);
                    m_race_result_display.chassisAfterRace.chassisConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_after_race.chassisCurrent);
                    m_race_result_display.chassisAfterRace.chassisBonusPrevious =
                        chassis_before_race.chassisBonusCurrent;
                    break;
                case TeamDepartmentType.TDT_SUSPENSION:
                    m_race_result_display.chassisBeforeRace.suspensionMax = part.GetConditionMax();
                    m_race_result_display.chassisAfterRace.suspensionMax = part.GetConditionMax();
                    m_race_result_display.chassisBeforeRace.suspensionConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_before_race.suspensionCurrent);
                    m_race_result_display.chassisAfterRace.suspensionConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_after_race.suspensionCurrent);
                    m_race_result_display.chassisAfterRace.suspensionBonusPrevious =
                        chassis_before_race.suspensionBonusCurrent;
                    break;
                case TeamDepartmentType.TDT_TIRES:
                    m_race_result_display.chassisBeforeRace.tiresMax = part.GetConditionMax();
                    m_race_result_display.chassisAfterRace.tiresMax = part.GetConditionMax();
                    m_race_result_display.chassisBeforeRace.tiresConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_before_race.tiresCurrent);
                    m_race_result_display.chassisAfterRace.tiresConditionStatus =
                        part.CalculateCarPartConditionStatus(chassis_after_race.tiresCurrent);
                    m_race_result_display.chassisAfterRace.tiresBonusPrevious =
                        chassis_before_race.tiresBonusCurrent;
                    break;
                case TeamDepartmentType.TDT_WINGS:
                    if (InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(l).hasWings) {
                        m_race_result_display.chassisBeforeRace.wingsMax = part.GetConditionMax();
                        m_race_result_display.chassisAfterRace.wingsMax = part.GetConditionMax();
                        m_race_result_display.chassisBeforeRace.wingsConditionStatus =
                            part.CalculateCarPartConditionStatus(chassis_before_race.wingsCurrent);
                        m_race_result_display.chassisAfterRace.wingsConditionStatus =
                            part.CalculateCarPartConditionStatus(chassis_after_race.wingsCurrent);
                        m_race_result_display.chassisAfterRace.wingsBonusPrevious =
                            chassis_before_race.wingsBonusCurrent;
                    }
                    break;
                default:
                    break;
                }
            }

            // overall damage
            float overall_damage = damage_report.damage_aero + damage_report.damage_chassis +
                damage_report.damage_engine + damage_report.damage_radiator;
            // Averages the four damage readings. Example: aero 0.2, chassis 0.4, engine 0 and
            // radiator 0.2 sum to 0.8, giving 0.2.
            overall_damage /= 4f;

            // adjust based on durability
            float overall_damage_durability =
                calc_overall_durability(team_facility.GetAllCarParts(bayIdx),
                                        team_facility.GetWorkPlans(bayIdx), l);
            // The factor is derived from the durability of all parts and work plans in the
            // player's bay.
            float durability_damage_factor =
                calc_durablity_damage_factor(overall_damage_durability);
            // The average is divided by the durability factor, and a zero factor forces damage to
            // 0 instead of dividing by zero. Continuing the example, 0.2 with a factor of 0.5
            // becomes 0.4.
            overall_damage =
                durability_damage_factor == 0 ? 0 : overall_damage / durability_damage_factor;

            // we have to flip AVG and OK due to confusions with the design team
            if (overall_damage <= 0.02f) {
                // The thresholds are inclusive upper bounds: up to 0.02 is CLEAN, up to 0.25
                // AVERAGE, up to 0.5 OK, and anything higher ROUGH. The example value 0.4 lands in
                // OK.
                m_race_result_display.returnDamageState = ReturnDamageState.CLEAN;
            }
            else if (overall_damage <= 0.25f) {
                m_race_result_display.returnDamageState = ReturnDamageState.AVERAGE;
            }
            else if (overall_damage <= 0.5f) {
                m_race_result_display.returnDamageState = ReturnDamageState.OK;
            }
            else {
                m_race_result_display.returnDamageState = ReturnDamageState.ROUGH;
            }

            var cps = m_career_player_state;
            // money
            // this is the game state's current money, we have to subtract the salary amount of the will-be new event (currentDay)
            m_race_result_display.moneyStart = cps.GetMoney()
                - get_event_team_and_merch_money_earned()
                - cps.GetPracticeAwardMoney();
            // moneyFinish is the current money, so the shown difference equals the team, merch and
            // practice amounts removed from moneyStart.
            m_race_result_display.moneyFinish = cps.GetMoney();

            // fans
            m_race_result_display.fanStart = cps.GetFans();
            LeagueType current_league = m_current_week.days[(int)m_current_day].eventsLeague;
            // fanFinish is projected: fans earned for the finish position in today's league are
            // added to the current count rather than read back from the player state. The hot seat
            // and incentive displays copy this value.
            m_race_result_display.fanFinish =
                cps.GetFans() + EventUtil.CalculateFansEarned(current_league, actual_finish);

            m_race_result_display.finishPos = actual_finish;
            // eventInfo comes from today's calendar slot, not from the season event list.
            m_race_result_display.eventInfo = m_current_week.days[(int)m_current_day].todaysEvent;
        }

        private void fill_hot_seat_result_display(HotSeatDisplay hot_seat_display) {
            // Builds the hot seat result display for the event before the current index.
            var current_series_manager = get_current_series_manager();
            var season_progress = current_series_manager.GetSeasonProgress();

            int event_idx = get_previous_event_idx(season_progress);

            m_hot_seat_result_display = make_hot_seat_display(hot_seat_display, season_progress, event_idx, HotSeatOfferType.HST_RESULT);
        }

        private bool hot_seat_succeeded(ISeasonProgressPlayerViewModel sp_player_vm, int event_idx,
            HotSeatDisplay hot_seat_display) {
            // Success means finishing at or above the required position. Positions are compared
            // numerically, so finishing 3rd against a requirement of 5 succeeds and 6th fails.
            return finish_pos_achieved(sp_player_vm, event_idx, hot_seat_display.finishPosRequired);
        }

        private bool finish_pos_achieved(ISeasonProgressPlayerViewModel sp_player_vm, int event_idx, int finish_pos_req) {
            int actual_finish = sp_player_vm.GetFinishPos(event_idx);
            return actual_finish <= finish_pos_req;
        }

        private HotSeatOfferDisplay make_hot_seat_display(
            HotSeatDisplay hot_seat_display, ISeasonProgress season_progress, int event_idx, HotSeatOfferType offer_type) {
            // Builds a hot seat offer or result display. For a result, weekDay is today, and the
            // finish and success come from the player view model. For an offer, the day is worked
            // out from the event date within the current week, finishResult is 0 and success is
            // false.
            var cps = m_career_player_state;
            var season_info = season_progress.GetSeasonInfo();
            var series_manager = get_current_series_manager();
            var sp_player_vm = series_manager.GetSeasonProgressPlayerViewModel();

            bool is_result = offer_type == HotSeatOfferType.HST_RESULT;
            var event_result = season_info.seasonEventList[event_idx];

            var hotSeatOfferDisplay = new HotSeatOfferDisplay();
            hotSeatOfferDisplay.carNumber = hot_seat_display.carNumber;
            hotSeatOfferDisplay.finishPosGoal = hot_seat_display.finishPosRequired;
            hotSeatOfferDisplay.offerType = offer_type;
            LeagueType hot_seat_league = cps.GetHotSeatLeague();
            hotSeatOfferDisplay.leagueInfo =
                InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(hot_seat_league);
            hotSeatOfferDisplay.eventInfo = event_result.eventInfo;
            hotSeatOfferDisplay.payout = hot_seat_display.payout;
            hotSeatOfferDisplay.teamLogo = hot_seat_display.team.teamLogo;
            hotSeatOfferDisplay.teamName = hot_seat_display.team.teamName;
            hotSeatOfferDisplay.teamRating = hot_seat_display.team.ranking;
            hotSeatOfferDisplay.trackName = event_result.eventInfo.track.trackName;
            hotSeatOfferDisplay.weekDay = is_result
                ? m_current_day
                : get_day_of_week(event_result.date, m_current_week.startDate,
                    m_current_week.endDate);

            int actual_finish = is_result ? sp_player_vm.GetFinishPos(event_idx) : 0;
            hotSeatOfferDisplay.finishResult = actual_finish;
            hotSeatOfferDisplay.success =
                is_result ? hot_seat_succeeded(sp_player_vm, event_idx, hot_seat_display) : false;

            // For an offer, success is false, so moneyFinish is CalculateMoneySum of the current
            // money and 0. For a result, the payout is added only on success.
            hotSeatOfferDisplay.moneyStart = cps.GetMoney();
            hotSeatOfferDisplay.moneyFinish =
                cps.CalculateMoneySum(cps.GetMoney(), hotSeatOfferDisplay.success ? hot_seat_display.payout : 0);
            if (is_result) {
                int money_value = hotSeatOfferDisplay.success ? hotSeatOfferDisplay.payout : 0;
                hotSeatOfferDisplay.moneyFinish = cps.CalculateMoneySum(cps.GetMoney(), money_value);
            }

            hotSeatOfferDisplay.fanStart = cps.GetFans();
            // Fan figures reuse the race result display's projected finish when one exists,
            // otherwise the current fans.
            hotSeatOfferDisplay.fanFinish = m_race_result_display != null
                ? m_race_result_display.fanFinish : cps.GetFans();
            return hotSeatOfferDisplay;
        }

        private void fill_sim_result_display() {
            // Builds the simulated race summary for the event before the current index. The winner
            // comes from the result row at position 0 of that event.
            LeagueType current_league = m_current_week.days[(int)m_current_day].eventsLeague;

            var series_manager = get_current_series_manager();
            var season_progress = series_manager.GetSeasonProgress();
            var season_info = season_progress.GetSeasonInfo();
            int event_idx = get_previous_event_idx(season_progress);
            var season_progress_vm = series_manager.GetSeasonProgressViewModel();

            m_sim_result_display = new SimResultDisplay();
            m_sim_result_display.league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(current_league);
            m_sim_result_display.seasonEvent = season_info.seasonEventList[event_idx];

            SPParticipantResultDisplayRow spprd = season_progress_vm.GetResultsForEventAtPosition(event_idx, 0);
            m_sim_result_display.winnerName = spprd.driverName;
            m_sim_result_display.winnerNumber = spprd.driverNumber;
            m_sim_result_display.winnerNumberImg = spprd.driverNumberImg;
        }

        private void fill_incentive_result_display(PlayerRaceResult pr, int actual_finish) {

            // Snapshots the league incentive's goals before update_incentive runs and again after
            // it, giving each goal an initial and a current view. Without an incentive the display
            // is set to null and no update happens. The goals array is sized from the snapshot
            // taken before the update, so both loops rely on the goal count staying the same.
            m_incentive_result_display = new IncentiveResultDisplay();
            var cpsc = (ICareerPlayerStateController)m_career_player_state;
            LeagueType league = get_current_league();
            Incentive incentive = cpsc.GetIncentive(league);
            if (incentive != null) {
                m_incentive_result_display.initialNumberOfRacesCompleted = incentive.racesCompleted;
                m_incentive_result_display.goals =
                    new IncentiveGoalDisplayDelta[incentive.goals.Count];
                for (int i = 0; i < incentive.goals.Count; ++i) {
                    m_incentive_result_display.goals[i] = new IncentiveGoalDisplayDelta();
                    m_incentive_result_display.goals[i].initialGoal =
                        new IncentiveGoalDisplay(incentive.goals[i]);
                }
            }

            if (incentive == null) {
                m_incentive_result_display = null;
                return;
            }

            // The second GetIncentive call reads the incentive after the race result has been
            // applied.
            update_incentive(pr, actual_finish);
            Incentive incentive_end = cpsc.GetIncentive(league);
            for (int i = 0; i < incentive_end.goals.Count; ++i) {
                m_incentive_result_display.goals[i].currentGoal =
                    new IncentiveGoalDisplay(incentive_end.goals[i]);
            }

            var cps = m_career_player_state;
            m_incentive_result_display.id = incentive_end.id;
            m_incentive_result_display.moneyStart = cps.GetMoney(); 
            // The payout is added to money only when the updated incentive reports success.
            m_incentive_result_display.moneyFinish = incentive_end.success
                ? cps.CalculateMoneySum(cps.GetMoney(), incentive_end.payout) : cps.GetMoney();
            m_incentive_result_display.numberOfRaces = incentive_end.races;
            m_incentive_result_display.currentNumberOfRacesCompleted =
                incentive_end.racesCompleted;
            m_incentive_result_display.payout = incentive_end.payout;
            m_incentive_result_display.success = incentive_end.success;
            m_incentive_result_display.complete = incentive_end.complete;
            var joined_team = cps.GetJoinedTeamByLeague(league);
            // Player-owned teams show their sponsor's logo; other teams show their own logo.
            m_incentive_result_display.teamLogo = joined_team.isPlayerOwned
                ? joined_team.sponsor.logo : joined_team.teamLogo;

            m_incentive_result_display.fanStart = cps.GetFans();
            m_incentive_result_display.fanFinish = m_race_result_display != null
                ? m_race_result_display.fanFinish : cps.GetFans();
        }

        private void fill_special_invite_display(TeamDisplay team) {
            // Picks the team member with the highest relationship score as the inviting persona.
            // Ties keep the earlier member because the comparison is strict. If no member scores
            // above the starting value, invitePersona is left unset.
            m_special_invite_display = new TeamInviteDisplay();

            m_special_invite_display.team = team;

            int best_relationship = -141;

            for (int i = 0; i < team.members.Count; ++i) {
                int member_relationship = m_relation_manager.GetRelationshipScore(team.members[i].id);
                if (best_relationship < member_relationship) {
                    m_special_invite_display.invitePersona = team.members[i];
                    best_relationship = member_relationship;
                }
            }
        }

        private int get_current_event_idx(ISeasonProgress season_progress) {
            // Index of the current event, or of the last event once the season is finished. For
            // example, a finished 36-event season gives 35.
            var season_info = season_progress.GetSeasonInfo();

            int event_idx =
                season_progress.IsSeasonFinished()
                ? (season_info.seasonEventList.Count - 1)
                : season_progress.GetCurrentEventIdx();

            return event_idx;
        }

        private int get_previous_event_idx(ISeasonProgress season_progress) {
            // Index of the event before the current one. A finished season counts from the list
            // length, so 36 events give 35. An unfinished season at index 4 gives 3, and at index
            // 0 gives -1, which callers must treat as no event.
            var season_info = season_progress.GetSeasonInfo();

            int event_idx =
                season_progress.IsSeasonFinished()
                ? season_info.seasonEventList.Count
                : season_progress.GetCurrentEventIdx();

            event_idx -= 1;

            return event_idx;
        }

        private LeagueType get_current_league() {
            var csm = get_current_series_manager();
            return csm.GetLeague();
        }

        private void update_incentive(PlayerRaceResult pr, int actual_finish) {
            // Applies the player race result and finish to the current league's incentive. Nothing
            // happens without a result.
            if (pr != null) {
                var cpsc = (ICareerPlayerStateController)m_career_player_state;
                LeagueType league = get_current_league();
                cpsc.GetIncentive(league).UpdateIncentive(pr, actual_finish);
            }
        }

        private void update_incentive_offer() {
            // Creates a random incentive offer for the current league when the season is still
            // running, the player races in that league and no offer is pending. The offer draws on
            // the player's bracket position and the joined team's ranking. Returns early when no
            // current series manager exists.
            var current_series_mgr = get_current_series_manager();
            if (current_series_mgr == null) { return; }

            var cpsc = (ICareerPlayerStateController)m_career_player_state;
            var cps = m_career_player_state;
            LeagueType league = get_current_league();
            var season_progress = m_career_series_managers.GetByLeague(league).GetSeasonProgress();

            if (!season_progress.IsSeasonFinished() && cps.PlayerIsInLeague(league) &&
                cpsc.GetIncentiveOffer(league) == null) {
                var rnd_incentive_offer_params = new RandomIncentiveOfferCreationParams();
                rnd_incentive_offer_params.league = league;
                rnd_incentive_offer_params.seasonProgress =
                    current_series_mgr.GetSeasonProgress();
                rnd_incentive_offer_params.standingsPosition =
                    current_series_mgr.GetSeasonProgressPlayerViewModel().GetBracketPos();
                rnd_incentive_offer_params.leagueRank =
                    cps.GetJoinedTeamByLeague(rnd_incentive_offer_params.league).ranking;
                var incentive_offer =
                    m_incentive_factory.MakeRandomIncentiveOffer(rnd_incentive_offer_params);
                cpsc.SetIncentiveOffer(incentive_offer, league);
            }
        }
    }
}
