/*
 * Runs quick-race mode as a coroutine state machine that loops until EXIT. It moves through league
 * select, a per-player driver select loop, track select and the race, with side trips to the
 * store, options, challenges and, in split-screen, a rolling-season update screen. Each state
 * yields a screen or race, then picks the next state from the result. FROM_END states re-enter a
 * screen when backing out of a later one. Counted race results are kept for the next track select
 * and, with several players, fed to the rolling-season tracker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility.MemCard;
using DORNEMEX.AudioSystem;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Common_MachTrackSelection;
using DORNEMEX.UI.Screens.Common_MachLeagueSelection;
using DORNEMEX.UI.Screens.Common_MachDriverSelection;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.UI.Screens.SplitScreen_RollingSeasonUpdate;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Attach;


namespace DORNEMEX.UI
{
	public class RaceRunner : AModeRunner
	{
		private const string RET_TO_UI_SCENE = "UILoaderReturnToUI";
		private const int BACK = -1;

		private int m_player_cnt;
		// player index whose data should be displayed in track select screen after rolling season
		// screen does its thing.
		private int m_control_player;
		/// <summary>
		/// Results of the last race whose race count went up. They are handed to the next track
		/// select screen and then cleared, so they show only once.
		/// </summary>
		private RaceResultsHandler m_race_return;

		/// <summary>
		/// Set after a challenge runs; read through GetWasInChallenge once Run has finished.
		/// </summary>
		private bool m_was_in_challenge;

		public RaceRunner( int player_cnt )
		{
			m_player_cnt = player_cnt;
			m_race_return = null;
		}

		/// <summary>
		/// Paired states open the same screen either moving forward (HA_PRESENT) or returning from
		/// a later screen (HA_BACK).
		/// </summary>
		private	enum STATE
		{
			LEAGUE_SELECT_FROM_START,
			LEAGUE_SELECT_FROM_END,
			DRIVER_SELECT_LOOP_START_FROM_BEGINNING,
			DRIVER_SELECT_LOOP_START_FROM_END,
			TRACK_SELECT,
			RACE,
			CHALLENGE,
			SS_ROLLING_SEASON_UPDATE,
			OPTIONS,
			EXIT
		}

		private static void fake_race_fade_popper()
		{
			MUI_ScreenFader fader = UI_Attach.Instance.GetScreenFaderAttachPoint().
				GetComponent< MUI_ScreenFader >();
			fader.PopFader( "PreRace_Fade" );
		}

		private bool do_alternate_debug_race_actions( IEventInfo eventInfo )
		{
			return false;
		}

		public override IEnumerator Run()
		{
			GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
			GSProxy.gameState.GetQuickRace().SetPlayerCount(m_player_cnt);
            STATE state = STATE.LEAGUE_SELECT_FROM_START;
			IEventInfo eventInfo = null;
			int selectedScenario = -1;

            // Without a complete streaming install, the mode goes straight to one race on the
            // install event and exits after it.
            bool is_install_complete = PlatformProxy.platformFeatures.GetStreamingInstall().IsInstallComplete();
			if (!is_install_complete)
			{
                // if streaming install is not complete, go right to only race.
				eventInfo = GSProxy.GetStreamingInstallEventInfo();
				state = STATE.RACE;
			}

            while (state != STATE.EXIT)
            {
                switch (state)
                {
				case STATE.LEAGUE_SELECT_FROM_START:
				case STATE.LEAGUE_SELECT_FROM_END:
					if (should_skip_league_select_screen())
					{
						// Backing into a skipped league select leaves the mode; entering it
						// forward forces the CUP league.
						if (state == STATE.LEAGUE_SELECT_FROM_END)
						{
							state = STATE.EXIT;
						}
						else
						{
							yield return UIUtility.UI_SetCurrentLeague (LeagueType.CUP);
							state = STATE.DRIVER_SELECT_LOOP_START_FROM_BEGINNING;
						}
					}
					else
					{
						var handler = new Common_MachLeagueSelectionHandler(state == STATE.LEAGUE_SELECT_FROM_START ? HandlerAction.HA_PRESENT : HandlerAction.HA_BACK);
						yield return MachUIWindowManager.DoScreen(handler);
						Common_MachLeagueSelectionReturnValue league_ret = handler.GetReturnValue().selection;
						// NONE means the player backed out of league select.
						if (league_ret == Common_MachLeagueSelectionReturnValue.NONE)
						{
							state = STATE.EXIT;
							break;
						}

						yield return UIUtility.UI_SetCurrentLeague(handler.GetReturnValue().GetLeague());
						state = STATE.DRIVER_SELECT_LOOP_START_FROM_BEGINNING;
					}
					break;

				case STATE.DRIVER_SELECT_LOOP_START_FROM_BEGINNING:
				case STATE.DRIVER_SELECT_LOOP_START_FROM_END:
					yield return DLCManager.UpdateDLC();

					// Backing out of track select lands on the last player's driver screen rather
					// than the first.
					int cur_player_idx = (state == STATE.DRIVER_SELECT_LOOP_START_FROM_BEGINNING) ? 0 : m_player_cnt - 1;	// facilitate breaking later on
					bool continue_driver_loop = true;
					while (continue_driver_loop)
					{
						yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.DRIVERSELECT);

						var handler = new Common_MachDriverSelectionHandler(cur_player_idx, (m_player_cnt > 1),
							state == STATE.DRIVER_SELECT_LOOP_START_FROM_BEGINNING ? HandlerAction.HA_PRESENT : HandlerAction.HA_BACK);
						yield return MachUIWindowManager.DoScreen(handler);

						yield return UICar.GetGarageScriptCoordinator().LeaveMode();

						Common_MachDriverSelectionReturn.ReturnValue return_value = handler.GetReturnValue().selection;
						// The store returns to the same player's screen without changing the
						// index.
						if (return_value == Common_MachDriverSelectionReturn.ReturnValue.STORE)
						{
							yield return StoreRunner.RunStore();
						}
						else
						{
							bool is_forward = return_value == Common_MachDriverSelectionReturn.ReturnValue.FORWARD;
							// With two players, going forward from index 1 reaches 2, which equals
							// the count, so track select follows. Going back from index 0 reaches
							// -1 and returns to league select.
							cur_player_idx += is_forward ? 1 : -1;
							if (cur_player_idx < 0)
							{
								state = STATE.LEAGUE_SELECT_FROM_END;
								continue_driver_loop = false;
							}
							else if (cur_player_idx == m_player_cnt)
							{
								state = STATE.TRACK_SELECT;
								continue_driver_loop = false;
							}
						}
					}
					break;

				case STATE.TRACK_SELECT:
					yield return DLCManager.UpdateDLC();
					if (is_locked_to_single_track())
					{
						// Picks the first event on the track named "Asparagus".
						foreach (IEventInfo e in GSProxy.gameState.GetGameDataProvider().eventList)
						{
							if (e.track.trackName == "Asparagus")
							{
								state = STATE.RACE;
								eventInfo = e;
								break;
							}
						}
					}
					else
					{
						Common_MachTrackSelectionHandler tsh;
						// After a counted race, the screen receives its results and the
						// controlling player's index.
						if (m_race_return == null)
						{
							tsh = new Common_MachTrackSelectionHandler(m_player_cnt > 1);
						}
						else
						{
							tsh = new Common_MachTrackSelectionHandler(m_race_return, m_player_cnt > 1, m_control_player);
							m_race_return = null;
						}
						yield return MachUIWindowManager.DoScreen(tsh);
						Common_MachTrackSelectionReturn ret_val = tsh.GetReturnValue();
						if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.BACK)
						{
							state = STATE.DRIVER_SELECT_LOOP_START_FROM_END;
						}
						else if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.GOTO_STORE)
						{
							yield return StoreRunner.RunStore();
							state = STATE.TRACK_SELECT;
						}
						else if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.ACCEPT ||
							ret_val.next_state == Common_MachTrackSelectionReturn.STATE.COMPETITION)
						{
							state = STATE.RACE;
							eventInfo = EventListUtil.GetEventInfo(ret_val.eventID); 
							if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.COMPETITION)
							{
								// Competition mode stays on only for this race; it is cleared
								// right after the race.
								CompetitionMode.EnableCompetitionMode();
							}
						}
						else if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.CHALLENGE)
						{
							state = STATE.CHALLENGE;
							selectedScenario = ret_val.scenarioIdx;
						}
						else if (ret_val.next_state == Common_MachTrackSelectionReturn.STATE.OPTIONS)
						{
							state = STATE.OPTIONS;
						}
					}
					break;

				case STATE.RACE:

					if (!do_alternate_debug_race_actions(eventInfo))
					{
						SimpleUIRaceEntryHandler race_handler = new SimpleUIRaceEntryHandler();
						yield return UIRaceEntryPoint.DoRace(race_handler, eventInfo);
						m_race_return = race_handler.results;
					}

					CompetitionMode.ClearCompetitionMode();
					
					// lastly update player info if there was a race increase.
					if (m_race_return.GetPlayerResult().GetRacesIncrease() > 0)
					{
						GSProxy.CachePlayerRacesAtTrack(m_race_return.TrackId);
						GSProxy.UpdateRaceCompleteData(m_race_return);
						update_quickrace_rolling_season();
					}
					else
					{
						m_race_return = null;
					}

					// Progress is saved whether or not the race counted.
					yield return MemCardSystem.Save();

					if (m_race_return != null)
					{
						AwardManager.CheckForGenericAwards(m_race_return.GetPlayerResult());
					}

					// Order of checks: an incomplete install exits, a counted split-screen race
					// shows the rolling-season screen, a single-track lock returns to driver
					// select, and otherwise the loop goes back to track select.
					if (!is_install_complete)
					{
						state = STATE.EXIT;
					}
					else if (m_player_cnt > 1 && m_race_return != null)
					{
						state = STATE.SS_ROLLING_SEASON_UPDATE;
					}
					else if (is_locked_to_single_track())
					{
						state = STATE.DRIVER_SELECT_LOOP_START_FROM_END;
					}
					else
					{
						state = STATE.TRACK_SELECT;
					}
					break;
				case STATE.CHALLENGE:
					ChallengeRunner challengeRunner = new ChallengeRunner(selectedScenario);
					yield return DoRunner(challengeRunner);
					// Puts the game mode back to QUICK_RACE once the challenge runner returns.
					GSProxy.SetCurrentGameMode (GSProxy.GameMode.QUICK_RACE);
					state = STATE.EXIT;
					m_was_in_challenge = true;
					break;

				case STATE.SS_ROLLING_SEASON_UPDATE:
					SplitScreen_RollingSeasonUpdateHandler ssUpdateHandler = new SplitScreen_RollingSeasonUpdateHandler();
					yield return MachUIWindowManager.DoScreen(ssUpdateHandler);

					state = STATE.TRACK_SELECT;
					break;
				case STATE.OPTIONS:
				{
					var handler = new Options_TabRootHandler(ScreenSource.RACE);
					yield return MachUIWindowManager.DoScreen(handler);
					state = STATE.TRACK_SELECT;
					break;
				}
                }
            }		
		}

		private static bool should_skip_league_select_screen()
		{
			if (Policy.IsDemoBuild())
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Returns the player's slot in QUICKRACE_PLAYER_ID, or -1 for any participant not in that
		/// table.
		/// </summary>
		private static int get_quickrace_player_index(ParticipantId p)
		{
			for (var i = 0; i < ParticipantId.QUICKRACE_PLAYER_ID.Length; i++)
			{
				if (p == ParticipantId.QUICKRACE_PLAYER_ID[i])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Feeds split-screen results to the rolling-season tracker, with the 0-based finishing
		/// rank as the place. Participants without a player slot are skipped.
		/// </summary>
		private void update_quickrace_rolling_season()
		{
			if (m_player_cnt <= 1)
			{
				return;
			}

			IRollingSeasonTracker t = GSProxy.gameState.GetRollingSeasonTracker();
			// The Start and Finish bracket makes the tracker forget any participant who is missing
			// from this race's results.
			t.StartAddingResults();
			for (int rank = 0; rank < m_race_return.GetResultCount(); rank++)
			{
				RaceResultsHandler.RaceFinishResult res = m_race_return.GetResult(rank);
				int idx = get_quickrace_player_index(res.passport.participant_id);
				if (idx < 0)
				{
					continue;
				}

				IStageResultHandler srh = GSProxy.gameState.GetStageResultHandler();
				t.AddResult(res.passport.participant_id, m_race_return.TrackId, rank, srh);
				// Ends as the slot of the human found last in rank order. If slot 0 finished rank
				// 1 and slot 1 finished rank 3, the controlling player is 1.
				m_control_player = idx;
			}
			t.FinishAddingResults();
		}

		public static bool is_locked_to_single_track()
		{
			return false;
		}

		/// <summary>
		/// Races every event of every valid league in turn as a single player, with no selection
		/// screens in between.
		/// </summary>
		public static IEnumerator QuickRaceAllEvents()
		{
			GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
			GSProxy.gameState.GetQuickRace().SetPlayerCount(1);

			LeagueType[] leagues = LeagueManager.GetValidLeagues();
			for (int i = 0; i < leagues.Length; i++)
			{
				yield return goto_all_events_for_league(leagues[i]);
			}
		}

		private static IEnumerator goto_all_events_for_league(LeagueType league)
		{
			yield return UIUtility.UI_SetCurrentLeague(league);
			EventList event_list = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league).eventList;
			for (int i = 0; i < event_list.Count; i++)
			{
				SimpleUIRaceEntryHandler race_handler = new SimpleUIRaceEntryHandler();
				IEventInfo event_info = event_list[i];
				ITrackInfo track_info = event_info.track;

				// Events whose track name starts with "zzz_Future" are skipped.
				bool would_probably_crash = track_info.trackName.StartsWith("zzz_Future");

				if (!would_probably_crash)
				{
					yield return UIRaceEntryPoint.DoRace(race_handler, event_list[i]);
				}
			}
		}

		public bool GetWasInChallenge()
		{
			return m_was_in_challenge;
		}

	}
}
