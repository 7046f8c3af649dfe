#if ENABLE_STANDINGS_LOGGING
#define ENABLE_PROGRESS_LOGGING_AND_VALIDATION
#endif


using System;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.Game;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

// Sample Class Library

namespace DORNEMEX.GameState
{
	public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator
	{
		#region Main Interface
		void ICareerProgress.SimRace()
		{
			sim_race(true, true);
		}

		bool ICareerProgress.IsPlayerInRace()
		{
			ICareerPlayerState cps = m_career_player_state;
			CalendarDay event_day = m_current_week.days[(int)m_current_day];
			LeagueType league = event_day.eventsLeague;
			bool player_is_in_race = cps.PlayerIsInLeague(league);
			bool player_is_hot_seat_for_race = cps.PlayerIsInHotSeatLeague()
				? cps.GetHotSeatLeague() == league
				: false;
			bool player_is_hot_seat_in_race = event_day.isHotSeat && player_is_hot_seat_for_race;
			return player_is_in_race || player_is_hot_seat_in_race;
		}

		DayOfWeek ICareerProgress.GetCurrentDay()
		{
			return m_current_day;
		}

		int ICareerProgress.GetCurrentWeek()
		{
			return m_current_week_idx + 1;
		}

		int ICareerProgress.GetCurrentSeasonCount()
		{
			return get_season_count();
		}

		int ICareerProgress.GetCurrentSeasonCount(LeagueType series)
		{
			int season_count = m_historic_seasons.GetCount(series);

			CareerSeriesManager manager = m_career_series_managers.GetByLeague(series);
			bool is_in_post_season = manager.GetSeasonProgress().IsSeasonFinished();
			if (is_in_post_season) {
				season_count--;
			}

			return season_count;
		}

		List<CalendarDay> ICareerProgress.GetNextWeeksSchedule()
		{
			if (m_current_week.days == null) {
				return new List<CalendarDay>();
			}

			return new List<CalendarDay>(m_current_week.days);
		}

		bool ICareerProgress.ShouldStartSeriesIntro(LeagueType league)
		{
			ICareerPlayerState cps = m_career_player_state;
			bool player_is_in_league = cps.PlayerIsInLeague(league);
			bool is_finishing_season = is_post_season() && m_post_season_league_status.GetByLeague(league).state != PostSeasonState.PSS_COMPLETE;
			bool should_show_intro = player_is_in_league || is_finishing_season;

			bool has_seen_intro = m_has_seen_series_intro.GetByLeague(league);

			bool player_is_truck_hot_seat = cps.PlayerIsInHotSeatLeague()
				&& cps.GetHotSeatLeague() == LeagueType.TRUCK
				&& league == LeagueType.TRUCK;

			return !has_seen_intro && (player_is_truck_hot_seat || should_show_intro);
		}

		bool ICareerProgress.ShouldTakeIntroPath()
		{
			return is_intro_season();
		}

		void ICareerProgress.NotifySeriesIntroStarted(LeagueType league)
		{
			m_has_seen_series_intro.SetByLeague(league, true);
		}

		LeagueType ICareerProgress.GetIntroSeries()
		{
			ICareerPlayerStateController cps = m_career_player_state;
			return cps.GetIntroLeague();
		}

		List<CalendarDay> ICareerProgress.GetAllSeasonEventDays()
		{
			List<CalendarDay> list = new List<CalendarDay>();
			for (int i = 0; i < m_season_weeks.Count; ++i) {
				Week week = m_season_weeks[i];
				for (int j = 0; j < week.days.Length; ++j) {
					if (week.days[j].todaysEvent != null) {
						list.Add(week.days[j]);
					}
				}
			}
			return list;
		}

		CalendarDay ICareerProgress.GetCurrentEventDay()
		{
			return m_current_week.days[(int)m_current_day];
		}

		/* Sets the name of the user's career avatar. */
		void ICareerProgress.SetCharacterName(string first_name, string last_name)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			cps.SetCharacterFirstName(first_name);
			cps.SetCharacterLastName(last_name);
		}

		bool is_player_driving_custom_car(LeagueType league)
		{
			return get_player_car_appearance(league) == CarAppearanceId.CAREER_ID;
		}

		bool ICareerProgress.IsPlayerDrivingCustomCar(LeagueType league)
		{
			return is_player_driving_custom_car(league);
		}

