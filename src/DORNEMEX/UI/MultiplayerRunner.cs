/*
 * Runs the multiplayer mode as a coroutine-driven state machine. Run initialises the net game
 * model and records whether a platform invitation or party existed on entry. It then loops over
 * STATE values, each case showing one screen through MachUIWindowManager.DoScreen and choosing the
 * next state from that screen's return value. Helper coroutines join an invited lobby, invite
 * party members, create a lobby with an optional tournament filter, record race results and
 * rolling-season points, and move the lobby to its next event when the local user hosts. The
 * league filter and entry flags are fields shared between Run and these helpers.
 */
using System.Collections;
using System.Collections.Generic;
using Multiplayer_ConnectionHandler = DORNEMEX.UI.Screens.Common_MachBasicScreen.Multiplayer_ConnectionHandler;
using Multiplayer_TabRootHandler = DORNEMEX.UI.Screens.Multiplayer_TabRoot.Multiplayer_TabRootHandler;
using Multiplayer_TabRootReturn = DORNEMEX.UI.Screens.Multiplayer_TabRoot.Multiplayer_TabRootReturn;
using Common_MachLeagueSelectionHandler = DORNEMEX.UI.Screens.Common_MachLeagueSelection.Common_MachLeagueSelectionHandler;
using Common_MachLeagueSelectionReturnValue = DORNEMEX.UI.Screens.Common_MachLeagueSelection.Common_MachLeagueSelectionReturnValue;
using Common_MachDriverSelectionHandler = DORNEMEX.UI.Screens.Common_MachDriverSelection.Common_MachDriverSelectionHandler;
using Common_MachDriverSelectionReturn = DORNEMEX.UI.Screens.Common_MachDriverSelection.Common_MachDriverSelectionReturn;
using MemCardSystem = DORNEMEX.Utility.MemCard.MemCardSystem;
using Multiplayer_CompetitionStatsHandler = DORNEMEX.UI.Screens.Multiplayer_CompetitionStats.Multiplayer_CompetitionStatsHandler;
using Multiplayer_MachCreateLobbyHandler = DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby.Multiplayer_MachCreateLobbyHandler;

using GSProxy = DORNEMEX.GameState.GSProxy;

namespace DORNEMEX.UI
{
	public class MultiplayerRunner : AModeRunner
	{
		/// <summary>
		/// States of the Run loop, which starts at CONNECTION_POPUP and stops at EXIT. Each
		/// FROM_BEGINNING and FROM_END pair shows the same screen: the first passes HA_PRESENT to
		/// the screen's handler, the second HA_OPTION.
		/// </summary>
		enum STATE
		{
			MULTIPLAYER_TAB_ROOT,
			CONNECTION_POPUP,
			LOBBY_CREATE,
			LOBBY_SELECT_FROM_BEGINNING,
			LOBBY_SELECT_FROM_END,
			LOBBY_VIEWER,
			ROLLING_SEASON_UPDATE,
			RACE,
			LEAGUE_SELECTION_FROM_BEGINNING,
			LEAGUE_SELECTION_FROM_END,
			DRIVER_SELECTION,
			COMPETITION_STATS,
			EXIT
		}

		/// <summary>
		/// LeagueType.MAX means no tournament filter. set_lobby_filter maps a tab-root tournament
		/// choice to CUP, XFINITY, TRUCK or DIRT. The value goes to the lobby select screen and
		/// decides whether do_create_lobby starts the lobby in a tournament.
		/// </summary>
		private LeagueType m_league_filter = LeagueType.MAX;
		/// <summary>
		/// Set by do_create_lobby when the create-lobby screen reports needs_to_drop_out;
		/// LOBBY_CREATE then moves to EXIT.
		/// </summary>
		private bool m_needs_to_drop_out = false;
		/// <summary>
		/// Captured once at the start of Run. If still true at the end and no connection was made,
		/// a pending invitation is consumed there.
		/// </summary>
		private bool m_had_invite_on_enter = false;
		/// <summary>
		/// maybe_clear_party only clears the platform party while this is true; LOBBY_VIEWER resets
		/// it once the party has been invited into the lobby.
		/// </summary>
		private bool m_had_party_on_enter = false;

		public MultiplayerRunner() : base() { }

