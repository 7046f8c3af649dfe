/*
 * Builds the team offer lists, career statistic totals and simulated races for the career screen.
 * Team lists come from get_available_teams, which picks one of three sources: a position-free
 * list, the unlocked hot seat teams, or the normal offers. That list is then ordered with
 * sort_by_difficulty. Each statistic total adds the player's figure from the league's historic
 * seasons to the live season's figure, and the live part is dropped during POST_SEASON. Race
 * simulation submits results before committing them. notify_event_complete simulates any
 * off-calendar events, then refreshes the week, the offers and the per-event state in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using DORNEMEX.Common.Util;
using DORNEMEX.Game;
using DORNEMEX.HotSeatData;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.GameState
{
    public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator
    {
        /// <summary>
        /// Builds one offer row by checking the team against each join requirement (finish
        /// position, reputation, no rivals, friend invite), using the player's current reputation
        /// and relations. The row also flags whether the team is the league's special invite and
        /// whether it is the team passed in as current. A null current_team leaves isCurrentTeam
        /// false.
        /// </summary>
        private TeamStatusDisplay create_team_status_display(ITeamInfo team, ITeamDisplay current_team)
        {
            var series_manager = m_career_series_managers.GetByLeague(team.league);
            ISeasonProgressPlayerViewModel season_progress_player_data = series_manager.GetSeasonProgressPlayerViewModel();

            // When the player has already reached a league above this one, position 0 is used.
            // Bracket position 0 is the top spot, since calc_championship_wins_in_league counts a
            // title at 0, so the position requirement is checked as if the player had led.
            int pos = is_in_higher_league(team.league, m_career_player_state) ? 0 : season_progress_player_data.GetBracketPos();

            int current_reputation = m_relation_manager.CalcReputation();
            // Friend score and the rivals check are both taken over this team's members only,
            // while reputation is a single overall value.
            int current_friend_score = m_relation_manager.CalcFriendScore(team.members);
            bool team_has_rivals = m_relation_manager.HasRivalsInList(team.members);

            ICareerPlayerStateController cps = m_career_player_state;
            TeamStatusDisplay team_status = new TeamStatusDisplay()
            {
                team = new TeamDisplay(team, m_sponsor_manager.GetSponsorByTeam(team)),
                metPosReq = m_team_manager.MeetsPosReq(pos, team),
                metRepReq = m_team_manager.MeetsRepReq(current_reputation, team),
                metNoRivalsReq = m_team_manager.MeetsNoRivalsReq(team_has_rivals, team),
                metInviteReq = m_team_manager.MeetsInviteFriendReq(current_friend_score, team),
                isSpecialInviteTeam = cps.GetSpecialInviteTeam(team.league) == team.id,
                isCurrentTeam = current_team != null ? team.id == current_team.id : false
            };
            return team_status;
        }

        /// <summary>
        /// Career race count for one league: the historic seasons' total plus the current season's
        /// races. Example: 30 historic races and 12 this season give 42, but during POST_SEASON the
        /// current season adds 0, so the result is 30. The calc_*_in_league methods below follow
        /// the same pattern for other stats.
        /// </summary>
        private int calc_races_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            // The player is identified by the participant id of the current season, and the
            // historic seasons are searched for that same id.
            int historic_races = SeasonHistorian.GetTotalRaces(historic_seasons, player_id);
            int season_races = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().races : 0;

            return historic_races + season_races;
        }

        /// <summary>
        /// Same historic-plus-current sum as calc_races_in_league, for laps completed. The current
        /// season is likewise skipped in POST_SEASON.
        /// </summary>
        private int calc_laps_completed_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_laps_completed = SeasonHistorian.GetTotalLapsCompleted(historic_seasons, player_id);
            int season_laps_completed = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().lapsCompleted : 0;

            return historic_laps_completed + season_laps_completed;
        }

        /// <summary>
        /// Same historic-plus-current sum, for laps led.
        /// </summary>
        private int calc_laps_led_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_laps_led = SeasonHistorian.GetTotalLapsLed(historic_seasons, player_id);
            int season_laps_led = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().lapsLed : 0;

            return historic_laps_led + season_laps_led;
        }

        /// <summary>
        /// Same historic-plus-current sum, for pole qualifies.
        /// </summary>
        private int calc_pole_qualifies_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_pole_qualifies = SeasonHistorian.GetTotalPoleQualifies(historic_seasons, player_id);
            int season_pole_qualifies = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().poleQualifies : 0;

            return historic_pole_qualifies + season_pole_qualifies;
        }

        /// <summary>
        /// Same historic-plus-current sum, for top-20 finishes.
        /// </summary>
        private int calc_top20s_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_top20s = SeasonHistorian.GetTotalTop20s(historic_seasons, player_id);
            int season_top20s = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().top20s : 0;

            return historic_top20s + season_top20s;
        }

        /// <summary>
        /// Same historic-plus-current sum, for top-10 finishes.
        /// </summary>
        private int calc_top10s_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_top10s = SeasonHistorian.GetTotalTop10s(historic_seasons, player_id);
            int season_top10s = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().top10s : 0;

            return historic_top10s + season_top10s;
        }

        /// <summary>
        /// Same historic-plus-current sum, for top-5 finishes.
        /// </summary>
        private int calc_top5s_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_top5s = SeasonHistorian.GetTotalTop5s(historic_seasons, player_id);
            int season_top5s = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().top5s : 0;

            return historic_top5s + season_top5s;
        }

        /// <summary>
        /// Same historic-plus-current sum, for race wins.
        /// </summary>
        private int calc_wins_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            var season_progress = series_manager.GetSeasonProgress();

            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int historic_wins = SeasonHistorian.GetTotalWins(historic_seasons, player_id);
            int season_wins = get_career_progress_state() != CareerProgressState.POST_SEASON ? season_progress.CalcPlayerSeasonStats().wins : 0;

            return historic_wins + season_wins;
        }

        /// <summary>
        /// Historic championship wins plus one more when the current season is finished with the
        /// player at bracket position 0. Example: 2 historic titles plus a finished season at
        /// position 0 give 3, but during POST_SEASON the result is 2.
        /// </summary>
        private int calc_championship_wins_in_league(LeagueType league)
        {
            var series_manager = m_career_series_managers.GetByLeague(league);
            ISeasonProgress season_progress = series_manager.GetSeasonProgress();
            var historic_seasons = m_historic_seasons.GetHistoricSeasonsByLeague(league);
            ParticipantId player_id = season_progress.GetPlayerParticipantId();
            int championship_wins = SeasonHistorian.CalcChampionshipWins(historic_seasons, player_id);

            int current_season_championship_win = 0;
            if (season_progress.IsSeasonFinished() &&
                series_manager.GetSeasonProgressPlayerViewModel().GetBracketPos() == 0)
            {
                current_season_championship_win = 1;
            }
            // This step runs after the finished-season check, so in POST_SEASON it zeroes any
            // title found there.
            current_season_championship_win = get_career_progress_state() != CareerProgressState.POST_SEASON ? current_season_championship_win : 0;
            return championship_wins + current_season_championship_win;
        }

        /// <summary>
        /// Comparator for List.Sort. Each numeric key uses b minus a, so larger values sort first.
        /// Example: rankings 3 and 5 give 5 - 3 = 2, so the ranking-5 team comes first. Later keys
        /// only break ties in earlier ones.
        /// </summary>
        private int sort_by_difficulty(TeamStatusDisplay a, TeamStatusDisplay b)
        {
            if (a.team.ranking != b.team.ranking)
                return b.team.ranking - a.team.ranking;

            if (a.team.unlockFinishPosition != b.team.unlockFinishPosition)
                return b.team.unlockFinishPosition - a.team.unlockFinishPosition;

            if (a.team.reputationReq != b.team.reputationReq)
                return b.team.reputationReq - a.team.reputationReq;

            // Returning 1 when a carries the no-rivals requirement puts teams without that
            // requirement ahead of those with it.
            if (a.team.noRivalsOnTeamReq != b.team.noRivalsOnTeamReq)
                return a.team.noRivalsOnTeamReq ? 1 : -1;

            // The names are compared as b against a, so the final tiebreak is reverse
            // alphabetical.
            return b.team.teamName.CompareTo(a.team.teamName);
        }

        /// <summary>
        /// Treats the leagues as a ladder of CUP above XFINITY above TRUCK. It is true only when
        /// the player is in a league above the one given: TRUCK counts if the player is in CUP or
        /// XFINITY, XFINITY only if in CUP. CUP and any other league give false.
        /// </summary>
        private bool is_in_higher_league(LeagueType league, ICareerPlayerState cps)
        {
            bool is_in_cup_series = cps.PlayerIsInLeague(LeagueType.CUP);
            bool is_in_xfinity_series = cps.PlayerIsInLeague(LeagueType.XFINITY);

            switch (league)
            {
                case LeagueType.CUP:
                    return false;
                case LeagueType.TRUCK:
                    return is_in_cup_series || is_in_xfinity_series;
                case LeagueType.XFINITY:
                    return is_in_cup_series;
            }
            return false;
        }

        /// <summary>
        /// Sorts the helper's list in place with sort_by_difficulty before returning it.
        /// </summary>
        private List<TeamStatusDisplay> get_available_teams(LeagueType league)
        {
            var available_teams = get_available_teams_helper(league);
            available_teams.Sort(sort_by_difficulty);
            return available_teams;
        }

        /// <summary>
        /// Chooses the source of offers. A league below the player's highest gets the position-free
        /// list. The player's hot seat league gets its unlocked teams. A league the player is
        /// racing in gets offers filtered by bracket position. Any other league gets an empty list.
        /// </summary>
        private List<TeamStatusDisplay> get_available_teams_helper(LeagueType league)
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            ICareerPlayerState cps = m_career_player_state;
            // This check comes first, so a lower league is never treated as a hot seat league
            // here.
            if (is_in_higher_league(league, m_career_player_state))
            {
                return get_availiable_teams_ignoring_pos(league);
            }
            if (cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league)
            {
                // Each unlocked id is resolved in this league. The current team passed in is null,
                // so every hot seat row has isCurrentTeam false.
                var unlocked_ids = cpsc.GetUnlockedHotSeatTeamIds();
                List<TeamStatusDisplay> available_teams = new List<TeamStatusDisplay>();
                ITeamDisplay no_current_team = null;
                unlocked_ids.ForEach(t_id =>
                {
                    available_teams.Add(create_team_status_display(m_team_manager.FindTeamByIdAndLeague(t_id, league), no_current_team));
                });
                return available_teams;
            }
            else if (cps.PlayerIsInLeague(league))
            {
                // The player's current bracket position in this league drives the position
                // requirement.
                CareerSeriesManager series_man = m_career_series_managers.GetByLeague(league);
                var season_progress_player_data = series_man.GetSeasonProgressPlayerViewModel();
                int pos = season_progress_player_data.GetBracketPos();

                return get_current_available_teams(league, pos);
            }
            else
            {
                return new List<TeamStatusDisplay>();
            }
        }

        private List<TeamStatusDisplay> get_availiable_teams_ignoring_pos(LeagueType league)
        {
            // Passes position 0, the top bracket spot, so finish position never filters teams out.
            return get_current_available_teams(league, 0);
        }

        /// <summary>
        /// Collects the inputs for FindAvailableTeams: reputation, rivals from the relation
        /// manager, the current team's id, this league's team picks and the special invite team.
        /// The sponsor manager is passed along as well.
        /// </summary>
        private List<TeamStatusDisplay> get_current_available_teams(LeagueType league, int pos)
        {
            ICareerPlayerState cps = m_career_player_state;
            var series_manager = m_career_series_managers.GetByLeague(league);
            ISeasonProgress season_progress = series_manager.GetSeasonProgress();
            int reputation = m_relation_manager.CalcReputation();
            ITeamDisplay current_team = null;
            // In POST_SEASON the current team is the one joined in the most recent season;
            // otherwise it is the team joined now. If there is none, a null id is passed on.
            if (get_career_progress_state() == CareerProgressState.POST_SEASON)
            {
                current_team = cps.GetJoinedTeamByLeagueInRecentSeason(league);
            }
            else
            {
                current_team = cps.GetJoinedTeamByLeague(league);
            }
            TeamId current_team_id = current_team != null ? current_team.id : null;
            var rivals = m_relation_manager.GetRivalsByAngerLevel(5, season_progress);

            ICareerPlayerStateController cpsc = m_career_player_state;
            // The picks are copied into a new list, so appending the special invite below does not
            // change the collection returned by GetTeamPicks.
            List<TeamId> team_picks = new List<TeamId>();
            team_picks.AddRange(cpsc.GetTeamPicks(league));
            TeamId special_invite_team = cpsc.GetSpecialInviteTeam(league);
            // A special invite team is only added when one exists for this league.
            if (special_invite_team != null)
            {
                team_picks.Add(special_invite_team);
            }

            var teams = m_team_manager.FindAvailableTeams(pos, reputation, rivals, current_team_id, league, team_picks, m_sponsor_manager);
            return teams;
        }

        /// <summary>
        /// CUP averages five values including wings, other leagues four, on the 0-100 scale of the
        /// race model (stats run 0 to TeamChassis.STAT_MAX). Example: chassis 24, engine 27,
        /// suspension 21, tires 18, wings 30 give 80 in CUP and 75 elsewhere.
        /// </summary>
        private float get_chassis_rating(TeamChassis chassis)
        {
            // The league checked is the current league from get_current_league, not anything
            // stored on the chassis.
            if (get_current_league() == LeagueType.CUP)
            {
                return (chassis.chassis + chassis.engine + chassis.suspension + chassis.tires + chassis.wings) / 5.0f * 100f / TeamChassis.STAT_MAX;
            }
            return (chassis.chassis + chassis.engine + chassis.suspension + chassis.tires) / 4.0f * 100f / TeamChassis.STAT_MAX;
        }

        /// <summary>
        /// Simulates a race that includes the player. The rating of the player's race chassis is
        /// passed to the race model. Results are submitted, then the player's incidents are stored,
        /// then the model's results handler is committed. Both result calls go through this
        /// object's IStandingsResultsHandler view.
        /// </summary>
        private void fake_race()
        {
            IRosterGenerator roster_gen = new SimpleRosterGenerator();
            ISeasonProgress season_progress = GSProxy.gameState.GetSeasonProgress();
            List<CarEntry> roster = roster_gen.CreateRosterWithPlayers(season_progress);

            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            TeamChassis chassis = get_race_chassis();
            float pRating = get_chassis_rating(chassis);
            ISimRaceModel race_model = new SimpleSimRaceModel(season_progress, roster, pRating);
            IStandingsResultsHandler standings_handler = this;
            standings_handler.SubmitRaceResults(race_model.GetResults());
            // The player's persona is found from the season's player participant, and
            // m_incidents_this_race then keeps only incidents involving that persona.
            PersonaId player_persona_id = season_progress.GetParticipantSeasonInfo(season_progress.GetPlayerParticipantId()).personaId;
            m_incidents_this_race = race_model.GetIncidentsWithPersona(player_persona_id);
            RaceResultsHandler race_results_handler = race_model.GetRaceResultsHandler();
            standings_handler.CommitRaceResults(race_results_handler);
        }

        /// <summary>
        /// Makes a results handler for the previous event, using its track, its event id and the
        /// player's record on that track.
        /// </summary>
        private RaceResultsHandler create_fake_race_return(ISeasonProgress season_progress)
        {
            int previous_event_idx = get_previous_event_idx(season_progress);
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            // A negative previous index, as happens before any event has run, is clamped to 0 so
            // the first event is used.
            SeasonEvent season_event = season_progress.GetSeasonInfo().seasonEventList[previous_event_idx < 0 ? 0 : previous_event_idx];

            TrackId track_id = season_event.eventInfo.track.id;
            TrackRecord track_record = GSProxy.playerState.GetTrackRecord(league, track_id, 0);

            RaceResultsHandler race_results_handler = new RaceResultsHandler(track_id, season_event.eventInfo.id, track_record);
            return race_results_handler;
        }

        /// <summary>
        /// True only when the event's date falls in a loaded week and that week's day holds this
        /// same event. It is false if no week covers the date, the day has no event or the day has
        /// a different event. Only the first week whose range contains the date is checked.
        /// </summary>
        private bool next_event_is_on_calendar(SeasonProgress season_progress, SeasonEvent season_event)
        {
            for (int i = 0; i < m_season_weeks.Count; i++)
            {
                Week week = m_season_weeks[i];
                if (is_date_between_dates(season_event.date, week.startDate, week.endDate))
                {
                    var day = get_day_of_week(season_event.date, week.startDate, week.endDate);
                    return week.days[(int)day].todaysEvent != null
                        && week.days[(int)day].todaysEvent.id == season_event.eventInfo.id;
                }
            }
            return false;
        }

        /// <summary>
        /// Switches the current series manager to the given league for a while, then simulates
        /// races one by one until the next event appears on the calendar or the season has no next
        /// event. Those races show no results and skip state enforcement. Afterwards the earlier
        /// league override is put back.
        /// </summary>
        private void sim_to_next_calendar_event(CareerSeriesManager series_manager)
        {
            // The override in place before this call is saved so it can be restored at the end.
            LeagueType prev_league_override = m_current_event_league_override;
            bool should_override_league = should_override_current_league();
            if(should_override_league)
            {
                clear_current_event_league_override();
            }
            override_current_series_manager(series_manager.GetLeague());
            
            var season_progress = series_manager.GetSeasonProgress();
            var season_event = get_next_event_from_season(season_progress);
            // A null next event means the season is out of events, which ends the loop even if no
            // event was on the calendar.
            while (season_event != null && !next_event_is_on_calendar(season_progress, season_event))
            {
                sim_race(false, false);
                season_event = get_next_event_from_season(season_progress);
            }

            clear_current_event_league_override();

            // The series manager is only switched back when clearing the override actually changed
            // it.
            if(m_current_event_league_override != prev_league_override)
            {
                override_current_series_manager(prev_league_override);
            }
        }

        /// <summary>
        /// Simulates a race for the current series without the player, using a fixed rating of 100.
        /// Results are submitted and then committed with a null results handler, so there is no
        /// track record to update.
        /// </summary>
        private void sim_race(bool should_display_results, bool should_enforce_state = true)
        {
            IRosterGenerator roster_gen = new SimpleRosterGenerator();
            ISeasonProgress season_progress = get_current_series_manager().GetSeasonProgress();
            List<CarEntry> roster = roster_gen.CreateRosterWithoutPlayers(season_progress);

            ISimRaceModel race_model = new SimpleSimRaceModel(season_progress, roster, 100);
            ISPParticipantRaceResults[] results = race_model.GetResults();

            submit_race_results(results, should_enforce_state);
            RaceResultsHandler rrh = null;
            commit_race_results(rrh, should_display_results, should_enforce_state);
        }

        private void clear_last_track_from_tweet_manager()
        {
            m_tweet_manager.SetLastEvent(null);
        }

        /// <summary>
        /// Coroutine run after an event. The steps are in this order: clear the result displays and
        /// recently completed goals, simulate events missing from the calendar, move to the next
        /// event's league, and refresh the week and incentive offer. At season or career end it
        /// prepares the post season and stops; otherwise it also fills the offer displays.
        /// </summary>
        private System.Collections.IEnumerator notify_event_complete()
        {
            reset_result_displays();
            ICareerPlayerStateController cpsc = m_career_player_state;
            cpsc.ClearRecentlyCompletedGoals();

            sim_to_next_calendar_event(get_current_series_manager());

            // The override left by sim_to_next_calendar_event is cleared again so the current
            // series manager is chosen for the next event.
            clear_current_event_league_override();
            var csm = get_current_series_manager();
            if(csm != null)
            {
                yield return set_league_for_next_event();
            }
            
            update_this_week();
            update_incentive_offer();
            CareerProgressState state = get_career_progress_state();
            // This early exit skips the offer displays and leaves m_special_invite_display and
            // m_recent_sponsors_achieved as they are.
            if (state == CareerProgressState.POST_SEASON || state == CareerProgressState.POST_CAREER)
            {
                prepare_post_season();
                clear_last_track_from_tweet_manager();
                m_relation_manager.ClearIncidents();
                yield break;
            }
            // Offer displays are filled only after update_this_week and update_incentive_offer
            // have run.
            yield return crt_fill_offer_displays();
            clear_last_track_from_tweet_manager();

            m_relation_manager.ClearIncidents();
            m_special_invite_display = null;
            m_recent_sponsors_achieved.Clear();
        }

        /// <summary>
        /// Clears the offer displays and marks the current hot seat's offer as shown before telling
        /// the player state the player is ready. It also clears the new-team-pick flag for the
        /// current league. A hot seat of another type becomes null through the as cast and is
        /// skipped.
        /// </summary>
        private void notify_ready_to_race()
        {
           reset_offer_displays();
            ICareerPlayerStateController cpsc = m_career_player_state;
            HotSeat curr_hot_seat = cpsc.GetHotSeat() != null ? cpsc.GetHotSeat() as HotSeat : null;
            if (curr_hot_seat != null)
            {
                curr_hot_seat.SetWasOfferDisplayed(true);
            }
            cpsc.NotifyReadyToRace();
            m_has_new_team_pick.SetByLeague(get_current_league(), false);
        }

        /// <summary>
        /// Stores the chosen chassis type, then recomputes upgrades so they reflect it.
        /// </summary>
        private void set_race_chassis(LeagueType league, int bay_idx, TeamChassisType chassis_type)
        {
            m_race_chassis = chassis_type;
            update_upgrades();
        }

        private LeagueType get_league_type_for_next_event()
        {
            // init_validation is called with a label before the current series manager is read.
            init_validation("LeagueTypeForNextEvent");
            return get_current_series_manager().GetLeague();
        }

        /// <summary>
        /// Returns the highest league in which the player has joined a team, checking CUP, then
        /// XFINITY, then TRUCK. With no joined team it falls back to the next event's league if a
        /// series manager exists, else the league manager's current league.
        /// </summary>
        private LeagueType get_league_type_for_highest_joined_team()
        {
            init_validation("LeagueTypeForHighestJoinedTeam");

            ICareerPlayerState cps = m_career_player_state;
            LeagueType league;
            league = LeagueType.CUP;
            if (cps.GetJoinedTeamByLeague(league) != null)
            {
                return league;
            }
            league = LeagueType.XFINITY;
            if (cps.GetJoinedTeamByLeague(league) != null)
            {
                return league;
            }
            league = LeagueType.TRUCK;
            if (cps.GetJoinedTeamByLeague(league) != null)
            {
                return league;
            }

            CareerSeriesManager series_manager = get_current_series_manager();
            if (series_manager != null)
            {
                return get_league_type_for_next_event();
            }

            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
        }

        private bool is_player_on_team_for_league(LeagueType league)
        {
            ICareerPlayerState cps = m_career_player_state;
            return cps.GetJoinedTeamByLeague(league) != null;
        }

        /// <summary>
        /// Comparator: higher relation score first. Ties are ordered by last name, then first name,
        /// ascending, with both personas looked up in the current league's career persona list.
        /// </summary>
        private int sort_relations_by_score_then_alpha(RelationDisplay a, RelationDisplay b)
        {
            if (a.score != b.score)
            {
                return b.score - a.score;
            }
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            var league_data_provider = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league);
            IPersona p_a = league_data_provider.careerPersonaList.GetById(a.personaId);
            IPersona p_b = league_data_provider.careerPersonaList.GetById(b.personaId);
            if (p_a.lastName != p_b.lastName)
            {
                return p_a.lastName.CompareTo(p_b.lastName);
            }
            return p_a.firstName.CompareTo(p_b.firstName);
        }

        /// <summary>
        /// True when any event from the current index to the end of the season is a hot seat event
        /// in this season's league. A finished season always gives false.
        /// </summary>
        private bool hot_seats_are_remaining(ISeasonProgress season_progress)
        {
            if (!season_progress.IsSeasonFinished())
            {
                ISeasonInfo season_info = season_progress.GetSeasonInfo();
                int idx = season_progress.GetCurrentEventIdx();
                for (; idx < season_info.seasonEventList.Count; ++idx)
                {
                    var LEAGUE = season_info.leagueType;
                    if (m_hot_seat_scheduler.IsEventHotSeat(season_info.seasonEventList[idx].eventInfo.id, LEAGUE)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Configures the league's facility once, from the joined team's config. Nothing happens if
        /// the player is not in the league, the facility is already configured or no team is joined
        /// there.
        /// </summary>
        private void config_team_facility(LeagueBundle<TeamFacility> team_facility_bundle, ICareerPlayerState cps, LeagueType league)
        {
            if (cps.PlayerIsInLeague(league))
            {
                TeamFacility facility = team_facility_bundle.GetByLeague(league);
                if (!facility.IsConfigured())
                {
                    ITeamDisplay team = cps.GetJoinedTeamByLeague(league);
                    if (team == null)
                    {
                        return;
                    }
                    TeamFacilityConfig facility_config = TeamDataLibrary.GetFacilityConfigForTeam(team);
                    team_facility_bundle.GetByLeague(league).ConfigureFacility(facility_config);
                }
            }
        }

        private TeamFacility create_team_facility(LeagueType league)
        {
            return new TeamFacility(league);
        }

        /// <summary>
        /// Gives each player-owned joined team the facility for its league from
        /// m_current_team_facility_bundle. Other joined teams are left alone.
        /// </summary>
        private void attach_facilities_to_custom_teams(ICareerPlayerState cps, ICareerPlayerStateController cpsc)
        {
            List<ITeamDisplay> joined_teams = cps.GetJoinedTeams();
            for (int i = 0; i < joined_teams.Count; ++i)
            {
                if (joined_teams[i].isPlayerOwned)
                {
                    PlayerOwnedTeam player_team = cpsc.GetPlayerOwnedTeamForLeague(joined_teams[i].league);
                    player_team.SetFacility(m_current_team_facility_bundle.GetByLeague(player_team.league));
                }
            }
        }

        private int get_season_count()
        {
            // The count covers historic seasons only, so the season in progress is not included.
            return m_historic_seasons.Count;
        }

        private bool can_player_own_team()
        {
            // Always true.
            return true;
        }
    }
}