		CarAppearanceId ICareerProgress.GetPlayerCarAppearance(LeagueType league)
		{
			return get_player_car_appearance(league);
		}

		bool ICareerProgress.IsGarageSetupAvailable(LeagueType league)
		{
			return false;
		}

		SimResultDisplay ICareerProgress.GetSimResult()
		{
			return m_sim_result_display;
		}

		HotSeatOfferDisplay ICareerProgress.GetHotSeatResult()
		{
			return m_hot_seat_result_display;
		}

		IncentiveResultDisplay ICareerProgress.GetIncentiveResult()
		{
			return m_incentive_result_display;
		}

		RaceResultDisplay ICareerProgress.GetRaceResultDisplay()
		{
			return m_race_result_display;
		}

		OfferDisplay ICareerProgress.GetOffer()
		{
			return m_offer;
		}
		HotSeatOfferDisplay ICareerProgress.GetHotSeatOffer()
		{
			return m_hot_seat_offer_display;
		}

		IncentiveOfferDisplay ICareerProgress.GetIncentiveOffer()
		{
			return m_incentive_offer_display;
		}

		TeamInviteDisplay ICareerProgress.GetTeamInvite()
		{
			return m_special_invite_display;
		}
	
		bool ICareerProgress.JustMadeThePlayoffs()
		{
			return just_made_the_playoffs();
		}

		bool ICareerProgress.JustMadeBracketX(int participant_count)
		{
			CareerSeriesManager csm = get_current_series_manager();
			if (csm == null) {
				return false;
			}

			ICareerPlayerState cps = m_career_player_state;
			LeagueType league = get_current_league();
			bool player_is_hot_seat_in_race = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;
			if (player_is_hot_seat_in_race) {
				return false;
			}

			ISeasonProgressPlayerViewModel vm = csm.GetSeasonProgressPlayerViewModel();
			return get_career_progress_state() == CareerProgressState.POST_EVENT
					&& vm.JustMadeBracketX(participant_count);
		}

		bool ICareerProgress.JustWonShowcase()
		{
			CareerSeriesManager csm = get_current_series_manager();
			if (csm == null) {
				return false;
			}

			ICareerPlayerState cps = m_career_player_state;
			LeagueType league = get_current_league();
			bool player_is_hot_seat_in_race = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;
			if (player_is_hot_seat_in_race) {
				return false;
			}

			ISeasonProgress progress = csm.GetSeasonProgress();
			ISeasonProgressViewModel vm = csm.GetSeasonProgressViewModel();
			int last_event_idx = progress.GetCurrentEventIdx() - 1;
			if (last_event_idx < 0) {
				return false;
			}
			SPParticipantResultDisplayRow race_leader = vm.GetResultsForEventAtPosition(last_event_idx, 0);
			bool player_just_won = race_leader.participantId == progress.GetPlayerParticipantId();
			SeasonEvent event_displayed_last = progress.GetSeasonInfo().seasonEventList[last_event_idx];
			bool just_won_showcase = is_event_showcase(league, event_displayed_last.eventInfo.id);

			return get_career_progress_state() == CareerProgressState.POST_EVENT
					&& player_just_won && just_won_showcase;
		}

		bool ICareerProgress.JustGotFirstWinInSeries(LeagueType league)
		{
			CareerSeriesManager csm = get_current_series_manager();
			if (csm == null) {
				return false;
			}

			ICareerPlayerState cps = m_career_player_state;
			LeagueType current_league = get_current_league();
			bool player_is_hot_seat_in_race = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == current_league;
			if (player_is_hot_seat_in_race) {
				return false;
			}

			ISeasonProgress progress = csm.GetSeasonProgress();
			ISeasonProgressViewModel vm = csm.GetSeasonProgressViewModel();
			int last_event_idx = progress.GetCurrentEventIdx() - 1;
			if (last_event_idx < 0) {
				return false;
			}
			SPParticipantResultDisplayRow race_leader = vm.GetResultsForEventAtPosition(last_event_idx, 0);
			bool player_just_won = race_leader.participantId == progress.GetPlayerParticipantId();
			bool is_current_league = league == csm.GetLeague();
			bool has_first_win = calc_wins_in_league(league) == 1;

			return get_career_progress_state() == CareerProgressState.POST_EVENT
					&& player_just_won && is_current_league && has_first_win;
		}
		#endregion