		/// <summary>
		/// Home (the tab root) is off when the command line asks to jump directly to multiplayer.
		/// Then a connection with no invite or party goes straight to lobby select, and backing out
		/// of lobby select exits the mode instead of returning to the tab root.
		/// </summary>
		private static bool is_home_enabled()
		{
			return !(PlatformProxy.platformFeatures.GetCommandLineParams()
					 .ShouldJumpDirectlyToMultiplayer());
		}

		/// <summary>
		/// Called once in Run after nlm.Init and before the loop, so the flags reflect the platform
		/// state at entry rather than after anything is consumed.
		/// </summary>
		private void backup_invite_and_party_state()
		{
			IPlatformInviteManager ipi_mgr = PlatformProxy.platformUserFeatures.GetInviteManager();
			m_had_invite_on_enter = ipi_mgr.HasInvitation();
			m_had_party_on_enter = ipi_mgr.HasParty();
		}

		/// <summary>
		/// Refreshes DLC, then fetches tournament event info for the filtered league, using CUP
		/// when no filter is set, so the screen can get a config even outside a tournament. A null
		/// net game model returns without showing the screen; missing event info leaves
		/// tourney_config null.
		/// </summary>
		private IEnumerator do_create_lobby()
		{
			yield return DLCManager.UpdateDLC();

			// Reset before each attempt so an earlier drop-out request does not carry over into
			// this one.
			m_needs_to_drop_out = false;
			var ngm = GameState.GSProxy.gameState.GetNetGameModel();
			if (ngm == null)
			{
				yield break;
			}

			WebAPI.Responses.TRNEventConfig tourney_config = null;
			LeagueType m_check_this_league = m_league_filter == LeagueType.MAX ? LeagueType.CUP : m_league_filter;
			string trn_id = ngm.GetTournamentIdForLeague(m_check_this_league);
			var get_config = new Utility.Coroutines.ProductiveCoroutine<WebAPI.Responses.TRNEventInfoResponse>(ngm.GetTournamentEventInfo(trn_id));

			yield return get_config;
			if (get_config.HasValue() && get_config.Value().EventInfo != null)
			{
				tourney_config = get_config.Value().EventInfo.Config;
			}

			// Any filter other than MAX means the lobby is created as a tournament lobby.
			bool start_in_tournament = (m_league_filter != LeagueType.MAX);
			var machHandler = new Multiplayer_MachCreateLobbyHandler(start_in_tournament, tourney_config, MachUI.HandlerAction.HA_OPTION);
			yield return MachUI.MachUIWindowManager.DoScreen(machHandler);
			if(machHandler.GetReturnValue().needs_to_drop_out)
			{
				m_needs_to_drop_out = true;
			}
			yield break;
		}

		private void clear_lobby_filter()
		{
			m_league_filter = LeagueType.MAX;
		}

		/// <summary>
		/// Selections not matched below, including plain LOBBY_SELECTION, leave the filter at MAX.
		/// </summary>
		private void set_lobby_filter(Multiplayer_TabRootReturn.ReturnValue selection)
		{
			m_league_filter = LeagueType.MAX;

			if (selection == Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_CUP_TOURNAMENT)
				m_league_filter = LeagueType.CUP;
			else if (selection == Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_XFINITY_TOURNAMENT)
				m_league_filter = LeagueType.XFINITY;
			else if (selection == Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_TRUCK_TOURNAMENT)
				m_league_filter = LeagueType.TRUCK;
			else if (selection == Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_DIRT_TOURNAMENT)
				m_league_filter = LeagueType.DIRT;
		}

