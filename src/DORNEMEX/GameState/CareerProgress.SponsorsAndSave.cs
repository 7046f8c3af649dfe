/*
 * Exposes the career's sponsor, message, post-season, tutorial and showcase queries through
 * explicit interface implementations, most of which hand off to member managers and to the
 * per-league series managers. Sponsor status joins the player's bracket position, fan count and
 * reputation with each sponsor's requirement checks. It also reports where the sponsor's showcase
 * event falls in the season of this league and of the league below it. Each league's post-season
 * state is moved forward by notification calls, and race results and incidents go to the current
 * series manager's season progress. GetSaveData packs every subsystem into one saveable object,
 * while NotifyLoad only keeps the incoming object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORNEMEX.Game;
using DORNEMEX.Utility;
using DORNEMEX.Types;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.GameState
{
	public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator  {
		#region Ifs
		#region ICareerProgress

		//! Go through all of the InterfaceFactory interfaces that this class supports, and define them with a private declaration.
		//! This wraps the concrete public interface and converts it to the internal representation, and then back again so that the
		//! Public interface is sanitary.

		//! Get Sponsors

		List<SponsorStatusDisplay> ICareerProgress.GetAllSponsors(LeagueType league) {
			// Builds one entry for every sponsor the sponsor manager lists for the league, not
			// only the available ones. Availability is just one more flag beside the position, fan
			// and alignment checks.
			ICareerPlayerStateController career_player_state = m_career_player_state;
			List<SponsorId> sponsors_available = career_player_state.GetSponsorsAvailable(league);

			var all_sponsors = m_sponsor_manager.GetAllSponsors(league);

			List<SponsorStatusDisplay> return_sponsors = new List<SponsorStatusDisplay>();



			// Position, fans and reputation are read once before the loop because every sponsor's
			// checks are made against the same values.
			ISeasonProgressPlayerViewModel season_progress = m_career_series_managers.GetByLeague(league).GetSeasonProgressPlayerViewModel();
			int current_position = season_progress.GetBracketPos();
			ICareerPlayerState player_state = m_career_player_state;
			int fan_count = player_state.GetFans();
			int player_reputation = m_relation_manager.CalcReputation();


			List<ShowcaseDisplay> all_showcases = m_showcase_manager.GetAllShowcases(league);

			CareerSeriesManager cup_series_manager_tmp = m_career_series_managers.GetByLeague(league);
			SeasonProgress cup_season_progress_tmp = cup_series_manager_tmp.GetSeasonProgress();
			// The league's current event index, compared below with each sponsor's showcase event
			// index to tell whether that showcase is still ahead.
			int current_cup_event_idx = get_current_event_idx(cup_season_progress_tmp);

			var cup_event_list = cup_season_progress_tmp.GetSeasonInfo().seasonEventList;

			List<ShowcaseDisplay> lower_series_showcases = new List<ShowcaseDisplay>();
			List<SeasonEvent> lower_event_list = new List<SeasonEvent>();
			// These defaults stay in place when get_lower_league returns the same league: empty
			// showcase and event lists and an index of -1.
			int current_lower_event_idx = -1;
			LeagueType lower_league = get_lower_league(league);
			if (lower_league != league)
			{
					lower_series_showcases = m_showcase_manager.GetAllShowcases(lower_league);
					CareerSeriesManager lower_series_manager_tmp = m_career_series_managers.GetByLeague(lower_league);
					SeasonProgress lower_season_progress_tmp = lower_series_manager_tmp.GetSeasonProgress();
					lower_event_list = lower_season_progress_tmp.GetSeasonInfo().seasonEventList;
					current_lower_event_idx = get_current_event_idx(lower_season_progress_tmp);
			}

			foreach(ISponsorInfo sponsor in all_sponsors) {
					{
						int next_event_idx = -1;
						SponsorStatusDisplay cur_sponsor = new SponsorStatusDisplay();
						SponsorDisplay cur_sponsor_logo_display = new SponsorDisplay(sponsor, m_sponsor_manager.GetLogo(sponsor.id));
						cur_sponsor.sponsor = cur_sponsor_logo_display;
						cur_sponsor.metPositionReq = m_sponsor_manager.CheckPos(sponsor, current_position);
						cur_sponsor.metFanCountReq = m_sponsor_manager.CheckFans(sponsor, fan_count);
						cur_sponsor.metAlignmentRequirement = m_sponsor_manager.CheckAlignment(sponsor, player_reputation);
						cur_sponsor.sponsorAvailable = sponsors_available.Contains(sponsor.id);


					// Takes the first showcase whose currentSeriesSponsors holds this sponsor, or
					// -1 if none does. For example, if showcase 2's event sits at index 5 of the
					// season event list, nextRaceCount becomes 6, and stillPossible holds while
					// the current event index is 5 or lower.
					int current_showcase_idx = all_showcases.FindIndex(sc => sc.currentSeriesSponsors.FindIndex(s => s.id == sponsor.id) >= 0);
					cur_sponsor.nextCurrentShowcaseIdx = current_showcase_idx;
					next_event_idx = (current_showcase_idx == -1) ? -1 : cup_event_list.FindIndex(se => se.eventInfo == all_showcases[current_showcase_idx].showcaseEvent);
					cur_sponsor.nextRaceCount = next_event_idx + 1;
					// With no matching showcase, next_event_idx is -1, so nextRaceCount is 0 and
					// stillPossible is false whenever the current event index is 0 or more.
					cur_sponsor.stillPossible = next_event_idx >= current_cup_event_idx;

					if (lower_league != league)
					{
						// The lower league is searched through nextSeriesSponsors rather than
						// currentSeriesSponsors. This finds lower-league showcases that list this
						// sponsor for the next series, and the result is placed against the lower
						// league's own event list and current index.
						current_showcase_idx = lower_series_showcases.FindIndex(sc => sc.nextSeriesSponsors.FindIndex(s => s.id == sponsor.id) >= 0);
						cur_sponsor.lowerSeriesShowcaseIdx = current_showcase_idx;
						next_event_idx = (current_showcase_idx == -1) ? -1 : lower_event_list.FindIndex(se => se.eventInfo == lower_series_showcases[current_showcase_idx].showcaseEvent);
						cur_sponsor.lowerSeriesRaceCount = next_event_idx + 1;
						cur_sponsor.lowerStillPossible = next_event_idx >= current_lower_event_idx;
					}
					else
					{
						// Without a lower league the lower-series fields get the sentinels -1, -1
						// and false instead of being computed.
						cur_sponsor.lowerSeriesShowcaseIdx = -1;
						cur_sponsor.lowerSeriesRaceCount = -1;
						cur_sponsor.lowerStillPossible = false;
					}



						return_sponsors.Add(cur_sponsor);
					}
			}

			return return_sponsors;
		}

		/// <summary>
		/// Keeps the order returned by GetSponsorsAvailable, fetching the info and logo for each
		/// id. No available sponsors gives an empty list.
		/// </summary>
		List<SponsorDisplay> ICareerProgress.GetAvailableSponsors(LeagueType league) {
			ICareerPlayerStateController career_player_state = m_career_player_state;
			List<SponsorId> sponsors_available = career_player_state.GetSponsorsAvailable(league);

			List<SponsorDisplay> return_sponsors = new List<SponsorDisplay>();

			for(int i = 0; i < sponsors_available.Count; ++i)
			{
				ISponsorInfo sponsor_info = m_sponsor_manager.GetSponsor(league, sponsors_available[i]);
				Sprite cur_sponsor_logo = m_sponsor_manager.GetLogo(sponsors_available[i]);
				return_sponsors.Add(new SponsorDisplay(sponsor_info, cur_sponsor_logo));
			}
			return return_sponsors;
		}

		/// <summary>
		/// Reports the sponsor currently on the player's team for this league, using the same
		/// position, fan, alignment and availability checks as GetAllSponsors. The showcase and
		/// race-count fields are left unset.
		/// </summary>
		SponsorStatusDisplay ICareerProgress.GetSponsor(LeagueType league) {
			ICareerPlayerStateController career_player_state = m_career_player_state;
			List<SponsorId> sponsors_available = career_player_state.GetSponsorsAvailable(league);

			PlayerOwnedTeam player_team = career_player_state.GetPlayerOwnedTeamForLeague(league);
			SponsorDisplay sponsor_display = player_team.GetSponsor();

			// Only the id is taken from the team's SponsorDisplay; the full sponsor info is
			// fetched again so that the sponsor manager's checks can use it.
			ISponsorInfo player_sponsor = m_sponsor_manager.GetSponsor(league , sponsor_display.id);

			ISeasonProgressPlayerViewModel season_progress = m_career_series_managers.GetByLeague(league).GetSeasonProgressPlayerViewModel();
			int current_position = season_progress.GetBracketPos();
			ICareerPlayerState player_state = m_career_player_state;
			int fan_count = player_state.GetFans();
			int player_reputation = m_relation_manager.CalcReputation();

			SponsorStatusDisplay return_sponsor = new SponsorStatusDisplay();
			SponsorDisplay cur_sponsor_logo_display = new SponsorDisplay(player_sponsor,
																		 m_sponsor_manager.GetLogo(player_sponsor.id));
			return_sponsor.sponsor = cur_sponsor_logo_display;
			return_sponsor.metPositionReq = m_sponsor_manager.CheckPos(player_sponsor, current_position);
			return_sponsor.metFanCountReq = m_sponsor_manager.CheckFans(player_sponsor, fan_count);
			return_sponsor.metAlignmentRequirement = m_sponsor_manager.CheckAlignment(player_sponsor, player_reputation);
			return_sponsor.sponsorAvailable = sponsors_available.Contains(player_sponsor.id);
			return return_sponsor;
		}

		List<RecentlyEarnedSponsor> ICareerProgress.GetRecentlyEarnedSponsors() {
			// Returns the stored list itself, not a copy, so changes a caller makes show up in the
			// career state.
			return m_recent_sponsors_achieved;
		}

		/// <summary>
		/// This query and the ones below go straight to m_tweet_manager with no filtering or
		/// caching here.
		/// </summary>
		List<TweetDisplayInfo> ICareerProgress.GetTweets() {
			return m_tweet_manager.CheckForTweets();
		}

		List<TweetDisplayInfo> ICareerProgress.GetMentorMessages() {
			return m_tweet_manager.CheckForMentorMessages();
		}

		List<CareerNewsDisplayInfo> ICareerProgress.GetCareerNews() {
			return m_tweet_manager.CheckForNewsMessages();
		}

		List<AgentDisplayInfo> ICareerProgress.GetAgentMessages() {
			return m_tweet_manager.CheckForAgentMessages();
		}

		bool ICareerProgress.CheckForVideo(int tweet_id) {
			return m_tweet_manager.CheckForVideo(tweet_id);
		}

		void ICareerProgress.NotifyTweetViewed(TweetDisplayInfo tweet) {
			m_tweet_manager.NotifyTweetViewed (tweet);
		}

		void ICareerProgress.NotifyNewsViewed(CareerNewsDisplayInfo news_message) {
			m_tweet_manager.NotifyNewsViewed (news_message);
		}

		void ICareerProgress.NotifyAgentViewed(AgentDisplayInfo agent_message) {
			m_tweet_manager.NotifyAgentViewed (agent_message);
		}

		IPersona ICareerProgress.GetTweetDisplayOverridePersona(int tweet_id) {
			return m_tweet_manager.GetDisplayOverridePersona (tweet_id);
		}

		LeagueBundle<PostSeasonStatus> ICareerProgress.GetAllPostSeasonStatus() {
			// Hands out the whole per-league bundle that GetSaveData also stores.
			return m_post_season_league_status;
		}

		PostSeasonStatus ICareerProgress.GetCurrentPostSeasonPlannedStatus() {
			return get_current_post_season_planned_status();
		}

		PostSeasonStatus ICareerProgress.GetPostSeasonStatus(LeagueType league)
		{
			return m_post_season_league_status.GetByLeague(league);
		}
		/// <summary>
		/// Only isPlanned is changed for each league, and its value comes from the same league's
		/// entry in the plan. The lambda returns pss so that SetForEachLeague receives the updated
		/// status.
		/// </summary>
		void ICareerProgress.SetPostSeasonStatusPlan(LeagueBundle<bool> plan) {
			m_post_season_league_status.SetForEachLeague((pss, l) => {
				pss.isPlanned = plan.GetByLeague(l);
				return pss;
			});
		}

		/// <summary>
		/// Together with the two notifications below this advances a league from training done to
		/// PSS_WORK, then to PSS_PAINT, then to PSS_COMPLETE. None of them checks the current
		/// state, so a call out of order simply overwrites it.
		/// </summary>
		void ICareerProgress.AcceptPaintJob(LeagueType league) {
			PostSeasonStatus pss = m_post_season_league_status.GetByLeague(league);
			pss.state = PostSeasonState.PSS_COMPLETE;
		}

		void ICareerProgress.NotifyPostSeasonTrainingDone(LeagueType league) {
			PostSeasonStatus pss = m_post_season_league_status.GetByLeague(league);
			pss.state = PostSeasonState.PSS_WORK;
		}

		void ICareerProgress.NotifyPostSeasonWorkDone(LeagueType league) {
			PostSeasonStatus pss = m_post_season_league_status.GetByLeague(league);
			pss.state = PostSeasonState.PSS_PAINT;
		}

		/// <summary>
		/// Races open only when TestAllLeagues finds the post-season state PSS_COMPLETE across the
		/// leagues.
		/// </summary>
		bool ICareerProgress.AreSeriesAvailableToRace() {
			return m_post_season_league_status.TestAllLeagues((pss) => pss.state == PostSeasonState.PSS_COMPLETE);
		}

		IEnumerator ICareerProgress.UpdatePlayerCarNumForSeries() {
			// Waits for get_player_car_number to finish, then stores its value as carNum on the
			// league that is current at that moment. The league is read only after the wait.
			ProductiveCoroutine<string> get_player_car_num = new ProductiveCoroutine<string>(get_player_car_number());
			yield return get_player_car_num;
			var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
			m_post_season_league_status.GetByLeague(league).carNum = get_player_car_num.Value();
		}

		bool ICareerProgress.ShouldShowTutorial(TutorialType tutorial_type) {
			return m_tutorial_manager.ShouldShowTutorial(tutorial_type);
		}

		void ICareerProgress.NotifyTutorialShown(TutorialType tutorial_type) {
			m_tutorial_manager.NotifyTutorialShown(tutorial_type);
		}

    bool ICareerProgress.IsNextRaceShowcase()
    {
      // Returns false when there is no current series manager or the season has finished. Both
      // checks come before the current event index is used to index seasonEventList.
      CareerSeriesManager cup_series_manager = get_current_series_manager();
      if(cup_series_manager == null)
      {
        return false;
      }
      ISeasonProgress season_progress = cup_series_manager.GetSeasonProgress();
      if(season_progress.IsSeasonFinished())
      {
        return false;
      }
      int event_idx = season_progress.GetCurrentEventIdx();
      ISeasonInfo season_info = season_progress.GetSeasonInfo();
      EventId event_id = season_info.seasonEventList[event_idx].eventInfo.id;

      // A non-null showcase for the current event's id means the next race is a showcase.
      bool is_showcase = (m_showcase_manager.GetShowcaseByEventId(season_info.leagueType, event_id) != null);
      return is_showcase;
    }

	bool ICareerProgress.IsEventShowcase(LeagueType league, EventId event_id)
	{
		return is_event_showcase(league, event_id);
	}

	ShowcaseDisplay ICareerProgress.GetShowcaseByEventId(LeagueType league, EventId event_id)
	{
		// During the intro season, the league's intro showcase is returned when its event id
		// matches. Every other case falls back to the regular lookup by event id, which
		// IsNextRaceShowcase treats as possibly null.
		if(is_intro_season() && m_showcase_manager.GetIntroShowcase(league).showcaseEvent.id == event_id)
		{
			return m_showcase_manager.GetIntroShowcase(league);
		}
		return m_showcase_manager.GetShowcaseByEventId( league , event_id );
	}

	#endregion ICareerProgress
	#region IParticipantAngerCoordinator

	bool IParticipantAngerCoordinator.IsParticipantStartingThisRaceMad(ParticipantId p) {
		// This is an unused hook... we have developed a design where
		// we schedule incidents up to two events in advance, and we load crash impacts on
		// grid so we don't need to do this stuff anymore.

		// Also, there was a bug that would give away the player state to the competitors. 
		// Really, if we ever bring back this functionality, we need to throttle what interfaces the
		// competitors of the race have access to about the player (so they can't meta game).
		return false;
	}

	void IParticipantAngerCoordinator.NotifyIncidentOccurred(ParticipantId p, PhysType.AIIncidentType t) {

		// Invalid ids are dropped before any season info lookup is attempted for them.
		if(p == ParticipantId.INVALID_ID)
			return;

		ISPParticipantSeasonInfo info = get_current_series_manager().GetSeasonProgress().GetParticipantSeasonInfo(p);

		// Incidents are recorded per race under the participant's persona id rather than the
		// participant id.
		m_incidents_this_race.Add(new IncidentPacket(info.personaId, t));
	}



	#endregion IParticipantAngerCoordinator
	#region IStandingsResultsHandler

	void IStandingsResultsHandler.SubmitRaceResults(ISPParticipantRaceResults[] race) {
		submit_race_results(race, true);
	}

	bool IStandingsResultsHandler.HasRecentRaceResultsToRemove(IEventInfo e)
	{
		IStandingsResultsHandler season_progress = get_current_series_manager().GetSeasonProgress();
		return season_progress.HasRecentRaceResultsToRemove(e);
	}

	void IStandingsResultsHandler.RemoveLastSubmittedRaceResults(IEventInfo e)
	{
		IStandingsResultsHandler season_progress = get_current_series_manager().GetSeasonProgress();
		season_progress.RemoveLastSubmittedRaceResults(e);
		//! Clear out the override event of championship league right away. Does not wait 
		//! for it to be cleared out in commit like xfinity and truck. 
		clear_current_event_league_override();
	}

	void IStandingsResultsHandler.CommitRaceResults(RaceResultsHandler race_results_handler) {
		commit_race_results(race_results_handler, true, true);
	}
	#endregion IStandingsResultsHandler
	#endregion Ifs
	#region Core
    #region IGameState
	// From IGameState
	public object GetSaveData()
	{
		// The saveable is created only when the career is activated. When it is not activated,
		// whatever m_save already holds is returned unchanged, which may be the object kept by
		// NotifyLoad or null.
		if(m_save == null && is_activated())
		{
			m_save = new CareerProgressSaveable();
		}

		var save = m_save;
		if(is_activated())
		{
			CareerSummary summary = new CareerSummary();
			//! Update summary with career summary savedata
			summary.seasonCount = get_career_progress_state() == CareerProgressState.POST_SEASON ? m_historic_seasons.Count - 1 : m_historic_seasons.Count;
			summary.nextTrack = get_next_track_name();
			save.summary = summary;

			save.raceChassis = m_race_chassis;

			// Each series manager, and each league's historic seasons below, writes its own save
			// data into an object slot of a fresh bundle.
			save.careerSeriesManagers = new LeagueBundle<object>();
			save.careerSeriesManagers.truck = m_career_series_managers.truck.GetSaveData();
			save.careerSeriesManagers.xfinity = m_career_series_managers.xfinity.GetSaveData();
			save.careerSeriesManagers.cup = m_career_series_managers.cup.GetSaveData();
			save.careerPlayerState = m_career_player_state.GetSaveData();

			save.historicSeasons = new LeagueBundle<object>();
			save.historicSeasons.cup = m_historic_seasons.historicSeasons.cup.GetSaveData();
			save.historicSeasons.xfinity = m_historic_seasons.historicSeasons.xfinity.GetSaveData();
			save.historicSeasons.truck = m_historic_seasons.historicSeasons.truck.GetSaveData();

			save.currentDay = m_current_day;
			save.currentWeekIdx = m_current_week_idx;

			save.rivalManager = m_relation_manager.GetRelationManagerSaveData();

			save.facilities = new LeagueBundle<object>();
			// A league with no current team facility keeps a null slot in the facilities bundle.
			if(m_current_team_facility_bundle.cup != null)
			{
				save.facilities.cup = m_current_team_facility_bundle.cup.GetSaveData();
			}
			if(m_current_team_facility_bundle.xfinity != null)
			{
				save.facilities.xfinity = m_current_team_facility_bundle.xfinity.GetSaveData();
			}
			if(m_current_team_facility_bundle.truck != null)
			{
				save.facilities.truck = m_current_team_facility_bundle.truck.GetSaveData();
			}
			// Paused facilities and post-season status are stored as they are held, without a
			// GetSaveData call.
			save.pausedFacilities = m_paused_team_facilities;
			save.tweetManager = m_tweet_manager.GetSaveData();
			save.postSeasonLeagueStatus = m_post_season_league_status;
			save.hasSeenSeriesIntro = m_has_seen_series_intro;
			save.tutorialManager = m_tutorial_manager.GetSaveData();

			save.hasNewTeamPick = m_has_new_team_pick;
			save.careerStarted = m_career_started;
			save.canViewGarageSetups = m_can_view_garage_setups;
			m_save = save;
		}
		return save;
	}

	// From IGameState
	public bool NotifyLoad(object data)
	{
		// Null data counts as success and leaves m_save untouched. Data of any other type returns
		// false and also leaves it untouched. No state is applied here; only the saveable is kept.
		if(data == null)
		{
			return true;
		}
		if(data is CareerProgressSaveable)
		{
			m_save = (CareerProgressSaveable)data;
		}
		else
		{
			return false;
		}
		return true;
	}
    #endregion
	#endregion Core

	/// <summary>
	/// Builds a text block that gives, for each valid league, whether the player is in it and the
	/// player's rank. It then adds a line for either the hot seat or the joined team.
	/// </summary>
	private void log_career_player_state () {
		ICareerPlayerState cpsc = m_career_player_state;
		string message = "--- Player Rank ---\n";

		LeagueManager.ForAllValidLeagues (delegate (LeagueType lt) {
			message += string.Format ("Player is in {0}: {1}, rank: {2}", lt, cpsc.PlayerIsInLeague (lt), cpsc.GetPlayerRank (lt));
			message += "\n";

			// A hot-seat line for this league takes the place of the team line. A joined league
			// without a team prints NULL.
			if (cpsc.PlayerIsInHotSeatLeague () && (cpsc.GetHotSeatLeague () == lt)) {
				message += string.Format ("   Player is in {0} Hot Seat.\n", lt);

			} else {
				if (cpsc.PlayerIsInLeague (lt)) {
					message += string.Format ("   Player is on {0}\n", cpsc.GetJoinedTeamByLeague (lt) == null ? "NULL" : cpsc.GetJoinedTeamByLeague (lt).teamName);
				}
			}
		});
	}


	/// <summary>
	/// Builds a text block listing each valid league's team picks. A null or empty list shows as 0
	/// picks, and null entries show as EMPTY.
	/// </summary>
	void log_team_picks () {
		ICareerPlayerStateController cpsc = m_career_player_state;
		string message = "--- Team Picks ---\n";

		LeagueManager.ForAllValidLeagues (delegate (LeagueType lt) {
			var team_picks = cpsc.GetTeamPicks (lt);
			if (team_picks == null || team_picks.Count <= 0) {
				message += string.Format ("{0}: Has 0 picks.\n", lt);
			} else {
				message += string.Format ("{0}: Has {1} picks.\n", lt, team_picks.Count);
				for (int i = 0; i < team_picks.Count; ++i) {
					var team_id = team_picks [i];
					message += string.Format ("   {0}. {1}\n", i, team_id == null ? "EMPTY" : team_id.ToString ());
				}
			}
		});
	}
		private struct Week
		{
			/// <summary>
			/// The seven days are tagged with DayOfWeek values 0 to 6, which System.DayOfWeek maps
			/// to Sunday through Saturday. The rest of each CalendarDay is left at its default.
			/// </summary>
			public Week(SeasonEvent.Date start_date, SeasonEvent.Date end_date)
			{
				startDate = start_date;
				endDate = end_date;

				days = new CalendarDay[7];
				for(int i = 0; i < 7; ++i )
				{
					days[i].dayOfWeek = (DayOfWeek)i;
				}
			}
			public SeasonEvent.Date	startDate, endDate;
			public CalendarDay[]	days;
		};

		/// <summary>
		/// Pairs a season event with its league so that events from several leagues can be handled
		/// together without losing which league each one belongs to.
		/// </summary>
		private struct SeasonEventWithLeague {
			public SeasonEventWithLeague (SeasonEvent season_event, LeagueType league_type) {
				leagueType = league_type;
				seasonEvent = season_event;
			}

			public LeagueType leagueType;
			public SeasonEvent seasonEvent;
		}

		/// <summary>
		/// Takes an event and its league and returns whether the event passes the filter.
		/// </summary>
		private delegate bool EventCalendarFilter(SeasonEvent e, LeagueType league);

	/// <summary>
	/// Holds one set of historic seasons for each of the three leagues, each created empty when the
	/// bundle is built.
	/// </summary>
	private class HistoricSeasonBundle {
		public LeagueBundle<IHistoricSeasons> historicSeasons;
		public HistoricSeasonBundle()
		{
			historicSeasons = new LeagueBundle<IHistoricSeasons>();
			historicSeasons.cup = new HistoricSeasons();
			historicSeasons.xfinity = new HistoricSeasons();
			historicSeasons.truck = new HistoricSeasons();
		}

		//! Enumerate what count functions return by enumerating the behavior of each version for each league
		//! You may also want to search for HistoricSeasons, IHistoricSeasons, and HistoricSeasonBundle.
		//! You may also want to search for GetPastSeason
		public int Count
		{
			// Counts only the cup league's entries, null ones included, whereas GetCount for a
			// single league skips null past seasons.
			get
			{
				return historicSeasons.cup.Count();
			}
		}
		int count_non_null_seasons(IHistoricSeasons hs) {
			int count = 0;
			// Walks every index up to hs.Count() and counts only the ones where GetPastSeason does
			// not return null.
			for(int i = 0; i < hs.Count(); ++i) {
				if(hs.GetPastSeason(i) != null) {
					++count;
				}
			}
			return count;
		}
		public int GetCount(LeagueType series)
		{
			// LeagueType.MAX stands for no single league and returns Count, the cup league's
			// total.
			if(series == LeagueType.MAX )
				return this.Count;
			if(series == LeagueType.MAX )
				return 0;
			var league_specific = historicSeasons.GetByLeague(series);
			int num_non_null_seasons = count_non_null_seasons(league_specific);
			return num_non_null_seasons;
		}

		public IHistoricSeasons GetHistoricSeasonsByLeague(LeagueType league_type)
		{
			return historicSeasons.GetByLeague(league_type);
		}

	}

		/// <summary>
		/// Mirrors what GetSaveData writes. The object slots hold each subsystem's own save data,
		/// and NotifyLoad keeps instances of this type.
		/// </summary>
		class CareerProgressSaveable 
		{
			public CareerSummary summary;
			public LeagueBundle<object>			careerSeriesManagers;
			public object 						careerPlayerState;
			public LeagueBundle<object>			historicSeasons;
			public int							currentWeekIdx;
			public DayOfWeek					currentDay;
			public object 						rivalManager;
			public LeagueBundle<object>			facilities;
			public LeagueBundle<object>			pausedFacilities;
			public object 						tweetManager;
			public LeagueBundle<PostSeasonStatus> postSeasonLeagueStatus;
			public LeagueBundle<bool>			hasSeenSeriesIntro;
			public object						tutorialManager;
			public LeagueBundle<bool>						hasNewTeamPick;
			public bool 										careerStarted;
			public TeamChassisType								raceChassis;
			public bool 										canViewGarageSetups;

		}

		/// <summary>
		/// Groups the inputs for preparing a season: the data provider, whether to load from save,
		/// whether to create the team manager and hot-seat scheduler, each league's next-season
		/// vehicle and the starting league.
		/// </summary>
		private struct PrepareSeasonParams
		{
			public IGameDataProvider gameDataProvider;
			public bool shouldLoadFromSave;
			public bool shouldCreateTeamManagerAndHotSeatScheduler;
			public LeagueBundle<CarAppearanceId> nextSeasonVehicle;
			public LeagueType startLeague;
		}
	}
}