		#region Teams
		List<TeamSlot> ICareerProgress.GetTeamSlots()
		{
			List<TeamSlot> list = new List<TeamSlot>();

			ICareerPlayerState cps = m_career_player_state;
			bool cup_displayed = false;
			bool xfin_displayed = false;
			bool truck_displayed = false;

			LeagueType league = LeagueType.CUP;
			if (is_player_on_team_for_league(league)) {
				TeamSlot item = make_team_slot(league, TeamDisplayType.TDT_JOINED_TEAM);
				item.teamDisplayInfo = cps.GetJoinedTeamByLeague(league);
				list.Add(item);
				cup_displayed = true;
			}

			league = LeagueType.XFINITY;
			if (xfin_displayed = is_player_on_team_for_league(league)) {
				TeamSlot item = make_team_slot(league, TeamDisplayType.TDT_JOINED_TEAM);
				item.teamDisplayInfo = cps.GetJoinedTeamByLeague(league);
				list.Add(item);
				xfin_displayed = true;
			}

			league = LeagueType.TRUCK;
			if (truck_displayed = is_player_on_team_for_league(league)) {
				TeamSlot item = make_team_slot(league, TeamDisplayType.TDT_JOINED_TEAM);
				item.teamDisplayInfo = cps.GetJoinedTeamByLeague(league);
				list.Add(item);
				truck_displayed = true;
			}

			CareerProgressState state = get_career_progress_state();
			if (state == CareerProgressState.POST_SEASON) {
				league = LeagueType.CUP;
				if (!cup_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_CONTRACTS_AVAILABLE));
					cup_displayed = true;
				}