		/// <summary>
		/// Drives the whole mode; each loop pass yields to one screen or helper coroutine before
		/// choosing the next state. nlm.Init must finish before the invite manager is queried or
		/// any screen runs, and the teardown after the loop runs on every path that reaches EXIT.
		/// </summary>
		public override IEnumerator Run()
		{
			GameState.GSProxy.SetCurrentGameMode(GameState.GSProxy.GameMode.MULTIPLAYER);

			// Track whether we connected, so we know whether a pending invitation must be consumed on exit.
			bool did_connect = false;
			STATE state = STATE.CONNECTION_POPUP;

			GameState.INetGameModel nlm = GameState.GSProxy.gameState.GetNetGameModel();

			yield return nlm.Init();

			IPlatformInviteManager inv_man = PlatformProxy.platformUserFeatures.GetInviteManager();
			backup_invite_and_party_state();

			while (state != STATE.EXIT)
			{
				switch (state)
				{
				// A failed connection exits without setting did_connect; the break inside the
				// block leaves the switch, so the code below it runs only after a successful
				// connection.
				case STATE.CONNECTION_POPUP:
					{
						var connection_handler = new Multiplayer_ConnectionHandler();
						yield return MachUI.MachUIWindowManager.DoScreen(connection_handler);

						if (!connection_handler.GetReturnValue().connected)
						{
							state = STATE.EXIT;
							break;
						}
					}

					did_connect = true;
					// An invitation takes priority over a party. It is handled only when the
					// application is not returning to a screen. Either way, an open connection
					// afterwards means a lobby was joined, so go to the viewer; otherwise go to
					// unfiltered lobby select.
					if (inv_man.HasInvitation())
					{
						if (!ApplicationState.ShouldReturnToScreen())
						{
							yield return handle_invitation(inv_man, nlm);
						}
						if (nlm.Connection() != null)
						{
							clear_lobby_filter();
							state = STATE.LOBBY_VIEWER;
						}
						else
						{
							clear_lobby_filter();
							state = STATE.LOBBY_SELECT_FROM_BEGINNING;
						}
					}
					else if (inv_man.HasParty())
					{
						// With a party but no invitation, a lobby is created; LOBBY_VIEWER then
						// invites the party into it.
						state = STATE.LOBBY_CREATE;
					}
					else
					{
						state = is_home_enabled() ? STATE.MULTIPLAYER_TAB_ROOT : STATE.LOBBY_SELECT_FROM_BEGINNING;
					}
					break;

				case STATE.MULTIPLAYER_TAB_ROOT:
					{
						var tab_root = new Multiplayer_TabRootHandler();
						yield return MachUI.MachUIWindowManager.DoScreen(tab_root);

						Multiplayer_TabRootReturn retVal = tab_root.GetReturnValue();
						// A selection not listed leaves the state unchanged, so the tab root is
						// shown again on the next pass.
						switch (retVal.selection)
						{
							case Multiplayer_TabRootReturn.ReturnValue.BACK:
								state = STATE.EXIT;
								break;
							case Multiplayer_TabRootReturn.ReturnValue.DRIVER_SELECTION:
								// Driver selection always goes through league selection first,
								// since the chosen league is set before the driver screen.
								state = STATE.LEAGUE_SELECTION_FROM_BEGINNING;
								break;
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION:
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_CUP_TOURNAMENT:
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_XFINITY_TOURNAMENT:
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_TRUCK_TOURNAMENT:
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_DIRT_TOURNAMENT:
								set_lobby_filter(retVal.selection);
								state = STATE.LOBBY_SELECT_FROM_BEGINNING;
								break;
							case Multiplayer_TabRootReturn.ReturnValue.COMPETITON_STATS:
								state = STATE.COMPETITION_STATS;
								break;
							case Multiplayer_TabRootReturn.ReturnValue.LOBBY_VIEWER:
								state = STATE.LOBBY_VIEWER;
								break;
						}
					}
					break;


				case STATE.LEAGUE_SELECTION_FROM_BEGINNING:
				case STATE.LEAGUE_SELECTION_FROM_END:
					// Reached with FROM_BEGINNING from the tab root and with FROM_END when backing
					// out of driver selection.
					yield return DLCManager.UpdateDLC();
					{
						var Common_MachLeagueSelectionRunner = new Common_MachLeagueSelectionHandler((state == STATE.LEAGUE_SELECTION_FROM_BEGINNING) ? MachUI.HandlerAction.HA_PRESENT : MachUI.HandlerAction.HA_OPTION);
						yield return MachUI.MachUIWindowManager.DoScreen(Common_MachLeagueSelectionRunner);

						Common_MachLeagueSelectionReturnValue result = Common_MachLeagueSelectionRunner.GetReturnValue().selection;

						switch (result)
						{
							// NONE means the user backed out to the tab root; any other choice
							// sets the current league and moves on to driver selection.
							case Common_MachLeagueSelectionReturnValue.NONE:
								state = STATE.MULTIPLAYER_TAB_ROOT;
								break;
							default:
								yield return UIUtility.UI_SetCurrentLeague(Common_MachLeagueSelectionRunner.GetReturnValue().GetLeague());
								state = STATE.DRIVER_SELECTION;
								break;
						}
					}
					break;
				case STATE.DRIVER_SELECTION:
					{
						// Only player 0 is handled here.
						int player_idx = 0;
						// The garage camera enters driver-select mode before the screen and leaves
						// it after, before the result is acted on.
						yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.DRIVERSELECT);

						var Common_MachDriverSelectionRunner = new Common_MachDriverSelectionHandler(player_idx, MachUI.HandlerAction.HA_PRESENT);
						yield return MachUI.MachUIWindowManager.DoScreen(Common_MachDriverSelectionRunner);

						yield return UICar.GetGarageScriptCoordinator().LeaveMode();

						Common_MachDriverSelectionReturn.ReturnValue retVal = Common_MachDriverSelectionRunner.GetReturnValue().selection;

						switch (retVal)
						{
							// After the store the state is unchanged, so driver selection runs
							// again.
							case Common_MachDriverSelectionReturn.ReturnValue.STORE:
								{
									yield return StoreRunner.RunStore();
								}
								break;
							case Common_MachDriverSelectionReturn.ReturnValue.FORWARD:
								{
									// The driver choice is saved to the memory card before
									// returning to the tab root.
									yield return MemCardSystem.Save();

									state = STATE.MULTIPLAYER_TAB_ROOT;
								}
								break; 
							default:
								// Any other return goes back to league selection, shown with
								// HA_OPTION.
								state = STATE.LEAGUE_SELECTION_FROM_END;
								break;
						}
					}
					break;

				case STATE.COMPETITION_STATS:
					var competitionStatsHandler = new Multiplayer_CompetitionStatsHandler();
					yield return MachUI.MachUIWindowManager.DoScreen(competitionStatsHandler);

					state = STATE.MULTIPLAYER_TAB_ROOT;
					break;

				case STATE.LOBBY_CREATE:
					yield return do_create_lobby();
					if (m_needs_to_drop_out)
					{
						state = STATE.EXIT;
					}
					else
					{
						var ngm = GameState.GSProxy.gameState.GetNetGameModel();

						// An open connection means the lobby was created. Otherwise return to
						// lobby select with HA_OPTION and clear the party the mode was entered
						// with.
						if (ngm.Connection() != null)
						{
							state = STATE.LOBBY_VIEWER;
						}
						else
						{
							state = STATE.LOBBY_SELECT_FROM_END;
							maybe_clear_party();
						}
					}
					break;
				case STATE.LOBBY_SELECT_FROM_BEGINNING:
				case STATE.LOBBY_SELECT_FROM_END:
					// don't want to have rolling season from past session affect wins
					//  of rookie and up and other stuff that assumes you're not already in one.
					clear_rolling_season();
					// The handler gets the current league filter. Return flags are checked in
					// order: create, joined, drop out; none of them set means the user backed out.
					var multiplayerTabRunner = new Screens.Multiplayer_MachLobbySelect.Multiplayer_MachLobbySelectHandler((state == STATE.LOBBY_SELECT_FROM_BEGINNING) ? MachUI.HandlerAction.HA_PRESENT : MachUI.HandlerAction.HA_OPTION, m_league_filter);
					yield return MachUI.MachUIWindowManager.DoScreen(multiplayerTabRunner);
					var retval = multiplayerTabRunner.GetReturnValue();

					if (retval.create_lobby)
					{
						state = STATE.LOBBY_CREATE;
					}
					else if (retval.joined_lobby)
					{
						state = STATE.LOBBY_VIEWER;
					}
					else if (retval.drop_out)
					{
						state = STATE.EXIT;
					}
					else
					{
						state = is_home_enabled() ? STATE.MULTIPLAYER_TAB_ROOT : STATE.EXIT;
					}
					break;
				case STATE.LOBBY_VIEWER:
					{
						yield return DLCManager.UpdateDLC();

						GarageSetupForcer.ClearForcedSetup();

						// A pending party is invited into the current connection before the viewer
						// opens. Clearing m_had_party_on_enter keeps maybe_clear_party from
						// clearing it again later.
						if (inv_man.HasParty())
						{
							yield return handle_party(inv_man, nlm.Connection());
							m_had_party_on_enter = false;
						}

						var lobby_runner = new Screens.Multiplayer_MachLobbyViewer.Multiplayer_MachLobbyViewerHandler();
						yield return MachUI.MachUIWindowManager.DoScreen(lobby_runner);
						var retval2 = lobby_runner.GetReturnValue();

						if (retval2.go_to_race)
						{
							state = STATE.RACE;
						}
						else if (retval2.drop_out)
						{
							state = STATE.EXIT;
						}
						else
						{
							// Leaving the viewer without racing or dropping out returns to lobby
							// select with the filter cleared.
							clear_lobby_filter();
							state = STATE.LOBBY_SELECT_FROM_BEGINNING;
						}
						break;
					}
					
				case STATE.ROLLING_SEASON_UPDATE:
					// now show the rolling season buttons, etc.
					var rolling_season_handler = new Screens.Multiplayer_RollingSeasonUpdate.Multiplayer_RollingSeasonUpdateHandler();
					yield return MachUI.MachUIWindowManager.DoScreen(rolling_season_handler);
					var retVal3 = rolling_season_handler.GetReturnValue();
					// Disconnection is checked before drop out; with neither, the viewer is shown
					// again.
					if (retVal3.disconnected)
					{
						clear_lobby_filter();
						state = STATE.LOBBY_SELECT_FROM_BEGINNING;
					}
					else if (retVal3.drop_out)
					{
						state = STATE.EXIT;
					}
					else
					{
						state = STATE.LOBBY_VIEWER;
					}
					break;

				case STATE.RACE:
					{
						SimpleUIRaceEntryHandler race_handler = new SimpleUIRaceEntryHandler();
						// The race runs only if race info could be cached. Results are recorded
						// under a named coroutine, and the cache is cleared whether or not the
						// race ran.
						if (nlm.CacheRaceInfo())
						{
							IEventInfo eventInfo = GameState.EventListUtil.GetEventInfo(nlm.GetCachedGameInfo().eventId);
							yield return UIRaceEntryPoint.DoRace(race_handler, eventInfo);
							yield return Utility.Coroutines.DORNEMEXCoroutine<Utility.Coroutines.DORNEMEXCoroutineNoReturnVal>.Start("MP:record_race_results", record_race_results(race_handler.results)).theCoroutine;
						}
						nlm.ClearRaceInfoCache();

						if (nlm.Connection() != null)
						{
							var lobbyInfo = nlm.Connection().GetInfo();

							// if the lobby has more events, send it to the next one now
							var currentEventSet = Utility.MultiplayerUtil.FindEventSetGivenId(lobbyInfo.league, lobbyInfo.eventSetId);
							// Only the host moves the lobby on, and only for event sets not locked
							// to one event.
							if (!currentEventSet.ShouldLockToSingleEvent() && Utility.MultiplayerUtil.IsLocalUserAlsoHost(nlm.Connection().GetUsers()))
							{
								yield return advance_event(race_handler.results);
							}

							// A null results handler or zero results counts as spectating.
							// Spectators and tournament lobbies skip the rolling-season update and
							// return to the viewer. Both Invalid and _Delimiter count as no
							// tournament.
							bool was_spectator_mode = (race_handler.results == null) || (race_handler.results.GetResultCount() <= 0);

							bool is_tournament = (lobbyInfo.tournamentClass != GameState.TournamentClass.Invalid && lobbyInfo.tournamentClass != DORNEMEX.GameState.TournamentClass._Delimiter);

							if (!was_spectator_mode && !is_tournament)
							{
								yield return update_rolling_season(nlm, race_handler.results);
								state = STATE.ROLLING_SEASON_UPDATE;
							}
							else
							{
								state = STATE.LOBBY_VIEWER;
							}
						}
						else
						{
							// The connection was lost by the time the race ended, so go back to
							// unfiltered lobby select.
							clear_lobby_filter();
							state = STATE.LOBBY_SELECT_FROM_BEGINNING;
						}
					}
					break;
				}
			}

