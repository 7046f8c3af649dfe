/*
 * Runs the lobby list screen as a coroutine handler. The update first reads the game server's
 * lobby list, then loops one frame at a time: it reports errors, then handles input. The lobbies
 * live in m_lobbies, and show_lobbies turns them into rows whose payload is each lobby's index, so
 * the screen's selected index reads straight back into m_lobbies; refresh_lobbies rebuilds the
 * list and the rows together to keep them in step. Joining goes through join_lobby, which checks
 * fullness and driving aids before it sets the league and joins. Every way out goes through exit,
 * which copies m_drop_out into the return value, so a bounce error reported on any earlier frame
 * goes with whatever action ends the screen.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbySelect
{
    /// <summary>
    /// Lists the game server's lobbies of the current game year; with a series filter, only that
    /// series' tournament lobbies. Up and down move, accept joins the selected lobby, the first
    /// alt button asks to make a lobby, the second reads the list again, cancel backs out. A full
    /// lobby, or a tournament lobby while the user's driving aids are not the expert ones, is
    /// shown locked and cannot be joined.
    /// </summary>
    public class Multiplayer_MachLobbySelectHandler : AMachScreenHandler<Multiplayer_MachLobbySelectReturn>
    {
        /// <summary>
        /// LeagueType.MAX means no filter. Any other value is passed to the server's list request
        /// and also limits the rows to tournament lobbies.
        /// </summary>
        private readonly LeagueType m_league_filter;
        /// <summary>
        /// Replaced on every refresh. Its order is the rows' order, and the selected row index is
        /// read back into it.
        /// </summary>
        private List<INetLobby> m_lobbies = new List<INetLobby>();
        /// <summary>
        /// Set by catch_bounce_error while errors are reported. Once it is true, the update leaves
        /// with HA_ERROR, and exit carries it into the return value.
        /// </summary>
        private bool m_drop_out;

        /// <summary>
        /// league_filter LeagueType.MAX lists every lobby.
        /// </summary>
        public Multiplayer_MachLobbySelectHandler(HandlerAction action_to_enter, LeagueType league_filter) :
            base(typeof(Multiplayer_MachLobbySelect).ToString(), action_to_enter)
        {
            m_league_filter = league_filter;
        }

        /// <summary>
        /// Tournament lobbies are raced with the expert driving aids; any other lobby takes the
        /// user as they are.
        /// </summary>
        public static bool UserHasCompatibleDrivingAidsSettings(INetLobby lobby)
        {
            // Example: for a non-tournament lobby this returns true without reading the settings;
            // for a tournament lobby it returns the expert check on the player's settings.
            return !MultiplayerUtil.IsTournament(lobby) || VSDrivingAids.AreDrivingAidsExpert(GSProxy.playerState.GetSettingsData());
        }

        /// <summary>
        /// Shows a single-answer error popup and waits until it closes. It is public and static, so
        /// it needs no handler instance.
        /// </summary>
        public static IEnumerator RunIncompatibleDrivingAidsRejectionPopup()
        {
            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Entry Denied",
                "Tournament lobbies are raced with the expert driving aids. Choose the expert preset in the driving settings to join.",
                "OK", string.Empty, true);
            yield return MachUIWindowManager.DoScreen(popup);
        }

        public static bool IsFull(INetLobby lobby)
        {
            // Example: 8 users of 8 is full. A count above the maximum also counts as full.
            return lobby.userCount >= lobby.maxUsers;
        }

        protected override void mach_init()
        {
            string title = "Lobbies";
            // With a filter, the title is built from the series' full name, read from the league
            // manager.
            if (m_league_filter != LeagueType.MAX)
            {
                title = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(m_league_filter).fullName + " Tournament Lobbies";
            }
            m_screen.DoImmediateAction("SetTitle", title);
            // The list is still empty here, so the screen starts with the no-lobbies status; the
            // lobbies are fetched when the update starts.
            show_lobbies();
        }

        protected override IEnumerator mach_update()
        {
            // The first fetch happens in the coroutine rather than in init, because it has to wait
            // on the server.
            yield return refresh_lobbies();

            while (true)
            {
                INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
                // Errors are reported before input is read on each frame. ReportErrors calls
                // catch_bounce_error for each error, and that call may set m_drop_out.
                if (ngm.HasError())
                {
                    yield return MultiplayerErrorHelper.ReportErrors(ngm, catch_bounce_error);
                    if (m_drop_out)
                    {
                        exit(HandlerAction.HA_ERROR);
                        yield break;
                    }
                }

                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.ACCEPT_BTN && m_lobbies.Count > 0)
                {
                    // Accept is ignored while the list is empty, since the selected index would
                    // have nothing in m_lobbies to pick.
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");
                    // The screen's selected index matches m_lobbies because show_lobbies gave each
                    // row its list index as payload.
                    yield return join_lobby(m_lobbies[m_screen.GetValue<int>("GetSelectedLobby")]);
                    // A connection after join_lobby means the user is in the lobby. Otherwise (a
                    // rejection popup, or a join that left no connection) the list is read again
                    // so that counts and locks are current.
                    if (ngm.Connection() != null)
                    {
                        Multiplayer_MachLobbySelectReturn ret = exit(HandlerAction.HA_ACCEPT);
                        ret.joined_lobby = true;
                        yield break;
                    }
                    yield return refresh_lobbies();
                }
                else if (m_input_state.ALT1_BTN)
                {
                    ClearInput();
                    // The screen only reports the request through create_lobby; it builds no lobby
                    // itself.
                    Multiplayer_MachLobbySelectReturn ret = exit(HandlerAction.HA_OPTION);
                    ret.create_lobby = true;
                    yield break;
                }
                else if (m_input_state.ALT2_BTN)
                {
                    ClearInput();
                    yield return refresh_lobbies();
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    exit(HandlerAction.HA_BACK);
                    yield break;
                }
                // Waits one frame, so each pass handles at most one input.
                yield return null;
            }
        }

        public override Multiplayer_MachLobbySelectReturn GetExitValue()
        {
            // A return with HA_EXIT and no flag set.
            return new Multiplayer_MachLobbySelectReturn(HandlerAction.HA_EXIT);
        }

        private Multiplayer_MachLobbySelectReturn exit(HandlerAction action)
        {
            Multiplayer_MachLobbySelectReturn ret = new Multiplayer_MachLobbySelectReturn(action);
            // Copied when the screen exits, so a bounce seen on an earlier frame is kept whichever
            // action ends the screen.
            ret.drop_out = m_drop_out;
            SetReturnValue(ret);
            return ret;
        }

        private void catch_bounce_error(INetError e)
        {
            // Errors that do not bounce the user are only shown, and the screen stays.
            if (e.UserShouldGetBouncedToMainMenu())
            {
                m_drop_out = true;
            }
        }

        private IEnumerator refresh_lobbies()
        {
            m_screen.DoImmediateAction("SetStatus", "Finding lobbies...");
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            // The server request runs as a coroutine that yields the list; the filter goes along
            // with the request.
            var get_list = new ProductiveCoroutine<List<INetLobby>>(ngm.GetLobbyList(m_league_filter));
            yield return get_list;

            // A fresh list replaces the old one before anything is shown. A request with no value
            // therefore shows an empty list and the no-lobbies status.
            m_lobbies = new List<INetLobby>();
            if (get_list.HasValue())
            {
                foreach (INetLobby lobby in get_list.Value())
                {
                    // With a filter, any lobby that is not a tournament is dropped, even if the
                    // server sent it.
                    if (m_league_filter == LeagueType.MAX || MultiplayerUtil.IsTournament(lobby))
                    {
                        m_lobbies.Add(lobby);
                    }
                }
            }
            show_lobbies();
        }

        private void show_lobbies()
        {
            ILeagueManager leagues = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            List<MultiplayerLobbyListDataElement> rows = new List<MultiplayerLobbyListDataElement>();
            for (int i = 0; i < m_lobbies.Count; ++i)
            {
                INetLobby lobby = m_lobbies[i];
                ILeagueInfo league_info = leagues.GetLeagueInfo(lobby.league);
                // A lobby with no event gets an empty track name.
                IEventInfo event_info = lobby.eventId != EventId.NONE_EVENT_ID ? EventListUtil.GetEventInfo(lobby.eventId) : null;

                MultiplayerLobbyListDataElement row = new MultiplayerLobbyListDataElement();
                row.id = lobby.gameId.value;
                row.isTournament = MultiplayerUtil.IsTournament(lobby);
                // A tournament row reads as its tournament class followed by " Tournament"; every
                // other lobby reads "Public Lobby".
                row.lobbyType = row.isTournament ? lobby.tournamentClass + " Tournament" : "Public Lobby";
                row.status = lobby.isRaceRunning ? "Racing" : "Open";
                row.series = league_info.fullName;
                row.leagueLogo = league_info.logo;
                row.track = event_info != null ? event_info.track.trackName : string.Empty;
                row.lengthAndWear = TrackSettingsConfig.GetRaceLengthInfo(lobby.raceLength).displayText + ", " + TrackSettingsConfig.GetWearFactorInfo(lobby.wearFactor).displayText;
                row.host = lobby.hostName;
                row.hasChat = lobby.enableChat;
                row.hasFlags = lobby.flagSetting != TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
                row.hasDamage = MultiplayerUtil.IsDamageEnabled(lobby.damageMode);
                // Rows are locked by the same two tests join_lobby applies, so a locked row is one
                // that join_lobby would reject.
                row.isLocked = IsFull(lobby) || !UserHasCompatibleDrivingAidsSettings(lobby);
                row.userCount = lobby.userCount;
                row.maxUsers = lobby.maxUsers;
                // The payload is the index into m_lobbies that the update reads back as the
                // selected lobby.
                row.SetPayload(i);
                rows.Add(row);
            }
            m_screen.DoImmediateAction("SetLobbies", rows);
            // The status is cleared when there are rows, which also replaces the "Finding
            // lobbies..." text.
            m_screen.DoImmediateAction("SetStatus", rows.Count > 0 ? string.Empty : "No lobbies found. Create one, or look again.");
        }

        /// <summary>
        /// The league is made current first, so the lobby's cars and drivers are the series'.
        /// Errors on the way are reported by the update.
        /// </summary>
        private IEnumerator join_lobby(INetLobby lobby)
        {
            // Both checks run again at join time on the lobby as it was last listed. Each ends
            // with a popup and no connection, so the caller reads the list again.
            if (IsFull(lobby))
            {
                MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Lobby Full", "This lobby has no room left.", "OK", string.Empty, true);
                yield return MachUIWindowManager.DoScreen(popup);
                yield break;
            }
            if (!UserHasCompatibleDrivingAidsSettings(lobby))
            {
                yield return RunIncompatibleDrivingAidsRejectionPopup();
                yield break;
            }

            // The order is disclaimer, then league, then join, so the series is already current
            // when the lobby is entered.
            yield return MultiplayerUtil.MaybeShowTournamentDisclaimer(lobby);
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(lobby.league);
            yield return GSProxy.gameState.GetNetGameModel().JoinLobby(lobby.gameId, lobby.enableChat);
        }
    }
}