				league = LeagueType.XFINITY;
				if (!xfin_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_CONTRACTS_AVAILABLE));
					xfin_displayed = true;
				}

				league = LeagueType.TRUCK;
				if (!truck_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_CONTRACTS_AVAILABLE));
					truck_displayed = true;
				}
			}
			else if (state != CareerProgressState.POST_CAREER && state != CareerProgressState.RETIRED) {
				if (cps.PlayerIsInHotSeatLeague()) {
					league = cps.GetHotSeatLeague();
					switch (league) {
					case LeagueType.CUP:
						list.Add(make_team_slot(league, TeamDisplayType.TDT_HOT_SEATS_AVAILABLE));
						cup_displayed = true;
						break;
					case LeagueType.XFINITY:
						list.Add(make_team_slot(league, TeamDisplayType.TDT_HOT_SEATS_AVAILABLE));
						xfin_displayed = true;
						break;
					case LeagueType.TRUCK:
						list.Add(make_team_slot(league, TeamDisplayType.TDT_HOT_SEATS_AVAILABLE));
						truck_displayed = true;
						break;
					}
				}

				league = LeagueType.CUP;
				if (!cup_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_UNASSIGNED));
					cup_displayed = true;
				}

				league = LeagueType.XFINITY;
				if (!xfin_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_UNASSIGNED));
					xfin_displayed = true;
				}

				league = LeagueType.TRUCK;
				if (!truck_displayed && get_available_teams(league).Count > 0) {
					list.Add(make_team_slot(league, TeamDisplayType.TDT_UNASSIGNED));
					truck_displayed = true;
				}
			}

			//placeholders. must always have three slots.
			if (!truck_displayed) {
				list.Add(make_team_slot(LeagueType.TRUCK, TeamDisplayType.TDT_UNAVAILABLE));
				truck_displayed = true;
			}

			if (!xfin_displayed) {
				list.Add(make_team_slot(LeagueType.XFINITY, TeamDisplayType.TDT_UNAVAILABLE));
				xfin_displayed = true;
			}

			if (!cup_displayed) {
				list.Add(make_team_slot(LeagueType.CUP, TeamDisplayType.TDT_UNAVAILABLE));
				cup_displayed = true;
			}

			return list;
		}

		List<TeamStatusDisplay> ICareerProgress.GetAvailableTeams(LeagueType league_type)
		{
			init_validation("Teams");
			return get_available_teams(league_type);
		}

		List<TeamDisplay> ICareerProgress.GetAllTeams(LeagueType league_type)
		{
			init_validation("Teams");
			return convert_team_list_to_team_display_list(m_team_manager.GetAllTeamsByLeague(league_type));
		}

		List<TeamStatusDisplay> ICareerProgress.GetAllTeamStatuses(LeagueType league)
		{
			init_validation("TeamContracts");
			ITeamList team_list = m_team_manager.GetAllTeamsByLeague(league);
			List<TeamStatusDisplay> list = new List<TeamStatusDisplay>();

			ICareerPlayerState cps = m_career_player_state;
			ITeamDisplay team = get_career_progress_state() == CareerProgressState.POST_SEASON
				? cps.GetJoinedTeamByLeagueInRecentSeason(league)
				: cps.GetJoinedTeamByLeague(league);
			for (int i = 0; i < team_list.Count; ++i) {
				list.Add(create_team_status_display(team_list[i], team));
			}

			return list;
		}

		List<TeamContractDisplay> ICareerProgress.GetTeamContracts(LeagueType league)
		{
			return get_team_contracts(league);
		}

		TeamDisplay ICareerProgress.GetTeamById(TeamId team_id)
		{
			init_validation("Teams");
			ITeamInfo team_info = m_team_manager.FindTeamById(team_id);
			return new TeamDisplay(team_info, m_sponsor_manager.GetSponsorByTeam(team_info));
		}

		TeamDisplay ICareerProgress.GetTeamByEventId(EventId event_id)
		{
			init_validation("Teams");
			return new TeamDisplay();
		}

		void ICareerProgress.JoinTeam(TeamId team_id, PersonaId persona_to_replace, CarAppearanceId car_to_drive)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			ITeamInfo team = m_team_manager.FindTeamById(team_id);
			TeamDisplay team_display = new TeamDisplay(team, m_sponsor_manager.GetSponsorByTeam(team));

			if (persona_to_replace != null) {
				int target_index = team_display.members.FindIndex(delegate (IPersona p) {
					return persona_to_replace == p.id;
				});
				team_display.members.RemoveAt(target_index);
			}

			IPersona persona = GSProxy.gameState.GetGameDataProvider().personaList.GetById(PersonaId.CAREER_PERSONA_ID);
			team_display.members.Add(persona);
			// get the displayable version of the team we are leaving
			ICareerPlayerState cps_new = m_career_player_state;
			ITeamDisplay leaving_team = cps_new.GetJoinedTeamByLeague(team_display.league);
			if (leaving_team != null) {
				//leaving the old team
				cps.LeaveTeam(leaving_team.id);
			}
			//joining the new team
			cps.JoinTeam(team_display, car_to_drive);

			switch (team_display.league) {
			case LeagueType.TRUCK:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_TRUCK);
				break;
			case LeagueType.XFINITY:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_XFINITY);
				break;
			case LeagueType.CUP:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_CUP);
				break;
			}

			ITeamDisplay above_team = cps_new.GetJoinedTeamByLeagueInRecentSeason((team_display.league));
			update_facilities_for_joined_team(team_display.league, above_team, team_display);
			complete_post_season_team_state(team_display.league, false);
		}

		void ICareerProgress.LeaveTeam(TeamId team_id)
		{
		}

		List<ITeamDisplay> ICareerProgress.GetTeamPicks(LeagueType league)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			List<TeamId> team_picks = cps.GetTeamPicks(league);
			List<ITeamDisplay> return_val = new List<ITeamDisplay>();
			for (int i = 0; i < team_picks.Count; ++i) {
				if (team_picks[i] != null) {
					ITeamInfo info = m_team_manager.FindTeamByIdAndLeague(team_picks[i], league);
					if (info != null) {
						return_val.Add(new TeamDisplay(info, m_sponsor_manager.GetSponsorByTeam(info)));
					}
				}
				else {
					return_val.Add(null);
				}
			}
			return return_val;
		}

		void ICareerProgress.SetTeamPick(LeagueType league, TeamId team_id, int slot_idx)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			if (team_id == null) {
				cps.SetTeamPick(league, team_id, slot_idx);
				return;
			}

			ISeasonProgressPlayerViewModel vm = m_career_series_managers.GetByLeague(league).GetSeasonProgressPlayerViewModel();
			int bracket_pos = is_in_higher_league(league, m_career_player_state) ? 0 : vm.GetBracketPos();
			int rep = m_relation_manager.CalcReputation();
			ITeamInfo team = m_team_manager.FindTeamByIdAndLeague(team_id, league);
			bool has_rivals = m_relation_manager.HasRivalsInList(team.members);
			ICareerPlayerState cps2 = m_career_player_state;
			ITeamDisplay old_team = cps2.GetJoinedTeamByLeague(league);
			bool team_was_joined = old_team != null ? old_team.id == team_id : false;
			bool team_is_special = cps.GetSpecialInviteTeam(league) == team_id;
			bool is_available = m_team_manager.CalcIsTeamAvailable(team, bracket_pos, rep, has_rivals, team_was_joined, team_is_special);

			if (is_available) {
				cps.SetTeamPick(league, team_id, slot_idx);
			}
		}

		bool ICareerProgress.HasNewTeamPick(LeagueType league)
		{
			return m_has_new_team_pick.GetByLeague(league);
		}

		ITeamDisplay ICareerProgress.GetSpecialInviteTeam(LeagueType league)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			TeamId team_id = cps.GetSpecialInviteTeam(league);
			if (team_id == null) {
				return null;
			}

			ITeamInfo info = m_team_manager.FindTeamByIdAndLeague(team_id, league);
			return new TeamDisplay(info, m_sponsor_manager.GetSponsorByTeam(info));
		}

		ICustomTeamLogoList ICareerProgress.GetCustomTeamLogoList()
		{
			return TeamDataLibrary.GetCustomTeamLogoList();
		}

		string[] ICareerProgress.GetCustomTeamNameList()
		{
			return TeamDataLibrary.GetCustomTeamNameList();
		}

		bool ICareerProgress.CanPlayerOwnTeam()
		{
			return can_player_own_team();
		}

		void ICareerProgress.StartPlayerOwnedTeam(string team_name, CustomTeamLogoId team_logo_id, LeagueType league,
			TeamChassisType chassis, SponsorId sponsor_id)
		{
			start_player_owned_team(team_name, team_logo_id, league, chassis, sponsor_id, false);
				
			switch (league) {
			case LeagueType.TRUCK:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_TRUCK);
				break;
			case LeagueType.XFINITY:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_XFINITY);
				break;
			case LeagueType.CUP:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_CUP);
				break;
			}

			complete_post_season_team_state(league, true);
		}

		void ICareerProgress.ContinuePlayerOwnedTeam(LeagueType league, SponsorId sponsor_id)
		{
			object team_facility_state = m_paused_team_facilities.GetByLeague(league);
			TeamFacility facility = m_current_team_facility_bundle.GetByLeague(league);

			if (team_facility_state != null) {
				facility = new TeamFacility(league);
				facility.NotifyLoad(team_facility_state);
				m_current_team_facility_bundle.SetByLeague(league, facility);
				m_paused_team_facilities.SetByLeague(league, null);
			}

			ICareerPlayerStateController cps = m_career_player_state;
			PlayerOwnedTeam team = cps.GetPlayerOwnedTeamForLeague(league);
			team.SetFacility(facility);

			ISponsorInfo sponsor_info = m_sponsor_manager.GetSponsor(league, sponsor_id);
			SponsorDisplay sponsor_display = new SponsorDisplay(sponsor_info, m_sponsor_manager.GetLogo(sponsor_id));
			sponsor_display.name = cps.GetSponsorName(league);
			team.sponsor = sponsor_display;
			cps.ActivatePlayerOwnedTeamForLeague(league);
			cps.AddMoney(sponsor_display.signingBonus);

			switch (team.league) {
			case LeagueType.TRUCK:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_TRUCK);
				break;
			case LeagueType.XFINITY:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_XFINITY);
				break;
			case LeagueType.CUP:
				AwardManager.NotifyAwardCompleted(AwardType.CAREER_SIGN_WITH_CUP);
				break;
			}

			complete_post_season_team_state(league, false);
		}

		ITeamDisplay ICareerProgress.GetPlayerOwnedTeam(LeagueType league)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			ITeamDisplay team = cps.GetPlayerOwnedTeamForLeague(league);
			return team;
		}

		bool ICareerProgress.HasPlayerOwnedTeamInLeague(LeagueType league)
		{
			ICareerPlayerStateController cps = m_career_player_state;
			ITeamDisplay team = cps.GetPlayerOwnedTeamForLeague(league);
			return (team != null);
		}

		int ICareerProgress.GetPlayerOwnedTeamCost(LeagueType league)
		{
			return TeamDataLibrary.GetStaticDataByLeague(league).purchaseCost;
		}
		#endregion

		#region Rivals
		int ICareerProgress.GetReputationScore()
		{
			return m_relation_manager.CalcReputation();
		}

		List<RelationDisplay> ICareerProgress.GetCurrentRelations()
		{
			init_validation("Rivals");
			List<RelationDisplay> list = new List<RelationDisplay>();

			IPersonaList persona_list = GSProxy.gameState.GetGameDataProvider().personaList;
			foreach (IPersona persona in persona_list) {
				if (persona.id != PersonaId.CAREER_PERSONA_ID) {
					list.Add(create_relation_display(persona));
				}
			}

			list.Sort(sort_relations_by_score_then_alpha);
			return list;
		}

		RelationDisplay ICareerProgress.GetCurrentRelation(PersonaId requested_driver)
		{
			init_validation("Rivals");
			IPersona persona = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(requested_driver);
			return create_relation_display(persona);
		}

		private RelationDisplay create_relation_display(IPersona persona)
		{
			RelationDisplay display = new RelationDisplay()
			{
				personaId = persona.id,
				driverName = persona.driverName,
				driverLastName = persona.lastName,
				carNumber = persona.carNumberString,
				carNumberImg = PersonaAssetWarehouse.GetCarNumberImage(persona),
				headShot = PersonaAssetWarehouse.GetHeadshot(persona),
				score = m_relation_manager.GetRelationshipScore(persona.id)
			};

			return display;
		}

		List<ResponseDisplay> ICareerProgress.GetRecentIncidentList()
		{
			init_validation("Rivals");
			List<IncidentPacket> i_list =  m_relation_manager.GetRecentIncidentList();
			return convert_incident_list_to_response_display(i_list);
		}

		List<ResponseDisplay> ICareerProgress.GetRecentPleasantList()
		{
			init_validation("Rivals");
			List<IncidentPacket> i_list = m_relation_manager.GetRecentPleasantList();
			return convert_incident_list_to_response_display(i_list);
		}

		List<ResponseDisplay> ICareerProgress.GetRecentFriendsList()
		{
			var list = m_relation_manager.GetRecentFriendsList();
			return convert_persona_list_to_response_display(list);
		}

		List<ResponseDisplay> ICareerProgress.GetRecentRivalsList()
		{
			var list = m_relation_manager.GetRecentRivalsList();
			return convert_persona_list_to_response_display(list);
		}
		private List<ResponseDisplay> convert_persona_list_to_response_display(List<PersonaId> p_list)
		{
			List<ResponseDisplay> r_list = new List<ResponseDisplay>();
			for (int i = 0; i < p_list.Count; i++) {
				var res = new ResponseDisplay();
				res.personaId = p_list[i];
				int score = m_relation_manager.GetRelationshipScore(p_list[i]);
				if (score > 0) {
					res.relationshipStatus = ResponseDisplay.Status.FRIEND;
				} else if (score < 0) {
					res.relationshipStatus = ResponseDisplay.Status.RIVAL;
				} else {
					res.relationshipStatus = ResponseDisplay.Status.NEUTRAL;
				}
				res.level = m_relation_manager.ConvertScoreToLevel(score);
				r_list.Add(res);
			}
			return r_list;
		}
		private List<ResponseDisplay> convert_incident_list_to_response_display(List<IncidentPacket> i_list)
		{
			List<PersonaId> p_list = new List<PersonaId>();
			foreach (IncidentPacket p in i_list) {
				p_list.Add(p.personaId);
			}
			return convert_persona_list_to_response_display(p_list);
		}

		bool ICareerProgress.IsRival(PersonaId driver)
		{
			return m_relation_manager.IsPersonaRival(driver);
		}

		bool ICareerProgress.IsFriend(PersonaId driver)
		{
			return m_relation_manager.IsPersonaFriend(driver);
		}

		int ICareerProgress.GetRecentIncidentCount()
		{
			return m_relation_manager.GetRecentIncidentCount();
		}

		bool ICareerProgress.HadRecentIncidentofSeverity(PhysType.AIIncidentType severity)
		{
			return m_relation_manager.HadRecentIncidentOfSeverity(severity);
		}

		List<ResponseDisplay> ICareerProgress.GetRivalsByAngerLevel(int anger_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			List<PersonaId> list = m_relation_manager.GetRivalsByAngerLevel(anger_level, progress);
			return convert_persona_list_to_response_display(list);
		}

		int ICareerProgress.GetRivalCountByAngerLevel(int anger_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			return m_relation_manager.GetRivalsByAngerLevel(anger_level, progress).Count;
		}

		int ICareerProgress.GetRivalCountByAngerLevelInAnyLeague(int anger_level)
		{
			init_validation("Rivals");
			return m_relation_manager.GetRivalsByAngerLevelInAnyLeague(anger_level).Count;
		}

		int ICareerProgress.GetRivalCountAtAngerLevel(int anger_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			return m_relation_manager.GetRivalsAtAngerLevel(anger_level, progress).Count;
		}


		List<ResponseDisplay> ICareerProgress.GetFriendsByFriendLevel(int friend_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			List<RelationshipPacket> list = m_relation_manager.GetFriendsByFriendLevel(friend_level, progress);
			List<PersonaId> p_list = new List<PersonaId>();
			foreach (RelationshipPacket p in list) {
				p_list.Add(p.personaId);
			}
			return convert_persona_list_to_response_display(p_list);
		}

		int ICareerProgress.GetFriendCountByFriendLevel(int friend_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			return m_relation_manager.GetFriendsByFriendLevel(friend_level, progress).Count;
		}

		int ICareerProgress.GetFriendCountByFriendLevelInAnyLeague(int friend_level)
		{
			init_validation("Rivals");
			return m_relation_manager.GetFriendsByFriendLevelInAnyLeague(friend_level).Count;
		}

		int ICareerProgress.GetFriendCountAtFriendLevel(int friend_level, LeagueType league_type)
		{
			init_validation("Rivals");
			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(league_type);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			return m_relation_manager.GetFriendsAtFriendLevel(friend_level, progress).Count;
		}

		int ICareerProgress.GetRelationshipCountAcrossAllLeaguesAtLevel(bool on_rival_side, int level)
		{
			init_validation("Rivals");
			return m_relation_manager.GetDriverCountAtLevelInAllLeagues(on_rival_side, level);
		}

		PersonaId ICareerProgress.ValidateGenericTweetSender(PersonaId sender, LeagueType series, List<PersonaId> exclusion_list)
		{
			init_validation("Rivals");

			if (m_relation_manager.IsPersonaNeutralOrBetter(sender)) {
				return sender;
			}

			CareerSeriesManager series_manager = m_career_series_managers.GetByLeague(series);
			ISeasonProgress progress = series_manager.GetSeasonProgress();
			List<RelationshipPacket> rel_packets = m_relation_manager.GetFriendsAtFriendLevel(0, progress);
			rel_packets.AddRange(m_relation_manager.GetFriendsByFriendLevel(1, progress));
			for (int level = 1; (level < 5) && (rel_packets == null || rel_packets.Count <= 0); level++) {
				rel_packets.AddRange(m_relation_manager.GetRivalsAtAngerLevel(level, progress));
			}

			if (rel_packets == null || rel_packets.Count <= 0) {
				// Let's just move on, we haven't got anyone to tweet with
				return sender;
			}

			int rand = UnityEngine.Random.Range(0, rel_packets.Count);
			for (int i = 0; exclusion_list != null && exclusion_list.Contains(rel_packets[rand].personaId) && i < rel_packets.Count; i++, rand = (rand + 1 >= rel_packets.Count ? 0 : rand + 1)) ;
			return rel_packets[rand].personaId;
		}

		PhysType.AIIncidentType ICareerProgress.GetInteractionWith(PersonaId racer)
		{
			return m_relation_manager.GetInteractionWith(racer);
		}

		void ICareerProgress.ImproveRelationship(PersonaId racer)
		{
			m_relation_manager.AdjustScore(racer, 25);
		}

		void ICareerProgress.WorsenRelationship(PersonaId racer, bool isMinor)
		{
			m_relation_manager.AdjustScore(racer, isMinor
				? -20
				: -40);
		}


		ICareerPlayerState ICareerProgress.GetCareerPlayerState()
		{
			return m_career_player_state;
		}
		#endregion

		bool is_player_hot_seat_in_league(ICareerPlayerState cps, LeagueType league)
		{
			return cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;
		}
	}
}