			// An invitation from entry is consumed here only when the mode never connected and one
			// is still pending.
			if (m_had_invite_on_enter && !did_connect)
			{
				if (inv_man.HasInvitation())
				{
					yield return nlm.ConsumeInvitation(inv_man.GetInvitationId());
					inv_man.ClearInvitation();
					m_had_invite_on_enter = false;
				}
			}

			// Teardown order: party cleanup, rolling-season clear, then disposing the net game
			// model.
			maybe_clear_party();

			var rst = GameState.GSProxy.gameState.GetRollingSeasonTracker();
			if (rst != null)
			{
				rst.Clear();
			}
			nlm.Dispose();

			GarageSetupForcer.ClearForcedSetup();	// in case some path should have but did not clear it yet
		}

		/// <summary>
		/// Clears the platform party only if one existed at entry and still exists, so a party that
		/// first appeared during the mode is left alone.
		/// </summary>
		private void maybe_clear_party()
		{
			IPlatformInviteManager ipi_mgr = PlatformProxy.platformUserFeatures.GetInviteManager();
			if (m_had_party_on_enter && ipi_mgr.HasParty())
			{
				// Try to make sure we clear up even if we had something unexpected
				//  happen along the way
				ipi_mgr.ClearParty();
				m_had_party_on_enter = false;
			}
		}

