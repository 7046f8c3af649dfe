/*
 * Drives a racing career through a season calendar across three leagues, each with its own series
 * manager. The career state (pre-career, post-season, pre-season, post-event, pre-event or ready
 * to race) is never stored; it is worked out on each call from the series managers' season
 * progress, the player state and which result or offer displays are open, and
 * get_career_progress_state checks the tests in a fixed priority. create_calendar fills the week
 * list with each league's events, and init_calendar_to_event then moves the current week and day
 * to an event and schedules or activates hot seats. prepare_post_season closes a season: it
 * records history, grants awards, adds sponsors, makes next season's team picks and decides per
 * league whether the career can continue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DORNEMEX.Types;
using DORNEMEX.Game;

namespace DORNEMEX.GameState
{
    public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator
    {
        /// <summary>
        /// One series manager per league; every "next event" and "previous event" lookup compares
        /// all three of them.
        /// </summary>
        LeagueBundle <CareerSeriesManager> m_career_series_managers = null;
        CareerProgressSaveable  m_save = null;
        CareerPlayerState       m_career_player_state = new CareerPlayerState();
        /// <summary>
        /// The week the calendar currently points at; update_this_week replaces it with an empty
        /// Week once the career is in post season.
        /// </summary>
        Week                    m_current_week;
        /// <summary>
        /// Weeks of the season in date order, each holding a fixed array of days; create_calendar
        /// writes events into these days, so the weeks must already exist before it runs.
        /// </summary>
        List<Week>              m_season_weeks = null;
        /// <summary>
        /// Index into m_season_weeks for m_current_week; set to -1 in post season, so readers must
        /// check the state before indexing with it.
        /// </summary>
        int                     m_current_week_idx;
        /// <summary>
        /// Day within the current week, used as an index into days[]; set to DayOfWeek.LENGTH in
        /// post season as an out-of-range marker.
        /// </summary>
        DayOfWeek               m_current_day;
        DORNEMEX.Game.TeamManager            m_team_manager;
        IncentiveFactory                m_incentive_factory;
        DORNEMEX.Game.HotSeatScheduler       m_hot_seat_scheduler;
        SimResultDisplay                m_sim_result_display;
        RaceResultDisplay               m_race_result_display;
        HotSeatOfferDisplay             m_hot_seat_result_display;
        IncentiveResultDisplay          m_incentive_result_display;
        TeamInviteDisplay               m_special_invite_display;
        OfferDisplay                    m_offer;
        HotSeatOfferDisplay             m_hot_seat_offer_display;
        IncentiveOfferDisplay           m_incentive_offer_display;
        List<RecentlyEarnedSponsor>     m_recent_sponsors_achieved = null;
        UpgradeCollection               m_upgrades = null;
        DORNEMEX.Game.RelationManager        m_relation_manager;
        List<DORNEMEX.Game.IncidentPacket>   m_incidents_this_race = null;
        LeagueBundle<DORNEMEX.Game.TeamFacility> m_current_team_facility_bundle = null;
        LeagueBundle<object>            m_paused_team_facilities = null;
        TeamChassisType                 m_race_chassis;
        SponsorManager                  m_sponsor_manager;
        DORNEMEX.Game.ShowcaseManager        m_showcase_manager;
        TweetManager                    m_tweet_manager;
        DORNEMEX.Game.TeamPickScheduler      m_team_pick_scheduler;
        /// <summary>
        /// LeagueType.MAX means "no override"; any other value makes get_current_series_manager
        /// return that league and makes the pre-season, post-season and post-season-prep tests
        /// report false.
        /// </summary>
        LeagueType                      m_current_event_league_override = LeagueType.MAX;
        /// <summary>
        /// Per-league flag that a new team pick is waiting; is_pre_event treats a set flag like a
        /// missing incentive.
        /// </summary>
        LeagueBundle<bool>              m_has_new_team_pick = null;
        /// <summary>
        /// Per-league continue-or-retire result filled by set_post_season_status;
        /// is_post_season_prep checks whether all entries are null.
        /// </summary>
        LeagueBundle<PostSeasonStatus>  m_post_season_league_status = null;
        /// <summary>
        /// Per-league flag for a seen series intro; any true entry means the career is past its
        /// start.
        /// </summary>
        LeagueBundle<bool>              m_has_seen_series_intro = null;
        TutorialManager                 m_tutorial_manager;
        /// <summary>
        /// One entry per finished season; an empty collection marks the intro season in several
        /// tests below.
        /// </summary>
        HistoricSeasonBundle            m_historic_seasons = new HistoricSeasonBundle();
        bool                            m_career_started = false;
        bool                            m_can_view_garage_setups = false;
        const int                       MAX_SEASON_COUNT = 10;
        const float                     RANK_A_UPGRADE_PCT = 1.0f;
        const float                     RANK_B_UPGRADE_PCT = 0.5f;
        const float                     RANK_C_UPGRADE_PCT = 0.0f;
        const float                     CHANCE_OF_RELATIONSHIP_CHANGE = 0.75f;

#region Is Test functions
        /// <summary>
        /// Scans forward from today to the end of the season and returns true at the first hot seat
        /// day found. The current week is scanned from m_current_day onward and each later week
        /// from Monday, so days that have already passed are not counted. Returns false at once
        /// when the player is not in a hot seat league.
        /// </summary>
        private bool any_hot_seats_remaining()
        {
            ICareerPlayerState cps = m_career_player_state;
            if (cps.PlayerIsInHotSeatLeague())
            {
                for(int week_idx = m_current_week_idx; week_idx < m_season_weeks.Count; week_idx++)
                {
                    // For example, when today is Wednesday in week 3, week 3 starts at Wednesday's
                    // index and weeks 4 onward start at Monday's index.
                    int day_of_week = (week_idx == m_current_week_idx) ? (int)m_current_day : (int)DayOfWeek.MONDAY;
                    for(int day_idx = day_of_week; day_idx < m_season_weeks[week_idx].days.Length; day_idx++)
                    {
                        if (m_season_weeks[week_idx].days[day_idx].isHotSeat)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A loaded or started career always has a save object, so a null save means no career is
        /// running.
        /// </summary>
        bool is_career_in_progress()
        {
            return (m_save != null);
        }

        /// <summary>
        /// Forces get_current_series_manager to return this league until
        /// clear_current_event_league_override puts the MAX marker back.
        /// </summary>
        void override_current_series_manager(LeagueType league)
        {
            m_current_event_league_override = league;
        }

        void clear_current_event_league_override()
        {
            m_current_event_league_override = LeagueType.MAX;
        }

        /// <summary>
        /// Returns the series manager whose next event comes first, the override league if one is
        /// set, or null in post season. Callers that use the result without a null check depend on
        /// the post-season case having been ruled out first.
        /// </summary>
        CareerSeriesManager get_current_series_manager()
        {
            if (should_override_current_league())
            {
                return m_career_series_managers.GetByLeague(m_current_event_league_override);
            }
            else if (is_post_season())
            {
                return null;
            }

            // Each league's next event, or null when that league has nothing left; null events
            // always lose the comparisons below.
            LeagueBundle<SeasonEvent> next_season_events = new LeagueBundle<SeasonEvent>();
            next_season_events.cup      = get_next_event_from_season(m_career_series_managers.cup.GetSeasonProgress());
            next_season_events.xfinity  = get_next_event_from_season(m_career_series_managers.xfinity.GetSeasonProgress());
            next_season_events.truck    = get_next_event_from_season(m_career_series_managers.truck.GetSeasonProgress());

            // The comparison runs in two rounds: truck against xfinity, then the winner against
            // cup. For example, with truck on day 10, xfinity on day 12 and cup on day 10, truck
            // wins round one and then keeps it against cup because ties go to the first argument.
            LeagueType next_event_league = calc_more_recent_next_event(next_season_events.truck, next_season_events.xfinity, LeagueType.TRUCK, LeagueType.XFINITY);
            next_event_league = calc_more_recent_next_event(next_season_events.GetByLeague(next_event_league), next_season_events.cup, next_event_league, LeagueType.CUP);
            return m_career_series_managers.GetByLeague(next_event_league);
        }

        bool should_override_current_league()
        {
            return (m_current_event_league_override != LeagueType.MAX);
        }

        bool are_playoffs_active_for_season(CareerSeriesManager series_manager)
        {
            ISeasonProgressViewModel season_progress_model = series_manager.GetSeasonProgressViewModel();
            return season_progress_model.IsChaseActive();
        }

        /// <summary>
        /// Picks league_a when its event exists and is on or before league_b's event (or league_b
        /// has none); otherwise league_b, including when both are null.
        /// </summary>
        LeagueType calc_more_recent_next_event(SeasonEvent next_event_a, SeasonEvent next_event_b, LeagueType league_a, LeagueType league_b)
        {
            bool return_a = (next_event_a != null && (next_event_b == null || next_event_a.date.Compare(next_event_b.date) <= 0));
            return (return_a) ? league_a : league_b;
        }

        bool is_null_test<T>(T obj) where T : class
        {
            return (obj == null);
        }

        /// <summary>
        /// True only when the player has joined at least one team and none of those teams' leagues
        /// has a current incentive. With no joined teams it returns false, so an empty team list
        /// never counts as needing an incentive.
        /// </summary>
        bool no_incentives_picked_yet()
        {
            ICareerPlayerState cps = m_career_player_state;
            List<ITeamDisplay> teams = cps.GetJoinedTeams();

            if (teams.Count <= 0)
            {
                return false;
            }

            for (int team_idx = 0; team_idx < teams.Count; team_idx++)
            {
                if (cps.GetCurrentIncentive(teams[team_idx].league) != null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pre-season means the career is at the first event on the calendar, no hot seat or
        /// incentive offer display is open, and the player still has to act: either a scheduled hot
        /// seat has not had its offer shown yet, or no incentive has been picked in any joined
        /// league.
        /// </summary>
        bool is_pre_season() 
        {
            if (should_override_current_league())
            {
                return false;
            }

            // These flags are true when the display is null, that is, when no such offer screen is
            // open.
            bool hot_seat_offer_disp_active     = (m_hot_seat_offer_display == null);
            bool incentive_offer_disp_active    = (m_incentive_offer_display == null);
            ICareerPlayerStateController cpsc = m_career_player_state;
            IHotSeat hot_seat = cpsc.GetHotSeat();

            bool hot_seat_schedule_available    = (hot_seat != null && hot_seat.wasOfferDisplayed == false);
            bool need_to_pick_incentive         = (hot_seat_schedule_available || no_incentives_picked_yet());
            return is_first_event_on_calendar() && hot_seat_offer_disp_active && incentive_offer_disp_active && need_to_pick_incentive;
        }
        /// <summary>
        /// Any open result screen (race, incentive, hot seat or sim) puts the career in the
        /// post-event state until that display is cleared.
        /// </summary>
        bool is_post_event()
        {
            if (m_race_result_display != null)
            {
                return true;
            }
            else if (m_incentive_result_display != null)
            {
                return true;
            }
            else if (m_hot_seat_result_display != null)
            {
                return true;
            }
            else if (m_sim_result_display != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether the league of the next event still needs setup before racing. In the
        /// player's hot seat league this means a hot seat whose offer has not been shown. In other
        /// leagues it means no current incentive or a pending new team pick.
        /// </summary>
        bool is_pre_event()
        {
            // This call returns null in post season; get_career_progress_state only reaches this
            // test after is_post_season has returned false.
            CareerSeriesManager series_manager = get_current_series_manager();
            ICareerPlayerState cps = m_career_player_state;
            ICareerPlayerStateController cpsc = m_career_player_state;
            LeagueType ser_man_league = series_manager.GetLeague();
            bool team_is_in_hs_league = (cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == ser_man_league);

            if (team_is_in_hs_league)
            {
                return (cpsc.GetHotSeat() != null && cpsc.GetHotSeat().wasOfferDisplayed == false);
            }
            else if (cps.GetCurrentIncentive(ser_man_league) == null || m_has_new_team_pick.GetByLeague(ser_man_league))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Post season is reached when no league has a next event left, unless a league override is
        /// active.
        /// </summary>
        bool is_post_season()
        {
            if (should_override_current_league())
            {
                return false;
            }

            LeagueBundle<SeasonEvent> next_season_events = new LeagueBundle<SeasonEvent>();
            next_season_events.cup      = get_next_event_from_season(m_career_series_managers.cup.GetSeasonProgress());
            next_season_events.xfinity  = get_next_event_from_season(m_career_series_managers.xfinity.GetSeasonProgress());
            next_season_events.truck    = get_next_event_from_season(m_career_series_managers.truck.GetSeasonProgress());

            return next_season_events.TestAllLeagues(is_null_test);
        }

        /// <summary>
        /// True only before anything has happened: the career has not started, there are no past
        /// seasons and no series intro has been seen in any league.
        /// </summary>
        bool is_career_start()
        {
            bool has_seen_any_intro = false;
            m_has_seen_series_intro.DoForAllLeagues((bool has_seen, LeagueType league) =>
            {
                // Ors every league's flag together, so one seen intro is enough to end the
                // career-start state.
                has_seen_any_intro = (has_seen_any_intro || has_seen);
            });
            return (!m_career_started && m_historic_seasons.Count <= 0 && has_seen_any_intro == false);
        }

        bool is_intro_season()
        {
            return (m_historic_seasons.Count <= 0);
        }

        /// <summary>
        /// True when no league has events left and either every post-season status is still unset
        /// or no_offers_in_lower_leagues stays true.
        /// </summary>
        bool is_post_season_prep()
        {
            if (should_override_current_league())
            {
                return false;
            }

            LeagueBundle<SeasonEvent> next_season_events = new LeagueBundle<SeasonEvent>();
            next_season_events.cup      = get_next_event_from_season(m_career_series_managers.cup.GetSeasonProgress());
            next_season_events.xfinity  = get_next_event_from_season(m_career_series_managers.xfinity.GetSeasonProgress());
            next_season_events.truck    = get_next_event_from_season(m_career_series_managers.truck.GetSeasonProgress());

            bool players_are_not_in_any_events = next_season_events.TestAllLeagues(is_null_test);
            bool players_have_finished_last_event = m_post_season_league_status.TestAllLeagues(is_null_test);

            bool no_offers_in_lower_leagues = true;
            int possible_series_participation_count = 0;
            LeagueBundle<bool> possible_plan = new LeagueBundle<bool>();
            // Counts the leagues that have sponsors available, in the order ForAllValidLeagues
            // visits them. The flag is cleared when the truck league has sponsors or when any
            // league after the first sponsored one has them. For example, if only cup has sponsors
            // and it is the first sponsored league visited, the flag stays true.
            LeagueManager.ForAllValidLeagues((LeagueType series) =>
            {
                ICareerPlayerStateController cpsc = m_career_player_state;
                List<SponsorId> sponsor_available = cpsc.GetSponsorsAvailable(series);
                bool has_sponsor_available = (sponsor_available != null && sponsor_available.Count > 0);

                if(has_sponsor_available)
                {
                    if (possible_series_participation_count > 0 || series == LeagueType.TRUCK)
                    {
                        no_offers_in_lower_leagues = false;
                    }

                    ++possible_series_participation_count;
                }

                possible_plan.SetByLeague(series, has_sponsor_available);
            });

            return (players_are_not_in_any_events && (players_have_finished_last_event || no_offers_in_lower_leagues));
        }

        /// <summary>
        /// The order of these tests sets priority: career start beats everything, and post season
        /// is checked before the tests that call get_current_series_manager, which returns null in
        /// post season. Ready to race is what remains when no other test matches.
        /// </summary>
        CareerProgressState get_career_progress_state()
        {
            if (is_career_start())
            {
                return CareerProgressState.PRE_CAREER;
            }
            else if (is_post_season())
            {
                return CareerProgressState.POST_SEASON;
            }
            else if (is_pre_season())
            {
                return CareerProgressState.PRE_SEASON;
            }
            else if (is_post_event())
            {
                return CareerProgressState.POST_EVENT;
            }
            else if (is_pre_event())
            {
                return CareerProgressState.PRE_EVENT;
            }
            else
            {
                return CareerProgressState.READY_TO_RACE;
            }
        }

#endregion // Is Test functions

        /// <summary>
        /// Closes the season. The steps run in a set order so that later ones see the results of
        /// earlier ones; set_post_season_status runs last so it counts the sponsors added just
        /// before it.
        /// </summary>
        void prepare_post_season()
        {
            ICareerPlayerStateController cpsc = m_career_player_state;

            // In the intro season (no history yet) the player's bay in the intro league facility
            // is repaired and the player-owned intro team is deleted before anything else runs.
            if(m_historic_seasons.Count <= 0)
            {
                TeamFacility intro_league_facility = m_current_team_facility_bundle.GetByLeague(cpsc.GetIntroLeague());

                if (intro_league_facility != null)
                {
                    int bay_idx = intro_league_facility.GetPlayerBayIdx();
                    // The loop covers every department from 0 through TDT_WINGS, which relies on
                    // those being the lowest values of the enum.
                    for (int department = 0; department <= (int)TeamDepartmentType.TDT_WINGS; ++department)
                    {
                        TeamDepartmentType td_type = (TeamDepartmentType)department;
                        intro_league_facility.RepairPart(bay_idx, td_type);
                    }
                }

                cpsc.DeletePlayerOwnedTeamForLeague(cpsc.GetIntroLeague());
            }

            // Every league gets a history entry for this season; a league the player did not race
            // in gets a null entry.
            HistoricSeasonData season_data = (player_has_races_in_league(LeagueType.CUP)) ? m_career_series_managers.cup.GetSeasonProgress().GetCurrentSeasonHistoricData() : null;
            m_historic_seasons.historicSeasons.cup.AddPastSeason(season_data);

            season_data = (player_has_races_in_league(LeagueType.XFINITY)) ? m_career_series_managers.xfinity.GetSeasonProgress().GetCurrentSeasonHistoricData() : null;
            m_historic_seasons.historicSeasons.xfinity.AddPastSeason(season_data);

            season_data = (player_has_races_in_league(LeagueType.TRUCK)) ? m_career_series_managers.truck.GetSeasonProgress().GetCurrentSeasonHistoricData() : null;
            m_historic_seasons.historicSeasons.truck.AddPastSeason(season_data);

            // Awards are checked while this season's joined teams and bracket positions still
            // describe the finished season.
            check_post_season_awards();
            m_special_invite_display = null;
            // Pending new-team-pick flags are cleared for all leagues before next season's picks
            // are made below.
            m_has_new_team_pick.SetAllLeagues(false);
            add_lower_league_sponsors();
            add_missing_owned_team_sponsors();
            // The team picks for next season are made while the season's teams are still the
            // joined ones: a champion is offered a seat in the series above, then the empty slots
            // are filled.
            LeagueManager.ForAllValidLeagues((LeagueType league) =>
            {
                if (player_has_races_in_league(league))
                {
                    maybe_create_a_champion_team_pick(league, cpsc);
                }
            });
            fill_in_team_picks();
            cpsc.NotifyStartPostSeason();
            clear_last_track_from_tweet_manager();
            set_post_season_status();
        }

        /// <summary>
        /// For each league below the top one, once the next harder league has any sponsors
        /// available, every current-series sponsor from this league's showcases is added to this
        /// league's available sponsors if that sponsor id is not already there.
        /// </summary>
        void add_lower_league_sponsors()
        {
            //a league's showcase sponsors become available when the league above it has sponsors; the highest league is skipped
            ICareerPlayerStateController cpsc = m_career_player_state;
            m_career_series_managers.DoForAllLeagues((DORNEMEX.Game.CareerSeriesManager series_manager, LeagueType l) =>
            {
                LeagueType next_harder_league = LeagueManager.NextHarderLeague(l);
                // NextHarderLeague returns the same league for the highest league, and that league
                // is skipped.
                if (l == next_harder_league)
                {
                    return;
                }
                else if (cpsc.GetSponsorsAvailable(next_harder_league).Count <= 0)
                {
                    return;
                }

                List<ShowcaseDisplay> all_showcases = m_showcase_manager.GetAllShowcases(l);

                for(int showcase_idx = 0; showcase_idx < all_showcases.Count; showcase_idx++)
                {
                    ShowcaseDisplay disp = all_showcases[showcase_idx];
                    for(int sponsor_idx = 0; sponsor_idx < disp.currentSeriesSponsors.Count; sponsor_idx++)
                    {
                        SponsorDisplay disp_sponsor = disp.currentSeriesSponsors[sponsor_idx];
                        if (!cpsc.GetSponsorsAvailable(l).Contains(disp_sponsor.id))
                        {
                            cpsc.AddSponsorAvailable(l, disp_sponsor);
                        }
                    }
                }

            });
        }

        /// <summary>
        /// Gives each league that has no available sponsor and a player-owned team a sponsor to
        /// continue with: the team's own sponsor if it has one, else the first sponsor the sponsor
        /// manager lists for the league, with its logo. If the manager lists none, the league stays
        /// without a sponsor.
        /// </summary>
        void add_missing_owned_team_sponsors()
        {
            //we need to add a sponsor to each league the player owns a team in post season

            ICareerPlayerStateController cpsc = m_career_player_state;
            m_career_series_managers.DoForAllLeagues((DORNEMEX.Game.CareerSeriesManager series_manager, LeagueType l) =>
            {
                if (cpsc.GetSponsorsAvailable(l).Count > 0)
                {
                    return;
                }

                PlayerOwnedTeam owned_team = cpsc.GetPlayerOwnedTeamForLeague(l);
                if (owned_team == null)
                {
                    return;
                }

                if (owned_team.sponsor != null)
                {
                    cpsc.AddSponsorAvailable(l, owned_team.sponsor);
                }
                else
                {
                    ISponsorInfoList all_sponsors = m_sponsor_manager.GetAllSponsors(l);
                    if (all_sponsors.Count > 0)
                    {
                        Sprite sponsor_logo = m_sponsor_manager.GetLogo(all_sponsors[0].id);
                        cpsc.AddSponsorAvailable(l, new SponsorDisplay(all_sponsors[0], sponsor_logo));
                    }
                }
            });
        }

        /// <summary>
        /// A league can continue if the player already owns a team there, or if a sponsor is
        /// available and the player's money covers the full team purchase cost; otherwise it is
        /// marked retired.
        /// </summary>
        void set_post_season_status()
        {
            int available_league_count = 0;
            m_post_season_league_status.SetForEachLeague((LeagueType l) =>
            {
                PostSeasonStatus output = new PostSeasonStatus();
                output.league = l;

                ICareerPlayerStateController cpsc = m_career_player_state;
                ICareerPlayerState cps = m_career_player_state;
                bool has_sponsor_for_league = (cpsc.GetSponsorsAvailable(l).Count > 0);
                // For example, with a purchase cost of 100, an initial facility upgrade cost of 50
                // and money of 120, the player cannot buy, so the league continues only if a team
                // is already owned.
                bool player_can_buy_a_team = (cps.GetMoney() >= get_team_purchase_cost(l));
                bool can_continue = (cpsc.GetPlayerOwnedTeamForLeague(l) != null || (has_sponsor_for_league && player_can_buy_a_team));
                available_league_count += (can_continue) ? 1 : 0;
                output.state = (can_continue) ? PostSeasonState.CONTINUE_CAREER : PostSeasonState.RETIRED;

                return output;
            });
        }

        /// <summary>
        /// Buying a team costs the league's static purchase cost plus the initial facility upgrade
        /// for that league.
        /// </summary>
        int get_team_purchase_cost(LeagueType league)
        {
            return TeamDataLibrary.GetStaticDataByLeague(league).purchaseCost + TeamFacility.GetInitialFacilityUpgradeCost(league);
        }

        /// <summary>
        /// Sends season-finish awards for each league with a joined team and career-count awards at
        /// season counts of 2, 6 and 11. It then sends championship awards for each league where
        /// the player is at bracket position 0 and the season is finished. Each of these also
        /// passes a fixed completion fraction to the player state.
        /// </summary>
        void check_post_season_awards()
        {
            ICareerPlayerState cps = m_career_player_state;

            // The completion calls run in a fixed order: joined truck, xfinity and cup teams
            // first, then the wins. For example, a player who joined only the truck league and won
            // it passes 0.375 and then 0.5.
            if (cps.GetJoinedTeamByLeague(LeagueType.TRUCK) != null)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_FINISH_TRUCK);
                GSProxy.playerState.SetCareerCompletion(0.375f);
            }
            if (cps.GetJoinedTeamByLeague(LeagueType.XFINITY) != null)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_FINISH_XFINITY);
                GSProxy.playerState.SetCareerCompletion(0.625f);
            }
            if (cps.GetJoinedTeamByLeague(LeagueType.CUP) != null)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_FINISH_CUP);
                GSProxy.playerState.SetCareerCompletion(0.875f);
            }

            if (get_season_count() >= 2)
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_FINISH_ONE_SEASON);
            }
            if (get_season_count() >= 6)
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_FINISH_FIVE_SEASONS);
            }
            if (get_season_count() >= 11)
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_FINISH_TEN_SEASONS);
            }

            //Check for Series Win
            int bracketPos;
            bool isSeasonFinished;
            //check for truck win
            bracketPos = m_career_series_managers.truck.GetSeasonProgressPlayerViewModel().GetBracketPos();
            isSeasonFinished = m_career_series_managers.truck.GetSeasonProgress().IsSeasonFinished();
            if (bracketPos == 0 && isSeasonFinished)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_TRUCK);
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_TRUCK_CHAMPIONSHIP);
                GSProxy.playerState.SetCareerCompletion(0.5f);
            }
            //check for xfinity win
            bracketPos = m_career_series_managers.xfinity.GetSeasonProgressPlayerViewModel().GetBracketPos();
            isSeasonFinished = m_career_series_managers.xfinity.GetSeasonProgress().IsSeasonFinished();
            if (bracketPos == 0 && isSeasonFinished)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_XFINITY);
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_XFINITY_CHAMPIONSHIP);
                GSProxy.playerState.SetCareerCompletion(0.75f);
            }
            //check for cup win
            bracketPos = m_career_series_managers.cup.GetSeasonProgressPlayerViewModel().GetBracketPos();
            isSeasonFinished = m_career_series_managers.cup.GetSeasonProgress().IsSeasonFinished();
            if (bracketPos == 0 && isSeasonFinished)
            {
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_CUP);
                AwardManager.NotifyAwardCompleted(AwardType.SEASON_WIN_CUP_CHAMPIONSHIP);
                GSProxy.playerState.SetCareerCompletion(1f);
            }
        }

        /// <summary>
        /// Fills next season's team pick slots for each league.
        /// </summary>
        void fill_in_team_picks()
        {
            m_career_series_managers.DoForAllLeagues((DORNEMEX.Game.CareerSeriesManager series_manager, LeagueType league) =>
            {
                ICareerPlayerStateController cpsc = m_career_player_state;
                ICareerPlayerState cps = m_career_player_state;
                // A joined team that the player does not own works as a ticket: it is put back
                // into the first empty pick slot unless it is already among the picks.
                ITeamDisplay ticket_team = cps.GetJoinedTeamByLeague(league);
                TeamId ticket_team_id = (ticket_team != null && ticket_team.isPlayerOwned == false) ? ticket_team.id : null;

                List<TeamId> team_picks = cpsc.GetTeamPicks(league);
                if (team_picks.Count == 0) //Player has no team picks for this league
                {
                    // With no picks at all in a higher league, slots are added one at a time while
                    // the scheduler allows another at the player's current reputation.
                    if (is_in_higher_league(league, m_career_player_state))
                    {
                        int rep = m_relation_manager.CalcReputation();
                        while (m_team_pick_scheduler.ShouldAddTeamPickSlotIgnoringSchedule(team_picks.Count, rep))
                        {
                            cpsc.AddTeamPickSlot(league);
                        }
                    }
                }

                // When there is no ticket team, this counts as already used, so empty slots go
                // straight to the fallback. For example, picks [null, null] with an unused ticket
                // team T become [T, first available team].
                bool ticket_team_used = (ticket_team_id != null) ? team_picks.Contains(ticket_team_id) : true;
                for (int pick_idx = 0; pick_idx < team_picks.Count; ++pick_idx)
                {
                    if (team_picks[pick_idx] == null)
                    {
                        if (!ticket_team_used)
                        {
                            cpsc.SetTeamPick(league, ticket_team_id, pick_idx);
                            ticket_team_used = true;
                        }
                        else
                        {
                            //fill with first available team
                            List<TeamStatusDisplay> upcoming_series_team_list = get_available_teams(league);
                            if (upcoming_series_team_list.Count > 0)
                            {
                                cpsc.SetTeamPick(league, upcoming_series_team_list[0].team.id, pick_idx);
                            }
                            else
                            {
                                // When no team is available for an empty slot, the slot itself is
                                // removed.
                                cpsc.RemoveTeamPickSlot(league, pick_idx);
                            }
                        }
                    }
                }

                //safety check to make sure that the player can always pick a team when entering the truck series without a ticket
                if (league == LeagueType.TRUCK && cpsc.GetTeamPicks(league).Count == 0)
                {
                    // Picks one team at random from the rank-3 truck teams; Random.Range with ints
                    // excludes the upper bound, so any index from 0 to Count-1 can be chosen.
                    List<ITeamInfo> team_list = m_team_manager.FindTeamsByRank(3, league);
                    TeamId random_team = team_list[UnityEngine.Random.Range(0, team_list.Count)].id;
                    cpsc.AddTeamPickSlot(league);
                    cpsc.SetTeamPick(league, random_team, 0);
                }
            });
        }

        /// <summary>
        /// Points the calendar at the current series manager's next event. In post season it sets
        /// the marker values instead, and once the season is finished the calendar is left as it
        /// is.
        /// </summary>
        void update_this_week()
        {
            if (get_career_progress_state() == CareerProgressState.POST_SEASON)
            {
                m_current_week = new Week();
                m_current_week_idx = -1;
                m_current_day = DayOfWeek.LENGTH;
                return;
            }

            CareerSeriesManager current_series_manager = get_current_series_manager();
            ISeasonProgress season_progress = current_series_manager.GetSeasonProgress();
            ISeasonInfo season_info = season_progress.GetSeasonInfo();
            Week prev_week = m_current_week;

            if(!season_progress.IsSeasonFinished())
            {
                SeasonEvent next_event = season_info.seasonEventList[season_progress.GetCurrentEventIdx()];
                init_calendar_to_event(next_event, prev_week);
            }
        }

        /// <summary>
        /// Points the calendar back at the most recent previous event across all leagues.
        /// </summary>
        void init_calendar_to_prev_event()
        {
            CareerSeriesManager series_manager = get_series_manager_for_prev_event();
            ISeasonProgress season_progress = series_manager.GetSeasonProgress();
            Week prev_week  = m_current_week;
            SeasonEvent prev_event = get_prev_event_from_season(season_progress);
            init_calendar_to_event(prev_event, prev_week);
        }

        /// <summary>
        /// Finds the week that contains the event date by a linear scan. If no week contains it,
        /// the scan stops at the last week. It then sets today from the event date.
        /// </summary>
        void init_calendar_to_event(SeasonEvent season_event, Week prev_week)
        {
            m_current_week_idx = 0;
            while (m_current_week_idx < m_season_weeks.Count - 1
                && !is_date_between_dates(
                    season_event.date,
                    m_season_weeks[m_current_week_idx].startDate,
                    m_season_weeks[m_current_week_idx].endDate))
            {
                m_current_week_idx++;
            }

            m_current_week = m_season_weeks[m_current_week_idx];
            update_today(season_event.date, m_current_week);

            // Entering a new week schedules that week's hot seat before today's is activated,
            // unless one is already held (a loaded career keeps the one it saved).
            ICareerPlayerStateController week_cpsc = m_career_player_state;
            // Comparing start dates detects a week change.
            if (prev_week.startDate.Compare(m_current_week.startDate) != 0 && !week_cpsc.HasHotSeat())
            {
                make_hot_seat_for_week();
            }

            // Uses the day just set by update_today as an index into the week's days.
            bool is_hot_seat = m_current_week.days[((int)m_current_day)].isHotSeat;

            if (is_hot_seat)
            {
                ICareerPlayerStateController cpsc = m_career_player_state;
                cpsc.ActivateHotSeat();
            }
        }

        /// <summary>
        /// The mirror of calc_more_recent_next_event: picks league_a when its event exists and is
        /// on or after league_b's (or league_b has none), so ties go to league_a here too.
        /// </summary>
        LeagueType calc_more_recent_prev_events(SeasonEvent prev_event_a, SeasonEvent prev_event_b, LeagueType league_a, LeagueType league_b)
        {
            bool return_a = (prev_event_a != null && (prev_event_b == null || prev_event_a.date.Compare(prev_event_b.date) >= 0));
            return (return_a) ? league_a : league_b;
        }

        /// <summary>
        /// Finds the earliest day on the calendar that has an event and returns true when that
        /// day's league is still at that event, that is, when no event of the season has been
        /// reached yet. A calendar that was never built counts as true; a built calendar without
        /// events counts as false.
        /// </summary>
        bool is_first_event_on_calendar()
        {
            if (m_season_weeks == null)
            {
                return true; // no events
            }

            for (int week_idx = 0; week_idx < m_season_weeks.Count; week_idx++)
            {
                for(int day_idx = 0; day_idx < m_season_weeks[week_idx].days.Length; day_idx++)
                {
                    if (m_season_weeks[week_idx].days[day_idx].todaysEvent != null)
                    {
                        CalendarDay first_day = m_season_weeks[week_idx].days[day_idx];
                        ISeasonProgress season_progress = m_career_series_managers.GetByLeague(first_day.eventsLeague).GetSeasonProgress();
                        // Looked up through the league stored on the day, because the first
                        // calendar event may belong to any league.
                        IEventInfo current_event_info = season_progress.GetSeasonInfo().seasonEventList[season_progress.GetCurrentEventIdx()].eventInfo;
                        return (current_event_info.id == first_day.todaysEvent.id);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds each league's previous event and keeps the most recent one in two rounds: truck
        /// against xfinity, then the winner against cup.
        /// </summary>
        CareerSeriesManager get_series_manager_for_prev_event()
        {
            LeagueBundle<SeasonEvent> prev_season_events = new LeagueBundle<SeasonEvent>();
            prev_season_events.cup = get_prev_event_from_season(m_career_series_managers.cup.GetSeasonProgress());
            prev_season_events.xfinity = get_prev_event_from_season(m_career_series_managers.xfinity.GetSeasonProgress());
            prev_season_events.truck = get_prev_event_from_season(m_career_series_managers.truck.GetSeasonProgress());

            LeagueType prev_event_league = calc_more_recent_prev_events(prev_season_events.truck, prev_season_events.xfinity, LeagueType.TRUCK, LeagueType.XFINITY);
            prev_event_league = calc_more_recent_prev_events(prev_season_events.GetByLeague(prev_event_league), prev_season_events.cup, prev_event_league, LeagueType.CUP);
            return m_career_series_managers.GetByLeague(prev_event_league);
        }

        /// <summary>
        /// Returns the teams to skip when choosing a hot seat team. If that skip list would leave
        /// no team of the given rank in the league, the list is reset first so that a team can
        /// still be found.
        /// </summary>
        List<TeamId> get_hot_seat_exclude_teams(int rank, LeagueType league)
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            List<TeamId> team_exclude_ids = cpsc.GetHotSeatExcludeTeams();

            if (m_team_manager.CountTeamsByRankExcludingTeams(rank, team_exclude_ids, league) <= 0)
            {
                //reset the team exclude list in order to avoid a null hot seat
                cpsc.ResetHotSeatExcludeTeams();
                team_exclude_ids = cpsc.GetHotSeatExcludeTeams();
            }

            return team_exclude_ids;
        }

        /// <summary>
        /// For each hot seat day in the current week, picks a random team of the player's hot seat
        /// rank, skipping excluded teams, and stores a new scheduled hot seat for that team. Runs
        /// only when the player is in a hot seat league.
        /// </summary>
        void make_hot_seat_for_week()
        {
            ICareerPlayerState cps = m_career_player_state;
            if (cps.PlayerIsInHotSeatLeague())
            {
                bool has_hot_seat = false;
                ICareerPlayerStateController cpsc = m_career_player_state;
                for(int day_idx = 0; day_idx < m_current_week.days.Length; day_idx++)
                {
                    CalendarDay day = m_current_week.days[day_idx];
                    if (day.isHotSeat)
                    {
                        int hot_seat_rank = cpsc.GetHotSeatRank();
                        List<TeamId> team_exclude_ids = get_hot_seat_exclude_teams(hot_seat_rank, day.eventsLeague);

                        ITeamInfo team_info = m_team_manager.FindRandomTeamByRankExcludingTeams(hot_seat_rank, team_exclude_ids, day.eventsLeague);
                        IHotSeat rand_hot_seat = m_hot_seat_scheduler.MakeRandomHotSeat(hot_seat_rank, team_info);
                        cpsc.SetScheduledHotSeat(rand_hot_seat);

                        // Change Player's car appearance id to same as hot seat person to be replaced instead of the default
                        CarAppearanceId carAppearanceId = CarAppearanceManager.GetDefaultCarAppearanceForPersona(rand_hot_seat.personaToReplace.id);
                        // The appearance is set on the season progress of the hot seat team's
                        // league, not the league of the current series.
                        SeasonProgress seasonProgress = m_career_series_managers.GetByLeague(rand_hot_seat.team.league).GetSeasonProgress();
                        seasonProgress.SetPlayerCarAppearanceId(carAppearanceId);

                        has_hot_seat = true;
                    }
                }
            }
        }

        void update_today(SeasonEvent.Date d, Week w)
        {
            m_current_day = get_day_of_week(d, w.startDate, w.endDate);
        }

        /// <summary>
        /// Writes events into the existing weeks. In the intro season only the intro league's intro
        /// showcase event is added. Otherwise every event is added for each league the player is
        /// in, in truck, xfinity and cup order, and a later league overwrites a shared day.
        /// </summary>
        void create_calendar()
        {
            ICareerPlayerState cps = m_career_player_state;

            bool is_in_intro_season = is_intro_season();

            if (cps.PlayerIsInLeague(LeagueType.TRUCK) && !is_in_intro_season)
            {
                add_all_events_to_calendar(m_career_series_managers.truck.GetSeasonProgress().GetSeasonInfo(), LeagueType.TRUCK);
            }
            if (cps.PlayerIsInLeague(LeagueType.XFINITY) && !is_in_intro_season)
            {
                add_all_events_to_calendar(m_career_series_managers.xfinity.GetSeasonProgress().GetSeasonInfo(), LeagueType.XFINITY);
            }
            if (cps.PlayerIsInLeague(LeagueType.CUP) && !is_in_intro_season)
            {
                add_all_events_to_calendar(m_career_series_managers.cup.GetSeasonProgress().GetSeasonInfo(), LeagueType.CUP);
            }

            // A hot seat season (no team anywhere) races the hot seat league's events from its
            // first hot seat to its last.
            if (cps.PlayerIsInHotSeatLeague() && !cps.PlayerIsInLeague(cps.GetHotSeatLeague()) && !is_in_intro_season)
            {
                LeagueType hot_seat_league = cps.GetHotSeatLeague();
                add_all_regular_season_events_end_at_last_hot_seat(m_career_series_managers.GetByLeague(hot_seat_league).GetSeasonProgress().GetSeasonInfo(), hot_seat_league);
            }

            if (is_in_intro_season)
            {
                ICareerPlayerStateController cpsc = m_career_player_state;
                LeagueType league = cpsc.GetIntroLeague();
                add_only_intro_showcase_event_to_calendar(m_career_series_managers.GetByLeague(league).GetSeasonProgress().GetSeasonInfo(), league);
            }
        }

        /// <summary>
        /// The calendar writers below differ only in the filter passed to add_events_to_calendar.
        /// </summary>
        void add_all_events_to_calendar(ISeasonInfo season_info, LeagueType league)
        {
            add_events_to_calendar(season_info.seasonEventList, league, filter_include_all_events);
        }

        void add_all_hot_seat_events_to_calendar(ISeasonInfo season_info, LeagueType league)
        {
            add_events_to_calendar(season_info.seasonEventList, league, filter_include_hot_seats_only);
        }

        void add_all_regular_season_events_to_calendar(ISeasonInfo season_info, LeagueType league)
        {
            add_events_to_calendar(season_info.seasonEventList, league, filter_include_all_regular_season_events);
        }

        void add_only_intro_showcase_event_to_calendar(ISeasonInfo season_info, LeagueType league)
        {
            add_events_to_calendar(season_info.seasonEventList, league, filter_include_intro_showcase_only);
        }

        /// <summary>
        /// Works on a copy of the event list and trims it to run from the first hot seat event to
        /// the last. For example, with events E0 to E5 and hot seats at E1 and E3, E4 and E5 are
        /// removed from the end, then E0 from the front, leaving E1, E2 and E3.
        /// </summary>
        void add_all_regular_season_events_end_at_last_hot_seat(ISeasonInfo season_info, LeagueType league)
        {
            List<SeasonEvent> season_event_list = new List<SeasonEvent>(season_info.seasonEventList);
            ICareerPlayerState cps = m_career_player_state;
            for (int event_idx = season_info.seasonEventList.Count - 1; event_idx >= 0; event_idx--)
            {
                if (m_hot_seat_scheduler.IsEventHotSeat(season_info.seasonEventList[event_idx].eventInfo.id, league))
                {
                    break;
                }
                // Removal uses the original index, which still matches the copy because only later
                // entries have been removed so far.
                season_event_list.RemoveAt(event_idx);
            }

            while (!m_hot_seat_scheduler.IsEventHotSeat(season_event_list[0].eventInfo.id, league))
            {
                season_event_list.RemoveAt(0);
            }
            add_events_to_calendar(season_event_list, league, filter_include_all_events);
        }

        bool filter_include_all_events(SeasonEvent e, LeagueType league)
        {
            return true;
        }

        /// <summary>
        /// An event is regular season when its bracket in this league's season info is not a chase
        /// bracket.
        /// </summary>
        bool filter_include_all_regular_season_events(SeasonEvent e, LeagueType league)
        {
            CareerSeriesManager csr_manager = m_career_series_managers.GetByLeague(league);
            ISeasonProgress season_progress = csr_manager.GetSeasonProgress();
            ISeasonInfo season_info = season_progress.GetSeasonInfo();
            bool is_regular_season = (season_info.seasonBracketList[e.seasonBracketIdx].isChase == false);
            return is_regular_season;
        }

        bool filter_include_hot_seats_only(SeasonEvent e, LeagueType league)
        {
            return m_hot_seat_scheduler.IsEventHotSeat(e.eventInfo.id, league);
        }

        /// <summary>
        /// Matches by event id against the league's intro showcase event.
        /// </summary>
        bool filter_include_intro_showcase_only(SeasonEvent e, LeagueType league)
        {
            ShowcaseDisplay intro_showcase = m_showcase_manager.GetIntroShowcase(league);
            return (e.eventInfo.id == intro_showcase.showcaseEvent.id);
        }

        /// <summary>
        /// Writes each event that passes the filter into the calendar day for its date, with
        /// league, event, logo, hot seat and showcase data. week_idx is not reset between events,
        /// so event_list must be in date order; several events in the same week are fine because
        /// the break keeps week_idx in place.
        /// </summary>
        void add_events_to_calendar(List<SeasonEvent> event_list, LeagueType league, EventCalendarFilter filter)
        {
            Sprite league_logo = LeagueManager.Instance.GetLeagueInfo(league).logo;
            ICareerPlayerState cps = m_career_player_state;
            bool is_hot_seat_league = cps.PlayerIsInHotSeatLeague() ? cps.GetHotSeatLeague() == league : false;

            int event_idx = 0;
            int week_idx = 0;
            // An event whose date is in no week runs week_idx to the end, and every later event in
            // the list is then skipped.
            for(; event_idx < event_list.Count; event_idx++)
            {
                SeasonEvent cur_event = event_list[event_idx];
                for(; week_idx < m_season_weeks.Count; week_idx++)
                {
                    if (is_date_between_dates(cur_event.date, m_season_weeks[week_idx].startDate, m_season_weeks[week_idx].endDate))
                    {
                        // An event rejected by the filter still ends the week search, so the next
                        // event starts from the same week.
                        if(filter(cur_event, league))
                        {
                            int day_idx = (int)get_day_of_week(cur_event.date, m_season_weeks[week_idx].startDate, m_season_weeks[week_idx].endDate);
                            m_season_weeks[week_idx].days[day_idx].eventsLeague = league;
                            m_season_weeks[week_idx].days[day_idx].todaysEvent = cur_event.eventInfo;
                            m_season_weeks[week_idx].days[day_idx].leagueLogo = league_logo;
                            // Hot seat days are marked only in the player's hot seat league, and
                            // only for events the scheduler lists as hot seats.
                            m_season_weeks[week_idx].days[day_idx].isHotSeat = is_hot_seat_league && m_hot_seat_scheduler.IsEventHotSeat(cur_event.eventInfo.id, league);
                            // In the intro season every added day shows the intro showcase;
                            // otherwise a day shows the showcase whose event id matches, if there
                            // is one.
                            ShowcaseDisplay showcase = is_intro_season() ? m_showcase_manager.GetIntroShowcase(league) : m_showcase_manager.GetShowcaseByEventId(league, cur_event.eventInfo.id);
                            m_season_weeks[week_idx].days[day_idx].isShowcase = (showcase != null);
                            m_season_weeks[week_idx].days[day_idx].showcaseDisplay = showcase;
                        }
                        break;
                    }
                }
            }
        }
    }
}
