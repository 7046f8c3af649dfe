/*
 * Runs the career flow around a race: it fills the offer displays before an event, then commits
 * results and settles money, fans, car wear, sponsors, team picks, invites and the hot seat
 * afterward. commit_race_results is the hub, and it calls most of the other helpers in a fixed
 * order. The helpers share the partial class's fields: the display objects, m_race_chassis,
 * m_incidents_this_race and m_recent_sponsors_achieved. Helpers such as get_post_race_money_earned
 * read displays that an earlier step filled. The bottom group turns the race chassis, pit crew
 * levels and part durability into the upgrade amounts used for the current event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using DORNEMEX.Common.Util;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility;

using NHostData;

namespace DORNEMEX.GameState
{
    public partial class CareerProgress
    {
        /// <summary>
        /// Coroutine that fills up to three offer displays. The intro-season display and the
        /// incentive display are filled without yielding. The hot seat display is filled only after
        /// the current league has been switched to the hot seat league. Each SetCurrentLeague is
        /// yielded on, so the switch finishes before the display reads league data.
        /// </summary>
        System.Collections.IEnumerator crt_fill_offer_displays()
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            ICareerPlayerState cps = m_career_player_state;
            if (cpsc.IsIntroSeason())
            {
                fill_looking_for_offer_display();
            }
            if (cps.GetActiveHotSeat() != null)
            {
                // Saves the league in force before the switch so it can be restored afterward. The
                // incentive check below then reads the restored league.
                LeagueType init_league = get_current_league();
                yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(cps.GetHotSeatLeague());
                fill_hot_seat_offer_display();
                yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(init_league);
            }
            LeagueType current_league = get_current_league();
            // Incentive contracts are offered only when the player has no incentive running in
            // this league and an offer exists for it.
            if (cps.GetCurrentIncentive(current_league) == null &&
                cpsc.GetIncentiveOffer(current_league) != null)
            {
                fill_available_incentive_contracts();
            }
            yield break;
        }

        /// <summary>
        /// weekNumber is one-based. For example, m_current_week_idx 0 is shown as week 1.
        /// </summary>
        void fill_looking_for_offer_display()
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            m_offer = new OfferDisplay();
            m_offer.hasOffer = cpsc.GetScheduledHotSeat() != null;
            m_offer.weekNumber = m_current_week_idx + 1;
        }

        /// <summary>
        /// Reads the season progress of the hot seat league, not the current league.
        /// crt_fill_offer_displays calls this after it has switched the current league to that
        /// league.
        /// </summary>
        void fill_hot_seat_offer_display()
        {
            ICareerPlayerState cps = m_career_player_state;
            ICareerPlayerStateController cpsc = m_career_player_state;
            ISeasonProgress sp = m_career_series_managers.GetByLeague(cps.GetHotSeatLeague()).GetSeasonProgress();
            int event_idx = get_current_event_idx(sp);
            m_hot_seat_offer_display = make_hot_seat_display(cpsc.GetScheduledHotSeat(), sp, event_idx, HotSeatOfferType.HST_OFFER);
        }

        /// <summary>
        /// Builds the three incentive tiers from the league's offer. Callers check first that the
        /// offer is not null.
        /// </summary>
        void fill_available_incentive_contracts()
        {
            m_incentive_offer_display = new IncentiveOfferDisplay();
            ICareerPlayerStateController cpsc = m_career_player_state;
            LeagueType league = get_current_league();
            IncentiveOffer io = cpsc.GetIncentiveOffer(league);
            m_incentive_offer_display.easyIncentive = new IncentiveDisplay(io.easyIncentive);
            m_incentive_offer_display.mediumIncentive = new IncentiveDisplay(io.mediumIncentive);
            m_incentive_offer_display.hardIncentive = new IncentiveDisplay(io.hardIncentive);
            int standings_pos = m_career_series_managers.GetByLeague(league).GetSeasonProgressPlayerViewModel().GetBracketPos();
            m_incentive_offer_display.currentStandingsPos = standings_pos;
            m_incentive_offer_display.nextUpgradeStandingsPos = m_incentive_factory.GetNextPayoutIncreasePos(standings_pos, league);
            // A negative next-upgrade position means no better payout position exists, so
            // canUpgradePayout is false.
            m_incentive_offer_display.canUpgradePayout = m_incentive_offer_display.nextUpgradeStandingsPos >= 0;
            ICareerPlayerState cps = m_career_player_state;
            ITeamDisplay tdisplay = cps.GetJoinedTeamByLeague(league);
            // Player-owned teams show their sponsor's logo; other teams show their own logo.
            m_incentive_offer_display.teamLogo = tdisplay.isPlayerOwned ? tdisplay.sponsor.logo : tdisplay.teamLogo;
        }


        /// <summary>
        /// Clears every result display. Afterward get_post_race_money_earned and
        /// get_post_race_fans_earned return 0 until the displays are filled again.
        /// </summary>
        void reset_result_displays()
        {
            m_sim_result_display = null;
            m_hot_seat_result_display = null;
            m_incentive_result_display = null;
            m_race_result_display = null;
        }

        void reset_offer_displays()
        {
            m_offer = null;
            m_hot_seat_offer_display = null;
            m_incentive_offer_display = null;
        }

        /// <summary>
        /// Sends the raw race results to the standings of the current series manager. If
        /// should_override_current_league() returns false, it first overrides the current series
        /// manager with that manager's own league.
        /// </summary>
        void submit_race_results(ISPParticipantRaceResults[] race, bool should_enforce_state=true)
        {
            CareerProgressState state = get_career_progress_state();
            if (!should_override_current_league())
            {
                override_current_series_manager(get_current_series_manager().GetLeague());
            }
            IStandingsResultsHandler results_handler = get_current_series_manager().GetSeasonProgress();
            results_handler.SubmitRaceResults(race);
        }

        /// <summary>
        /// Money for the last finished event is the finish-position payout, plus the team's payout,
        /// plus merchandise income from the field size, finish and fan count. Returns 0 when the
        /// player has joined no team in the current league.
        /// </summary>
        int get_event_team_and_merch_money_earned()
        {
            ICareerPlayerState cps = m_career_player_state;
            ITeamDisplay tdisplay = cps.GetJoinedTeamByLeague(get_current_league());
            int result = 0;
            if (tdisplay != null)
            {
                CareerSeriesManager series_manager = get_current_series_manager();
                SeasonProgress sp = series_manager.GetSeasonProgress();
                // Uses the previous event index because the event being paid for has already been
                // run.
                int event_idx = get_previous_event_idx(sp);
                SeasonEvent se = sp.GetSeasonInfo().seasonEventList[event_idx];

                int finish = series_manager.GetSeasonProgressPlayerViewModel().GetFinishPos(event_idx);
                int field_size = series_manager.GetSeasonProgressViewModel().GetEventResults(event_idx).Length;
                int event_payout = EventUtil.GetPayoutBasedOnFinishPosition(se.eventInfo, finish, field_size);

                int fans = cps.GetFans();
                LeagueType eventLeague = sp.GetSeasonInfo().leagueType;
                int merch_payout = MerchandiseCalculator.CalcMerchPayout(eventLeague, field_size, finish, fans);

                result = event_payout + tdisplay.payout + merch_payout;
                // Halved for a team the player doesn't own, with integer division. For example,
                // 1000 + 500 + 301 = 1801 becomes 900.
                result /= tdisplay.isPlayerOwned ? 1 : 2;
            }


            return result;
        }

        void add_event_and_team_money()
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            cpsc.AddMoney(get_event_team_and_merch_money_earned());
        }

        /// <summary>
        /// Wears down each installed part in the player's bay by an amount taken from its own
        /// durability and its weighted damage factor. Engine, chassis, suspension and tires are
        /// always worn; wings are worn only in leagues that have them.
        /// </summary>
        void degrade_chassis(TeamFacility facility, DamageReport damage_report)
        {
            int bay_idx = facility.GetPlayerBayIdx();
            float damage_factor = calculate_damage_factor(TeamDepartmentType.TDT_ENGINE, damage_report);
            int part_durability = facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_ENGINE).GetDurability();
            facility.DegradePart(bay_idx, TeamDepartmentType.TDT_ENGINE, calculate_part_reduction(part_durability, damage_factor));

            damage_factor = calculate_damage_factor(TeamDepartmentType.TDT_CHASSIS, damage_report);
            part_durability = facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_CHASSIS).GetDurability();
            facility.DegradePart(bay_idx, TeamDepartmentType.TDT_CHASSIS, calculate_part_reduction(part_durability, damage_factor));

            damage_factor = calculate_damage_factor(TeamDepartmentType.TDT_SUSPENSION, damage_report);
            part_durability = facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_SUSPENSION).GetDurability();
            facility.DegradePart(bay_idx, TeamDepartmentType.TDT_SUSPENSION, calculate_part_reduction(part_durability, damage_factor));

            damage_factor = calculate_damage_factor(TeamDepartmentType.TDT_TIRES, damage_report);
            part_durability = facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_TIRES).GetDurability();
            facility.DegradePart(bay_idx, TeamDepartmentType.TDT_TIRES, calculate_part_reduction(part_durability, damage_factor));

            if (InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(get_current_league()).hasWings)
            {
                damage_factor = calculate_damage_factor(TeamDepartmentType.TDT_WINGS, damage_report);
                part_durability = facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_WINGS).GetDurability();
                facility.DegradePart(bay_idx, TeamDepartmentType.TDT_WINGS, calculate_part_reduction(part_durability, damage_factor));
            }
        }

        /// <summary>
        /// Maps durability onto a range of reduction. For durability 5 the range is -3 to 15, for
        /// durability 1 it is 1 to 20, and for durability 3 it is -1 to 17.5. The damage factor
        /// then chooses a point in that range with Interpolate, and the result is floored.
        /// </summary>
        int calculate_part_reduction(int part_durability, float damage_factor)
        {
            float min_new_min = DORNEMEXMath.Map(5f, 1f, -3f, 1f, part_durability);
            float max_new_max = DORNEMEXMath.Map(5f, 1f, 15f, 20f, part_durability);
            return Mathf.FloorToInt(DORNEMEXMath.Interpolate(min_new_min, max_new_max, damage_factor)) + MAX_SEASON_COUNT;
        }

        /// <summary>
        /// Lowers a stat by one but never below zero. For example, 3 gives 2 and 0 gives 0.
        /// </summary>
        int calc_max_stat_return_after_race(int stat_before_race)
        {
            return DORNEMEXMath.iMax(0, stat_before_race - 1);
        }

        /// <summary>
        /// Gives each department a weighted average of the damage report's fields. For the engine,
        /// damage_engine 0.4 and damage_radiator 0.8 give (1.2 + 0.8) / 4 = 0.5. With damage turned
        /// off in the track settings, 1 is returned for every department. A department not listed
        /// below gives 0.
        /// </summary>
        float calculate_damage_factor(TeamDepartmentType department_type, DamageReport damage_report)
        {
            TrackSettingsConfig.DamageSettings damage_setting = GSProxy.gameState.GetTrackSettingsData().damage;
            if (damage_setting == TrackSettingsConfig.DamageSettings.NO_DAMAGE)
            {
                return 1f;
            }
            float damage_factor = 0f;
            switch (department_type)
            {
                case TeamDepartmentType.TDT_ENGINE:
                    damage_factor = damage_report.damage_engine * 3f + damage_report.damage_radiator;
                    damage_factor /= 4f;
                    return damage_factor;

                case TeamDepartmentType.TDT_CHASSIS:
                    damage_factor = damage_report.damage_chassis;
                    return damage_factor;

                case TeamDepartmentType.TDT_SUSPENSION:
                    damage_factor = (damage_report.damage_radiator + damage_report.damage_chassis) * 2f + damage_report.damage_aero;
                    damage_factor /= 5f;
                    return damage_factor;

                case TeamDepartmentType.TDT_TIRES:
                    damage_factor = damage_report.damage_aero * 2f + damage_report.damage_chassis;
                    damage_factor /= 3f;
                    return damage_factor;

                case TeamDepartmentType.TDT_WINGS:
                    damage_factor = damage_report.damage_aero + damage_report.damage_chassis * 2f;
                    damage_factor /= 3f;
                    return damage_factor;
            }
            return 0f;
        }

        /// <summary>
        /// Comparison for List.Sort that puts the best candidate first. Teams are ordered by higher
        /// ranking, then by higher friendInviteReq, then by higher reputationReq. Teams without
        /// noRivalsOnTeamReq come before teams that have it. Any tie left is settled by team name
        /// in descending order.
        /// </summary>
        int sort_for_special_invite(TeamDisplay a, TeamDisplay b)
        {
            if (a.ranking != b.ranking)
            {
                return b.ranking - a.ranking;
            }
            if (a.friendInviteReq != b.friendInviteReq)
            {
                return b.friendInviteReq - a.friendInviteReq;
            }
            if (a.reputationReq != b.reputationReq)
            {
                return b.reputationReq - a.reputationReq;
            }
            if (a.noRivalsOnTeamReq != b.noRivalsOnTeamReq)
            {
                return a.noRivalsOnTeamReq ? 1 : -1;
            }
            return b.teamName.CompareTo(a.teamName);
        }

        /// <summary>
        /// Asks the team pick scheduler whether to trigger a special invite, based on how many
        /// picks the player holds and whether an invite already exists. If it says yes, the
        /// top-sorted eligible team becomes the league's special invite and its display is filled.
        /// </summary>
        void maybe_create_a_team_invite(LeagueType league, ICareerPlayerStateController cpsc, ICareerPlayerState cps)
        {
            int num_cur_contracts = cpsc.GetTeamPicks(league).Count;
            bool has_invite = cpsc.GetSpecialInviteTeam(league) != null;
            bool should_add_invite = m_team_pick_scheduler.ShouldTriggerSpecialInvite(num_cur_contracts, has_invite);
            if (should_add_invite)
            {
                ITeamDisplay cur_tdisp = cps.GetJoinedTeamByLeague(league);
                TeamId cur_team_id = cur_tdisp != null ? cur_tdisp.id : null;
                List<TeamId> exclude_teams = get_excluded_teams_for_special_contracts(league, cpsc);
                // The player's current team is excluded as well, and its id is null when the
                // player has joined no team in this league.
                exclude_teams.Add(cur_team_id);
                List<TeamDisplay> found_teams = m_team_manager.FindSpecialInviteTeams(league, m_relation_manager, exclude_teams, m_sponsor_manager);
                found_teams.Sort(sort_for_special_invite);
                TeamDisplay invite_team = found_teams.Count > 0 ? found_teams[0] : null;
                if (invite_team != null)
                {
                    cpsc.SetSpecialInviteTeam(league, invite_team.id);
                    fill_special_invite_display(invite_team);
                }
            }
        }

        /// <summary>
        /// Runs only when the player has just made the playoffs and is not already in a higher
        /// league. It picks a random team from the next league up. If no team matches at the first
        /// rank, it retries once at one rank higher, capped at 5.
        /// </summary>
        void maybe_create_a_playoff_team_invite(LeagueType current_league, ICareerPlayerStateController cpsc)
        {
            if (just_made_the_playoffs() && !is_in_higher_league(current_league, m_career_player_state))
            {
                LeagueType next_league = get_next_league_up(current_league);
                // If get_next_league_up returns the same league, there is no league above this
                // one, so no invite is made.
                if (next_league != current_league)
                {
                    // The rank is never below 3. For example, a hot seat rank of 2 searches at 3
                    // and retries at 4, while a rank of 5 retries at 5.
                    int min_rank = DORNEMEXMath.iMax(cpsc.GetHotSeatRank(), 3);
                    List<TeamId> exclude_teams = get_excluded_teams_for_special_contracts(next_league, cpsc);
                    ITeamInfo team_info = m_team_manager.FindRandomTeamByRankExcludingTeams(min_rank, exclude_teams, next_league);
                    if (team_info == null)
                    {
                        min_rank = DORNEMEXMath.iMin(5, min_rank + 1);
                        team_info = m_team_manager.FindRandomTeamByRankExcludingTeams(min_rank, exclude_teams, next_league);
                    }
                    if (team_info != null)
                    {
                        cpsc.SetSpecialInviteTeam(next_league, team_info.id);
                        TeamDisplay invite = new TeamDisplay(team_info, m_sponsor_manager.GetSponsorByTeam(team_info));
                        fill_special_invite_display(invite);
                    }
                }
            }
        }

        /// <summary>
        /// A series champion is someone whose season is finished and whose bracket position is 0. A
        /// champion who is not already in a higher league gets an extra team pick in the next
        /// league up, filled with a random team found at rank 5.
        /// </summary>
        void maybe_create_a_champion_team_pick(LeagueType current_league, ICareerPlayerStateController cpsc)
        {
            CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(current_league);
            bool is_series_finished = series_manager.GetSeasonProgress().IsSeasonFinished();
            bool is_champion  = is_series_finished && series_manager.GetSeasonProgressPlayerViewModel().GetBracketPos() == 0;
            if (is_champion && !is_in_higher_league(current_league, m_career_player_state))
            {
                LeagueType next_league = get_next_league_up(current_league);
                if (next_league != current_league)
                {
                    int min_rank = 5;
                    List<TeamId> exclude_teams = get_excluded_teams_for_special_contracts(next_league, cpsc);
                    ITeamInfo team_info = m_team_manager.FindRandomTeamByRankExcludingTeams(min_rank, exclude_teams, next_league);
                    if (team_info != null)
                    {
                        // The slot has to be added first, because the pick is written to the last
                        // index, Count - 1, of the enlarged list.
                        cpsc.AddTeamPickSlot(next_league);
                        cpsc.SetTeamPick(next_league, team_info.id, cpsc.GetTeamPicks(next_league).Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of teams that special contracts must not offer again. It holds the
        /// league's team picks and the league's special invite team, which is added even when it is
        /// null. It also holds the scheduled hot seat team when that team belongs to this league.
        /// </summary>
        List<TeamId> get_excluded_teams_for_special_contracts(LeagueType league, ICareerPlayerStateController cpsc)
        {
            List<TeamId> exclude_teams = new List<TeamId>();
            exclude_teams.AddRange(cpsc.GetTeamPicks(league));
            exclude_teams.Add(cpsc.GetSpecialInviteTeam(league));
            HotSeatDisplay hsd = cpsc.GetScheduledHotSeat();
            if (hsd != null && hsd.team.league == league)
            {
                exclude_teams.Add(hsd.team.id);
            }
            return exclude_teams;
        }

        /// <summary>
        /// Applies a finished race to the career state. The order of steps is fixed: commit the
        /// standings, pay the event money, record car wear, award sponsors, add team pick slots,
        /// fill the displays, update relations and awards, then complete the hot seat and
        /// incentive. Post-race money and fans are added last because they are read from the result
        /// displays filled earlier in this method. race_results_handler may be null, and then every
        /// wear and sponsor step is skipped.
        /// </summary>
        void commit_race_results(RaceResultsHandler race_results_handler, bool should_display_results, bool should_enforce_state=true)
        {             
            SeasonProgress season_progress = get_current_series_manager().GetSeasonProgress();
            int event_idx = SeasonProgressUtil.GetValidPreviousEventIndex((ISeasonProgress)season_progress);
            IEventInfo event_info = season_progress.GetSeasonInfo().seasonEventList[event_idx].eventInfo;
            // The committed event is the previous valid event, because the season has already
            // moved past the race that was run.
            m_tweet_manager.SetLastEvent(event_info.id);

            IStandingsResultsHandler results_handler = season_progress;
            results_handler.CommitRaceResults(race_results_handler);
            if (!is_intro_season())
            {
                // Event, team and merchandise money is not paid in the intro season.
                add_event_and_team_money();
            }

            LeagueType current_league = get_current_league();
            TeamFacility current_facility = m_current_team_facility_bundle.GetByLeague(current_league);
            ICareerPlayerStateController cpsc = m_career_player_state;
            ICareerPlayerState cps = m_career_player_state;

            IHotSeat hs = cpsc.GetHotSeat();
            // The player drives the hot seat car only when their hot seat league is the league of
            // this race.
            bool is_driving_hotseat_car = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == current_league;
            TeamChassis chassis_upgrade = null;

            ChassisDisplay pre_chassis = null;
            ChassisDisplay post_chassis = null;
            // Cleared on every commit, so the list holds only the sponsors earned by this race.
            m_recent_sponsors_achieved.Clear();

            if (race_results_handler != null)
            {
                // For the hot seat car, the race chassis type is looked up in the hot seat's
                // chassis list; otherwise it comes from the facility's player bay.
                chassis_upgrade = is_driving_hotseat_car ? Array.Find(hs.allChassis, (TeamChassis c) => c.type == m_race_chassis) : current_facility.GetChassis(current_facility.GetPlayerBayIdx(), m_race_chassis);

                // Before and after snapshots are taken only for a player-owned team in its own
                // car. Wear is applied between the two snapshots so the results screen can show
                // what the race cost. A wings value of -1 marks a league without wings.
                if (!is_driving_hotseat_car && cps.GetJoinedTeamByLeague(current_league) != null && cps.GetJoinedTeamByLeague(current_league).isPlayerOwned)
                {
                    pre_chassis = new ChassisDisplay(chassis_upgrade);
                    int bay_idx = current_facility.GetPlayerBayIdx();
                    pre_chassis.chassisCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_CHASSIS).condition;
                    pre_chassis.engineCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_ENGINE).condition;
                    pre_chassis.suspensionCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_SUSPENSION).condition;
                    pre_chassis.tiresCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_TIRES).condition;
                    pre_chassis.wingsCurrent = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(current_league).hasWings ?
                        current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_WINGS).condition : -1;

                    degrade_chassis(current_facility, race_results_handler.GetPlayerResult().DamageReport);

                    // The after snapshot is built from the bay's first chassis, not from the race
                    // chassis found above.
                    chassis_upgrade = current_facility.GetAllChassis(current_facility.GetPlayerBayIdx())[0];
                    post_chassis = new ChassisDisplay(chassis_upgrade);
                    post_chassis.chassisCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_CHASSIS).condition;
                    post_chassis.engineCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_ENGINE).condition;
                    post_chassis.suspensionCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_SUSPENSION).condition;
                    post_chassis.tiresCurrent = current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_TIRES).condition;
                    post_chassis.wingsCurrent = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(current_league).hasWings ?
                        current_facility.GetInstalledCarPart(bay_idx, TeamDepartmentType.TDT_WINGS).condition : -1;
                }
                if (current_facility.IsConfigured())
                {
                    current_facility.ResetWorkDone();
                }
                ITeamDisplay td = cps.GetJoinedTeamByLeague(current_league);
                if (current_facility.IsConfigured() && td != null && td.isPlayerOwned)
                {
                    current_facility.RefreshEmployeePool();
                }

                // The intro season has its own showcase. Other seasons look the showcase up by the
                // event just committed.
                ShowcaseDisplay sd = is_intro_season() ? m_showcase_manager.GetIntroShowcase(current_league) : m_showcase_manager.GetShowcaseByEventId(current_league, event_info.id);
                if (sd != null)
                {
                    for (int i = 0; i < sd.currentSeriesSponsors.Count; ++i)
                    {
                        // A sponsor is recorded as newly earned only when its requirements pass
                        // and AddSponsorAvailable accepts it. Because && short-circuits, a failed
                        // requirement never reaches AddSponsorAvailable.
                        if (m_showcase_manager.EvalCurrentSeriesSponsorReqs(current_league, sd.id, sd.currentSeriesSponsors[i].id, race_results_handler, is_intro_season()) &&
                            cpsc.AddSponsorAvailable(current_league, sd.currentSeriesSponsors[i]))
                        {
                            m_recent_sponsors_achieved.Add(new RecentlyEarnedSponsor(sd.currentSeriesSponsors[i], current_league));
                        }
                    }

                    // Sponsors for the next series are offered in the next league up, not in the
                    // current one.
                    if (sd.nextSeriesSponsors != null && sd.nextSeriesSponsors.Count > 0)
                    {
                        LeagueType next_league = get_next_league_up(current_league);
                        for (int i = 0; i < sd.nextSeriesSponsors.Count; ++i)
                        {
                            if (m_showcase_manager.EvalNextSeriesSponsorReqs(current_league, sd.id, sd.nextSeriesSponsors[i].id, race_results_handler, is_intro_season()) &&
                                cpsc.AddSponsorAvailable(next_league, sd.nextSeriesSponsors[i]))
                            {
                                m_recent_sponsors_achieved.Add(new RecentlyEarnedSponsor(sd.nextSeriesSponsors[i], next_league));
                            }
                        }
                    }
                }
            }

            int num_cur_contracts = cpsc.GetTeamPicks(current_league).Count;
            int current_rep = m_relation_manager.CalcReputation();
            ISeasonProgressPlayerViewModel pvm = get_current_series_manager().GetSeasonProgressPlayerViewModel();
            // A negative finish position means the player did not finish this event.
            bool player_finished = pvm.GetFinishPos(event_idx) >= 0;

            bool is_new_team_pick = m_team_pick_scheduler.ShouldAddTeamPickSlot(current_league, event_info, num_cur_contracts, current_rep, player_finished, is_driving_hotseat_car);

            if (is_new_team_pick)
            {
                // A new pick slot also flags the league as having a new pick, and it may bring a
                // special invite at the same time.
                m_has_new_team_pick.SetByLeague(current_league, true);
                cpsc.AddTeamPickSlot(current_league);
                maybe_create_a_team_invite(current_league, cpsc, cps);
            }
            
            if (should_display_results)
            {
                PlayerRaceResult player_result = race_results_handler != null ? race_results_handler.GetPlayerResult() : null;
                fill_result_displays(player_result, pre_chassis, post_chassis);
                // Making the playoffs can bring an invite from the series above, shown with the
                // results.
                maybe_create_a_playoff_team_invite(current_league, cpsc);
            }

            cpsc.NotifyCommitRaceResults(race_results_handler, get_current_league());
            // Recomputed against the league of the next event, after NotifyCommitRaceResults has
            // run. Incidents are skipped only when the next event is a TRUCK race driven in the
            // hot seat car.
            is_driving_hotseat_car = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == get_league_type_for_next_event();
            if (!is_driving_hotseat_car || get_league_type_for_next_event() != LeagueType.TRUCK)
            {
                m_relation_manager.ReportIncidents(m_incidents_this_race, event_info.track.trackType);
            }
            if (!is_driving_hotseat_car && should_display_results)
            {
                m_relation_manager.AdjustTeammateRelations(cps.GetJoinedTeamByLeague(current_league));
            }
            // Incidents are cleared whether or not they were reported, so they never carry over to
            // the next race.
            m_incidents_this_race.Clear();

            // Each series is checked on every commit, whatever the current league. A playoff award
            // is completed whenever the player is in that series' chase.
            if (m_career_series_managers.truck.GetSeasonProgressPlayerViewModel().IsInChase())
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_TRUCK_PLAYOFFS);
            }
            if (m_career_series_managers.xfinity.GetSeasonProgressPlayerViewModel().IsInChase())
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_XFINITY_PLAYOFFS);
            }
            if (m_career_series_managers.cup.GetSeasonProgressPlayerViewModel().IsInChase())
            {
                AwardManager.NotifyAwardCompleted(AwardType.CAREER_CUP_PLAYOFFS);
            }

            if (cps.GetActiveHotSeat() != null)
            {
                // The hot seat is judged on the event just committed, so the previous event index
                // is used.
                int hs_event_idx = get_previous_event_idx(get_current_series_manager().GetSeasonProgress());
                complete_hot_seat(get_current_series_manager(), hs_event_idx);
            }
            cpsc.CompleteIncentive(get_current_league());
            // This money and these fans come from the hot seat, incentive and race displays. They
            // stay 0 when should_display_results was false and the displays were not filled.
            cpsc.AddMoney(get_post_race_money_earned());
            cpsc.AddFans(get_post_race_fans_earned());
        }

        LeagueType get_next_league_up(LeagueType league)
        {
            return LeagueManager.NextHarderLeague(league);
        }

        /// <summary>
        /// Returns NextValidLeague's answer only when its enum value is greater than the given
        /// league's. Otherwise it returns the given league unchanged, which means there is no
        /// league below.
        /// </summary>
        LeagueType get_lower_league(LeagueType league)
        {
            LeagueType lower_league = LeagueManager.NextValidLeague(league);
            return (int)lower_league > (int)league ? lower_league : league;
        }


        /// <summary>
        /// Builds an empty slot with the league logo. teamDisplayInfo is left null for the caller
        /// to fill.
        /// </summary>
        TeamSlot make_team_slot(LeagueType league, TeamDisplayType team_state)
        {
            return new TeamSlot { league = league, leagueLogo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).logo, teamState = team_state, teamDisplayInfo = null };
        }

        /// <summary>
        /// Judges the active hot seat on the finish at event_idx, reports success together with the
        /// event id and finish position, and then returns the player's car appearance to the career
        /// appearance.
        /// </summary>
        void complete_hot_seat(CareerSeriesManager series_manager, int event_idx)
        {
            ICareerPlayerStateController cpsc = m_career_player_state;
            ICareerPlayerState cps = m_career_player_state;
            SeasonProgress sp = series_manager.GetSeasonProgress();
            ISeasonInfo s_info = sp.GetSeasonInfo();
            EventId current_event_id = s_info.seasonEventList[event_idx].eventInfo.id;
            ISeasonProgressPlayerViewModel pvm = series_manager.GetSeasonProgressPlayerViewModel();
            bool is_success = hot_seat_succeeded(pvm, event_idx, cps.GetActiveHotSeat());
            cpsc.CompleteHotSeat(is_success, current_event_id, pvm.GetFinishPos(event_idx));
            sp.SetPlayerCarAppearanceId(CarAppearanceId.CAREER_ID);
        }

        /// <summary>
        /// Adds together the payouts of the hot seat and incentive results, counting only
        /// successful ones. A display that is null or not successful adds 0.
        /// </summary>
        int get_post_race_money_earned()
        {
            bool is_a_success = m_hot_seat_result_display != null && m_hot_seat_result_display.success;
            int hs_payout = is_a_success ? m_hot_seat_result_display.payout : 0;

            bool is_i_success = m_incentive_result_display != null && m_incentive_result_display.success;
            int i_payout = is_i_success ? m_incentive_result_display.payout : 0;
            int total_payout = hs_payout + i_payout;
            return total_payout;
        }

        /// <summary>
        /// Fans gained during the race, as finish minus start. Returns 0 when no race result
        /// display is set.
        /// </summary>
        int get_post_race_fans_earned()
        {
            return m_race_result_display != null ? m_race_result_display.fanFinish - m_race_result_display.fanStart : 0;
        }

        /// <summary>
        /// Turns chassis stats into upgrade amounts. Each stat maps from 0..30 to a weight falling
        /// to 0, so weaker parts give larger amounts. For example, a chassis stat of 15 under
        /// weight 0.6 gives 0.3. Truck drag also counts wings. Downforce is set only in leagues
        /// with wings. Damage comes from the bay's average durability.
        /// </summary>
        UpgradeModAmount calc_upgrade_from_chassis(TeamChassis chassis, bool is_player_owned)
        {
            LeagueType this_league = get_current_league();
            UpgradeModAmount result = new UpgradeModAmount();
            if (this_league == LeagueType.TRUCK)
            {
                result.drag = DORNEMEXMath.Map(0f, 30f, 0.4f, 0f, chassis.chassis) + DORNEMEXMath.Map(0f, 30f, 0.4f, 0f, chassis.wings) + DORNEMEXMath.Map(0f, 30f, 0.2f, 0f, chassis.suspension);
            }
            else
            {
                result.drag = DORNEMEXMath.Map(0f, 30f, 0.6f, 0f, chassis.chassis) + DORNEMEXMath.Map(0f, 30f, 0.4f, 0f, chassis.suspension);
            }
            result.grip = DORNEMEXMath.Map(0f, 30f, 0.6f, 0f, chassis.tires) + DORNEMEXMath.Map(0f, 30f, 0.4f, 0f, chassis.suspension);
            result.power = DORNEMEXMath.Map(0f, 30f, 0.8f, 0f, chassis.engine) + DORNEMEXMath.Map(0f, 30f, 0.2f, 0f, chassis.suspension);
            result.downforce = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(this_league).hasWings ? DORNEMEXMath.Map(0f, 30f, 1f, 0f, chassis.wings) : 0f;
            // Teams the player doesn't own use this fixed level for both pit crew stats instead of
            // their crew's levels.
            int ai_value = 4;

            TeamFacility facility = m_current_team_facility_bundle.GetByLeague(this_league);
            bool facility_configured = facility != null ? facility.IsConfigured() : false;
            int bay_idx = facility.GetPlayerBayIdx();
            if (facility_configured)
            {
                TeamPitCrew crew = facility.GetPitCrew(bay_idx);
                result.pitcrew_accuracy = calc_pit_crew_accuracy_equivalent(this_league, is_player_owned ? crew.accuracyLevel : ai_value);
                result.pitcrew_speed = calc_pit_crew_speed_equivalent(this_league, is_player_owned ? crew.speedLevel : ai_value, is_player_owned ? crew.accuracyLevel : ai_value);
            }
            else
            {
                // Without a configured facility, both pit crew amounts are 0.
                result.pitcrew_speed = 0f;
                result.pitcrew_accuracy = 0f;
            }

            result.mass = 1f;

            float overall_durability = calc_overall_durability(facility.GetAllCarParts(bay_idx), facility.GetWorkPlans(bay_idx), this_league);
            result.damage = calc_durablity_damage_factor(overall_durability);
            return result;
        }

        /// <summary>
        /// Maps durability from 1..5 onto 10..0.5. Durability 1 gives 10, durability 5 gives 0.5,
        /// and durability 3 gives 5.25.
        /// </summary>
        float calc_durablity_damage_factor(float durability_score)
        {
            return DORNEMEXMath.Map(1f, 5f, 10f, 0.5f, durability_score);
        }

        /// <summary>
        /// Averages the durability of the parts that have an assigned work plan. Wings are skipped
        /// in leagues without wings. If no part is counted, the division is 0 / 0, which in float
        /// arithmetic gives NaN.
        /// </summary>
        float calc_overall_durability(CarPart[] car_part_list, WorkPlanNode[] work_plans, LeagueType league)
        {
            float total_durability = 0;
            float count = 0;
            for (int i = 0; i < work_plans.Length; ++i)
            {
                if (work_plans[i].isAssigned)
                {
                    CarPart cp = Array.Find(car_part_list, (cpart) => cpart.id == work_plans[i].carPartId);
                    if (cp.GetPartType() != TeamDepartmentType.TDT_WINGS || InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).hasWings)
                    {
                        total_durability += cp.GetDurability();
                        count++;
                    }
                }
            }
            return total_durability / count;
        }

        /// <summary>
        /// Normalises a training table level to the range 0..1, with the first entry as 0 and the
        /// last as 1. For example, worst 10, best 50 and level value 30 give 0.5. When the first
        /// and last entries are equal, the result is 1.
        /// </summary>
        float calc_pit_crew_stat_equivalent(LeagueType league, int stat_level)
        {
            EmployeeTrainingNode[] training_table = TeamDataLibrary.GetStaticDataByLeague(league).pitCrewTrainingTable;
            int accuracy_value = training_table[stat_level].skillLevel;
            int worst_value = training_table[0].skillLevel;
            int best_value = training_table[training_table.Length - 1].skillLevel;
            return worst_value == best_value ? 1f : DORNEMEXMath.Map(worst_value, best_value, 0f, 1f, accuracy_value);
        }

        /// <summary>
        /// Spreads the normalised stat over -1..1, so a stat of 0.5 gives 0.
        /// </summary>
        float calc_pit_crew_accuracy_equivalent(LeagueType league, int level)
        {
            return DORNEMEXMath.Map(0f, 1f, -1f, 1f, calc_pit_crew_stat_equivalent(league, level));
        }

        /// <summary>
        /// Combines two parts. Speed maps onto -0.3..0, and accuracy squared is scaled by the step
        /// for the speed level. speed_level indexes time_step_scales, so it must be from 0 to 5.
        /// For example, speed 0.5 and accuracy 0.5 at level 1 give -0.15 + 0.25 * 0.125 = -0.11875.
        /// </summary>
        float calc_pit_crew_speed_equivalent(LeagueType league, int speed_level, int accuracy_level)
        {
            float[] time_step_scales = { 0.11f, 0.125f, 0.125f, 0.17f, 0.17f, 0.2f };
            float accuracy_time_adjustment = calc_pit_crew_stat_equivalent(league, accuracy_level);
            float accuracy_time_step_adjustment = DORNEMEXMath.Map(0f, 1f, 0f, time_step_scales[speed_level], accuracy_time_adjustment * accuracy_time_adjustment);
            return DORNEMEXMath.Map(0f, 1f, -.3f, 0f, calc_pit_crew_stat_equivalent(league, speed_level)) + accuracy_time_step_adjustment;
        }

        /// <summary>
        /// Chooses the upgrade id from the track's career upgrade type. Any type not listed falls
        /// back to the road upgrade.
        /// </summary>
        UpgradeId get_upgrade_for_event(LeagueType league, IEventInfo event_info)
        {
            TeamChassisType chassis_type = TeamFacility.GetPreferredChassisType(league, event_info);

            switch (event_info.track.careerTrackUpgradeType)
            {
                case CareerTrackUpgradeType.BANKED: return  UpgradeId.CAREER_CLASS_C_BANKED_UPGRADE_ID;
                case CareerTrackUpgradeType.FLAT: return  UpgradeId.CAREER_CLASS_C_FLAT_UPGRADE_ID;
                case CareerTrackUpgradeType.ROAD: return  UpgradeId.CAREER_CLASS_C_ROAD_UPGRADE_ID;
                case CareerTrackUpgradeType.SHORT: return  UpgradeId.CAREER_CLASS_C_SHORT_UPGRADE_ID;
                case CareerTrackUpgradeType.SPEEDWAY: return  UpgradeId.CAREER_CLASS_C_SPEEDWAY_UPGRADE_ID;
                case CareerTrackUpgradeType.SUPER_SPEEDWAY: return  UpgradeId.CAREER_CLASS_C_SUPER_SPEEDWAY_UPGRADE_ID;
            }
            return UpgradeId.CAREER_CLASS_C_ROAD_UPGRADE_ID;
        }

        /// <summary>
        /// Rebuilds m_upgrades on every call. The track-type upgrade gets amounts from the race
        /// chassis, and momentum is added with no amounts when the player has it. A league the
        /// player isn't in counts as not player-owned.
        /// </summary>
        void update_upgrades()
        {
            IUpgradeList ul = GSProxy.gameState.GetGameDataProvider().upgradeList;
            m_upgrades = new UpgradeCollection();
            ICareerPlayerState cps = m_career_player_state;
            IEventInfo event_info = get_current_event_info(get_current_series_manager().GetSeasonProgress());
            LeagueType event_league = get_current_league();
            UpgradeId id = get_upgrade_for_event(event_league, event_info);
            if (id != null)
            {
                TeamChassis chassis = get_race_chassis();
                bool is_player_owned = cps.PlayerIsInLeague(event_league) ? cps.GetJoinedTeamByLeague(event_league).isPlayerOwned : false;
                m_upgrades.AddUpgrade(id, calc_upgrade_from_chassis(chassis, is_player_owned));
            }
            if (cps.HasMomentum())
            {
                m_upgrades.AddUpgrade(UpgradeId.MOMENTUM_UPGRADE_ID, null);
            }
        }

        /// <summary>
        /// A player who is in the hot seat car or on a team they don't own races the preferred
        /// chassis type for the current event. Only in their own team's car do they use
        /// m_race_chassis.
        /// </summary>
        TeamChassisType get_race_chassis_type()
        {
            ICareerPlayerState cps = m_career_player_state;
            LeagueType event_league = get_current_league();
            bool is_driving_hotseat_car = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == event_league;
            ITeamDisplay td = cps.GetJoinedTeamByLeague(get_current_league());
            bool is_player_owned = td != null ? td.isPlayerOwned : false;
            if (is_driving_hotseat_car || !is_player_owned)
            {
                ISeasonProgress sp = get_current_series_manager().GetSeasonProgress();
                int event_idx = sp.GetCurrentEventIdx();
                IEventInfo event_info = sp.GetSeasonInfo().seasonEventList[event_idx].eventInfo;
                return TeamFacility.GetPreferredChassisType(event_league, event_info);
            }
            return m_race_chassis;
        }

        /// <summary>
        /// Uses m_race_chassis, or the league's default type when it is TCT_INVALID. The chassis
        /// comes from the hot seat while one is active, and otherwise from the player's bay in the
        /// facility. Either way it is adjusted for the current event's track.
        /// </summary>
        TeamChassis get_race_chassis()
        {
            ICareerPlayerState cps = m_career_player_state;
            ICareerPlayerStateController cpsc = m_career_player_state;
            HotSeatDisplay hotseat_display = cps.GetActiveHotSeat();
            ISeasonProgress season_progress = get_current_series_manager().GetSeasonProgress();
            int event_idx = season_progress.GetCurrentEventIdx();
            IEventInfo event_info = season_progress.GetSeasonInfo().seasonEventList[event_idx].eventInfo;
            TeamChassis chassis;
            LeagueType cur_league = get_current_league();
            TeamChassisType chassis_type = m_race_chassis != TeamChassisType.TCT_INVALID ? m_race_chassis : TeamFacility.GetDefaultChassisTypeForLeague(cur_league);
            if (hotseat_display != null)
            {
                chassis = Array.Find(cpsc.GetHotSeat().allChassis, (TeamChassis c) => c.type == chassis_type);
                chassis = TeamFacility.AdjustChassisByTrack(chassis, event_info, cur_league);
            }
            else
            {
                TeamFacility facility = m_current_team_facility_bundle.GetByLeague(cur_league);
                chassis = facility.CreateTrackAdjustedChassis(facility.GetPlayerBayIdx(), chassis_type, event_info, cur_league);
            }
            return chassis;
        }

        IEventInfo get_current_event_info(ISeasonProgress season_progress)
        {
            int event_idx = season_progress.GetCurrentEventIdx();
            return season_progress.GetSeasonInfo().seasonEventList[event_idx].eventInfo;
        }

        /// <summary>
        /// Pairs each team with its sponsor, keeping the order of the list.
        /// </summary>
        List<TeamDisplay> convert_team_list_to_team_display_list(ITeamList team_list)
        {
            List<TeamDisplay> team_displays = new List<TeamDisplay>();
            for (int i = 0; i < team_list.Count; ++i)
            {
                team_displays.Add(new TeamDisplay(team_list[i], m_sponsor_manager.GetSponsorByTeam(team_list[i])));
            }
            return team_displays;
        }
    }
}