		/// <summary>
		/// Updates race completion data and drops the cached wins for the current track before
		/// checking generic and multiplayer awards against the player's result, then saves to the
		/// memory card.
		/// </summary>
		private IEnumerator record_race_results(Game.RaceResultsHandler raceReturn)
		{
			Game.PlayerRaceResult result = raceReturn.GetPlayerResult();

			GSProxy.UpdateRaceCompleteData(raceReturn);
			GSProxy.ClearCacheWinsAtCurrentTrack();

			AwardManager.CheckForGenericAwards(result);

			check_for_multiplayer_awards(result);
			yield return MemCardSystem.Save();
		}

		/// <summary>
		/// Returns the first user flagged local, or null for a null connection or when no user is
		/// local.
		/// </summary>
		private static GameState.INetUser get_local_user(GameState.INetGameConnection c)
		{
			if (c == null)
			{
				return null;
			}
			IList<GameState.INetUser> users = c.GetUsers();
			for (int ii=0; ii<users.Count; ++ii)
			{
				if (users[ii].isLocalUser)
				{
					return users[ii];
				}
			}
			return null;
		}

		/// <summary>
		/// Adds every result with a valid participant id to the tracker, passing its index ires,
		/// between StartAddingResults and FinishAddingResults. Then, if there is a connection and a
		/// local user, it sends that user's total points to the connection.
		/// </summary>
		private IEnumerator update_rolling_season(GameState.INetGameModel nlm, Game.RaceResultsHandler raceReturn)
		{
			IRollingSeasonTracker rst = GSProxy.gameState.GetRollingSeasonTracker();

			rst.StartAddingResults();
			for (int ires=0; ires<raceReturn.GetResultCount(); ++ires)
			{
				Game.RaceResultsHandler.RaceFinishResult result = raceReturn.GetResult(ires);
				if (result.passport.participant_id != ParticipantId.INVALID_ID)
				{
					rst.AddResult(result.passport.participant_id, raceReturn.TrackId, ires, GSProxy.gameState.GetStageResultHandler());
				}
			}
			rst.FinishAddingResults();

			if (nlm != null)
			{
				GameState.INetGameConnection conn = nlm.Connection();
				if (conn != null)
				{
					GameState.INetUser u = get_local_user(conn);
					if (u != null)
					{
						int player_pts = rst.GetTotalPoints(u.participantId);
						yield return conn.SetRollingPoints(player_pts);
					}
				}
			}
		}

		private void clear_rolling_season()
		{
			IRollingSeasonTracker rst = GSProxy.gameState.GetRollingSeasonTracker();
			if (rst != null)
			{
				rst.Clear();
			}
		}

		/// <summary>
		/// Works from this race's increases. A race increase notifies RACE_MULTIPLAYER, and
		/// TEN_MULTIPLAYER_RACES once the stored total is 10 or more. Wins follow the same pattern
		/// with WIN_MULTIPLAYER_RACE and TEN_MULTIPLAYER_WINS.
		/// </summary>
		private void check_for_multiplayer_awards(Game.PlayerRaceResult raceReturn)
		{
			// Just send player 0s results to the awards for now.
			int player = 0;

			if (raceReturn.GetRacesIncrease() > 0)
			{
				AwardManager.NotifyAwardCompleted(AwardType.RACE_MULTIPLAYER);

				int races = GSProxy.playerState.GetPlayerTotalMultiplayerRaces(player);
				if (races >= 10)
				{
					AwardManager.NotifyAwardCompleted(AwardType.TEN_MULTIPLAYER_RACES);
				}
			}
			if (raceReturn.GetWinsIncrease() > 0)
			{
				AwardManager.NotifyAwardCompleted(AwardType.WIN_MULTIPLAYER_RACE);

				int wins = GSProxy.playerState.GetPlayerTotalMultiplayerWins(player);
				if (wins >= 10)
				{
					AwardManager.NotifyAwardCompleted(AwardType.TEN_MULTIPLAYER_WINS);
				}
			}
		}

		/*********************************************/
		/** Determine next event and tell MP to update */
		/*********************************************/
		private IEnumerator advance_event(Game.RaceResultsHandler raceReturn)
		{
			GameState.INetGameModel nlm = GameState.GSProxy.gameState.GetNetGameModel();
			GameState.INetLobby lobbyInfo = nlm.Connection().GetInfo();
			IEventSet currentEventSet = Utility.MultiplayerUtil.FindEventSetGivenId(lobbyInfo.league, lobbyInfo.eventSetId);
			if (currentEventSet.ShouldLockToSingleEvent())
				yield break;

			IEventList eventList = currentEventSet.eventList;

			// sort by track name then sort value
			var list_of_events = new List<IEventInfo>();

			// Filter out locked events
			foreach(IEventInfo event_info in eventList)
			{
				if (Utility.EventUtil.IsEventUnlocked(event_info.id))
					list_of_events.Add(event_info);
			}

			// Compare orders by track full name, then by sortValue, so each track's events sit
			// next to each other, which the walk below relies on.
			list_of_events.Sort(Compare);

			// figure out the next one
			int nextEventIndex = 0;
			// Finds the first event of the finished track, then walks forward, wrapping to 0, to
			// the first event on a different track. For example, with tracks A, A, B and a race at
			// A, the next index is 2. When every event is on that track, one full lap of the list
			// comes back to its first event there.
			for (int iTrack = 0; iTrack < list_of_events.Count; ++iTrack)
			{
				if (list_of_events[iTrack].track.id == raceReturn.TrackId)
				{
					int steps = 0;
					while (list_of_events[iTrack].track.id == raceReturn.TrackId && steps++ < list_of_events.Count)
					{
						iTrack = ((iTrack + 1 >= list_of_events.Count) ? 0 : iTrack + 1);
						nextEventIndex = iTrack; // <- will be set to the right thing when out of loop
					}
					break;
				}
			}

			// If the finished track is not in the list, nextEventIndex stays 0 and the first
			// sorted event is chosen.
			yield return set_event(list_of_events[nextEventIndex].id);
		}

		/// <summary>
		/// Reconfigures the session for a new event, keeping the lobby's race length, wear factor,
		/// flag setting and damage mode. Returns without doing anything if there is no model or
		/// connection.
		/// </summary>
		private IEnumerator set_event(EventId new_event_id)
		{
			GameState.INetGameModel nlm = GameState.GSProxy.gameState.GetNetGameModel();
			if (nlm == null)
			{
				yield break;
			}
			GameState.INetGameConnection conn = nlm.Connection();
			if (conn == null)
			{
				yield break;
			}

			GameState.NGMSessionConfigureParams pp = new GameState.NGMSessionConfigureParams();
			GameState.INetLobby lobbyInfo = conn.GetInfo();

			pp.eventId = new_event_id;
			pp.raceLength = lobbyInfo.raceLength;
			pp.wearFactor = lobbyInfo.wearFactor;
			pp.flagSetting = lobbyInfo.flagSetting;
			pp.damageMode = lobbyInfo.damageMode;

			// The stage configuration is rebuilt from the new event's lap count only for lobbies
			// with more than one stage; the others get an empty configuration.
			if (lobbyInfo.stageCfg.stage_cnt > 1)
			{
				var local_info = GameState.EventListUtil.GetEventInfo(pp.eventId);
				int lap_count = Utility.MultiplayerUtil.GetLapCount(local_info, pp.raceLength);
				pp.stageCfg = PhysType.StageConfiguration.CreateFromEventInfo(local_info, lap_count);
			}
			else
			{
				pp.stageCfg = PhysType.StageConfiguration.CreateEmpty();
			}

			conn.ConfigureSession(pp);
		}

		/// <summary>
		/// Looks up the invited lobby by session id and joins only if its driving aids are
		/// compatible and its game year matches the current one. The invitation is consumed and
		/// cleared in every case, including a failed lookup, except when switching game year, which
		/// leaves it pending for the main menu.
		/// </summary>
		private static IEnumerator handle_invitation(IPlatformInviteManager inv_man, GameState.INetGameModel ngm)
		{
			string session_id = inv_man.GetInvitedSessionId();
			NG.NetGameId game_id = new NG.NetGameId(session_id);

			var get_lobby = new Utility.Coroutines.ProductiveCoroutine<GameState.INetLobby>(ngm.GetAnyLobbyInfo(game_id));
			yield return get_lobby;
			bool should_clear_invitation = true;
			if (get_lobby.HasValue())
			{
				// Check that the invited lobby is compatible before entering it
				var lobby_to_join = get_lobby.Value();
				bool should_join = true;
				if (should_join && !Screens.Multiplayer_MachLobbySelect.Multiplayer_MachLobbySelectHandler.UserHasCompatibleDrivingAidsSettings(lobby_to_join))
				{
					should_join = false;
					yield return Screens.Multiplayer_MachLobbySelect.Multiplayer_MachLobbySelectHandler.RunIncompatibleDrivingAidsRejectionPopup();
				}
				if (should_join && lobby_to_join.gameYear != Types.LazySingleton<GameYearManager>.Instance.GetCurrentYear())
				{
					should_join = false;
					if (lobby_to_join.gameYear == GameYearManager.GameYear.FUTURE && !GameYearManager.FutureYearIsAvailable())
					{
						// The lobby is in the future but the user has not yet downloaded the
						//  content update
						string year_str = GameYearManager.GetYearDisplayString(GameYearManager.GameYear.FUTURE);
						string popup_txt = string.Format("This lobby requires the {0} Season Content Update.", year_str);
						var machPopup = new Screens.Popups.MachPopup.MachPopupHandler(MachUI.HandlerAction.HA_ERROR, "Entry Denied", popup_txt, true);
						yield return MachUI.MachUIWindowManager.DoScreen(machPopup);
					}
					else
					{
						should_clear_invitation = false;
						ApplicationState.SwitchGameYearAndReturnToMainMenu(lobby_to_join.gameYear);
					}
				}
				if (should_join)
				{
					// Before joining, a tournament disclaimer may be shown and the current league
					// is switched to the lobby's league.
					yield return Utility.MultiplayerUtil.MaybeShowTournamentDisclaimer(lobby_to_join);
					yield return Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(lobby_to_join.league);
					yield return ngm.JoinLobby(game_id, lobby_to_join.enableChat);
				}
			}

			if (should_clear_invitation)
			{
				yield return ngm.ConsumeInvitation(inv_man.GetInvitationId());
				inv_man.ClearInvitation();
			}
		}

		/// <summary>
		/// Invites every party invitee into the given connection, then clears the party.
		/// </summary>
		private static IEnumerator handle_party(IPlatformInviteManager inv_man, GameState.INetGameConnection ngc)
		{
			yield return ngc.InviteABunchOfPeople(inv_man.GetPartyInviteeIds());
			inv_man.ClearParty();
		}

		/// <summary>
		/// Sorts by track full name when the tracks differ, otherwise by sortValue ascending.
		/// </summary>
		public static int Compare(IEventInfo a, IEventInfo b)
		{
			if (a.track.id != b.track.id)
			{
				return string.Compare(a.track.fullName, b.track.fullName);
			}
			else
			{
				return a.sortValue - b.sortValue;
			}
		}
	}
}
