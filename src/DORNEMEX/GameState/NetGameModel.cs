/*
 * Connects the game to a multiplayer game server through a GameServerClient. Connect opens the
 * link and sends "hello", whose answer supplies the user id and a league-to-tournament map. Later
 * requests go through Call, which waits with a time limit and turns each failure into an error in
 * m_errors, oldest first, for the screens to peek and consume. Joining or creating a lobby builds
 * a NetGameConnection and starts a polling coroutine that stops once m_connection no longer holds
 * that connection. parse_lobby turns lobby JSON into NetLobby and NetUser objects; CacheRaceInfo
 * keeps a snapshot that GetCarList uses before the live lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DORNEMEX.CarManager;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using Newtonsoft.Json.Linq;
using WebAPI;
using WebAPI.Responses;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The multiplayer side of the game over the game server (ServerHost:ServerPort, a setting:
    /// the server runs on this machine unless told otherwise). Connect signs the user in; the
    /// user then lists, creates or joins lobbies. While in a lobby, the lobby is read again from
    /// the server every LOBBY_REFRESH_SECONDS; a lobby the user is no longer in, or a lost
    /// connection, ends the lobby connection and queues an error for the screens.
    /// </summary>
    public class NetGameModel : INetGameModel
    {
        /// <summary>
        /// Static, so the values are shared by every model; they are read only when Connect opens a
        /// new client.
        /// </summary>
        public static string ServerHost = "localhost";
        public static int ServerPort = 27960;

        /// <summary>
        /// Real-time limit for any one request, used by Connect, Call and the lobby polling alike.
        /// </summary>
        private const double REQUEST_TIMEOUT_SECONDS = 10.0;
        /// <summary>
        /// Pause between lobby reads, measured from the end of the previous read: 0.25 s plus the
        /// request's own time.
        /// </summary>
        private const double LOBBY_REFRESH_SECONDS = 0.25;
        /// <summary>
        /// Prepended to a server user id to form a participant id, e.g. user id "42" gives
        /// participant "NET_42".
        /// </summary>
        private const string NET_PARTICIPANT_PREFIX = "NET_";

        private GameServerClient m_client;
        /// <summary>
        /// Set only by a successful hello; IsConnected needs it as well as an open client.
        /// </summary>
        private string m_user_id;
        /// <summary>
        /// Rebuilt on every sign-in; leagues the server names that LeagueType can't parse are left
        /// out.
        /// </summary>
        private readonly Dictionary<LeagueType, string> m_tournaments = new Dictionary<LeagueType, string>();
        /// <summary>
        /// Queue in arrival order: PeekError reads the first entry and ConsumeError removes it.
        /// </summary>
        private readonly List<INetError> m_errors = new List<INetError>();
        private bool m_error_dialog_shown;
        /// <summary>
        /// The current lobby; polling coroutines and RequestLobbyUpdate compare against it to tell
        /// whether their connection is still the live one.
        /// </summary>
        private NetGameConnection m_connection;
        /// <summary>
        /// Race snapshot from CacheRaceInfo; it outlives leaving the lobby until ClearRaceInfoCache
        /// or Init.
        /// </summary>
        private INetLobby m_cached_info;
        private IList<INetUser> m_cached_users;

        /// <summary>
        /// Resets queued errors and the race snapshot but keeps the client and sign-in; it yields
        /// nothing, so it ends on its first step.
        /// </summary>
        public IEnumerator Init()
        {
            m_errors.Clear();
            m_error_dialog_shown = false;
            ClearRaceInfoCache();
            yield break;
        }

        public void Dispose()
        {
            // Runs while m_client is still set, so the leave request can still go out before the
            // client is closed.
            LeaveLobby();
            if (m_client != null)
            {
                m_client.Close();
                m_client = null;
            }
            m_user_id = null;
            m_tournaments.Clear();
            ClearRaceInfoCache();
        }

        #region Connection to the server

        public bool IsConnected()
        {
            return m_client != null && m_client.IsOpen() && m_user_id != null;
        }

        /// <summary>
        /// Coroutine: opens the connection and signs the user in, unless already connected. A
        /// failure is queued as an error and leaves the model unconnected.
        /// </summary>
        public IEnumerator Connect()
        {
            if (IsConnected())
            {
                yield break;
            }

            m_client = new GameServerClient();
            IWWWResult open = m_client.Connect(ServerHost, ServerPort);
            yield return wait(open);
            if (open.Error() != null)
            {
                // Not sent back to the main menu, unlike transport failures on a signed-in
                // connection in Call.
                add_error(NetErrorType.SomeKindOfError, open.Error().Message(), false);
                m_client = null;
                yield break;
            }

            IPlatformCommandLineParams cl = PlatformProxy.platformFeatures.GetCommandLineParams();
            string name = PlatformProxy.platformUserFeatures.GetUserInfo().name;
            // A test id from the command line, when given, replaces the platform name as
            // platform_user_id; the display name stays the platform name.
            string platform_user_id = string.IsNullOrEmpty(cl.EsportTestPlatformUserID()) ? name : cl.EsportTestPlatformUserID();

            // The user is always announced with verified false.
            ProductiveCoroutine<JObject> hello = new ProductiveCoroutine<JObject>(Call("hello", new JObject
            {
                ["name"] = name,
                ["platform_user_id"] = platform_user_id,
                ["verified"] = false
            }));
            yield return hello;
            // Call has already queued the reason; the client is closed and dropped so IsConnected
            // stays false.
            if (!hello.HasValue())
            {
                m_client.Close();
                m_client = null;
                yield break;
            }

            m_user_id = (string)hello.Value()["user_id"];
            m_tournaments.Clear();
            // A later entry for the same league overwrites an earlier one.
            foreach (JObject t in (JArray)hello.Value()["tournaments"])
            {
                LeagueType league;
                if (Enum.TryParse((string)t["league"], out league))
                {
                    m_tournaments[league] = (string)t["tournament_id"];
                }
            }
        }

        /// <summary>
        /// Coroutine: waits for the answer, with a time limit in real time.
        /// </summary>
        private static IEnumerator wait(IWWWResult r)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Checks once per frame. On time-out the result itself is failed, so callers see it
            // through Error() like any other failure.
            while (!r.IsDone())
            {
                if (sw.Elapsed.TotalSeconds > REQUEST_TIMEOUT_SECONDS)
                {
                    ((WWWResult)r).Fail("The game server did not answer.");
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Coroutine: sends the request and yields the server's answer when it says ok; any
        /// failure is queued as an error and nothing is yielded.
        /// </summary>
        public IEnumerator Call(string op, JObject args)
        {
            // Calling before Connect, or after a failed one, counts as a lost connection and goes
            // back to the main menu.
            if (m_client == null)
            {
                add_error(NetErrorType.SomeKindOfError, GameServerClient.CONNECTION_LOST, true);
                yield break;
            }

            IWWWResult r = m_client.Request(op, args);
            yield return wait(r);
            // Transport failures go back to the main menu; a refusal from the server (ok false,
            // below) does not.
            if (r.Error() != null)
            {
                add_error(NetErrorType.SomeKindOfError, r.Error().Message(), true);
                yield break;
            }

            // The reply must be a JSON object with a boolean "ok"; when it is false the server's
            // "error" text becomes the message.
            JObject answer = JObject.Parse(r.Text());
            if (!(bool)answer["ok"])
            {
                add_error(NetErrorType.SomeKindOfError, (string)answer["error"], false);
                yield break;
            }

            // Only a successful answer is yielded. Every failure path ends without yielding, so a
            // caller's ProductiveCoroutine has no value.
            yield return answer;
        }

        /// <summary>
        /// Sends the request without waiting for it; a failure is still queued as an error.
        /// </summary>
        public void Send(string op, JObject args)
        {
            // The answer is dropped, but failures are still queued by Call.
            DORNEMEXCoroutine.StartCoroutine(Call(op, args));
        }

        /// <summary>
        /// Coroutine: a request whose answer holds the lobby; the connection takes the new lobby.
        /// </summary>
        public IEnumerator RequestLobbyUpdate(NetGameConnection c, string op, JObject args)
        {
            ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call(op, args));
            yield return call;
            // Ignored if the lobby was left or replaced while the request ran, so a late answer
            // never updates a newer connection.
            if (call.HasValue() && m_connection == c)
            {
                List<INetUser> users;
                INetLobby info = parse_lobby((JObject)call.Value()["lobby"], out users);
                c.Update(info, users);
            }
        }

        #endregion

        #region Errors

        /// <summary>
        /// Errors are queued rather than replaced, so several failures are shown one after another;
        /// each new one clears the dialog-shown flag.
        /// </summary>
        private void add_error(NetErrorType type, string message, bool bounce_to_main_menu)
        {
            m_errors.Add(new NetError(type, message, bounce_to_main_menu, false));
            m_error_dialog_shown = false;
        }

        public bool HasError()
        {
            return m_errors.Count > 0;
        }

        public INetError PeekError()
        {
            // Null on an empty queue; reading does not remove the entry.
            return m_errors.Count > 0 ? m_errors[0] : null;
        }

        public void ConsumeError()
        {
            // Does nothing when the queue is empty.
            if (m_errors.Count > 0)
            {
                m_errors.RemoveAt(0);
            }
        }

        public void NotifyErrorDialogHasBeenShown()
        {
            m_error_dialog_shown = true;
        }

        #endregion

        #region Tournaments

        /// <summary>
        /// Null when the server runs no tournament for the league.
        /// </summary>
        public string GetTournamentIdForLeague(LeagueType league)
        {
            string id;
            return m_tournaments.TryGetValue(league, out id) ? id : null;
        }

        /// <summary>
        /// Yields a response whose EventInfo is null when there is no such tournament.
        /// </summary>
        public IEnumerator GetTournamentEventInfo(string tournament_id)
        {
            // A null id skips the request and yields a response with no EventInfo.
            TRNEventInfoResponse response = new TRNEventInfoResponse();
            if (tournament_id != null)
            {
                ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call("tournament_info", new JObject { ["tournament_id"] = tournament_id }));
                yield return call;
                // An "event_info" that is null or not an object leaves EventInfo null, the same as
                // a failed call.
                if (call.HasValue() && call.Value()["event_info"].Type == JTokenType.Object)
                {
                    response.EventInfo = call.Value()["event_info"].ToObject<TRNEventInfo>();
                }
            }

            // A response is yielded on every path, failed or not.
            yield return response;
        }

        #endregion

        #region Lobbies

        public INetGameConnection Connection()
        {
            return m_connection;
        }

        /// <summary>
        /// Coroutine: yields the List of INetLobby of the current game year, of the league unless
        /// it is LeagueType.MAX.
        /// </summary>
        public IEnumerator GetLobbyList(LeagueType league_filter)
        {
            // The year is sent as the GameYear enum's number.
            JObject args = new JObject { ["game_year"] = (int)LazySingleton<GameYearManager>.Instance.GetCurrentYear() };
            if (league_filter != LeagueType.MAX)
            {
                // MAX means all leagues, so no "league" key is sent.
                args["league"] = league_filter.ToString();
            }

            ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call("list_lobbies", args));
            yield return call;
            // On failure no list is yielded at all, unlike an answer with no lobbies, which yields
            // an empty list.
            if (!call.HasValue())
            {
                yield break;
            }

            List<INetLobby> lobbies = new List<INetLobby>();
            foreach (JObject l in (JArray)call.Value()["lobbies"])
            {
                List<INetUser> users;
                // Users are parsed as part of each lobby but not kept for the list.
                lobbies.Add(parse_lobby(l, out users));
            }

            yield return lobbies;
        }

        /// <summary>
        /// Coroutine: yields the INetLobby of any lobby by id, joined or not, and nothing on
        /// failure; the current connection is left alone.
        /// </summary>
        public IEnumerator GetAnyLobbyInfo(NG.NetGameId game_id)
        {
            ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call("get_lobby", new JObject { ["lobby_id"] = game_id.value }));
            yield return call;
            if (call.HasValue())
            {
                List<INetUser> users;
                yield return parse_lobby((JObject)call.Value()["lobby"], out users);
            }
        }

        /// <summary>
        /// Coroutine: on success Connection() is the lobby. The user enters with the driver
        /// chosen for the first player.
        /// </summary>
        public IEnumerator JoinLobby(NG.NetGameId game_id, bool enable_chat)
        {
            // enable_chat is not used here.
            JObject args = driver_args();
            args["lobby_id"] = game_id.value;
            yield return enter_lobby("join_lobby", args);
        }

        /// <summary>
        /// Coroutine: makes a lobby with the user as its host; on success Connection() is it.
        /// </summary>
        public IEnumerator CreateLobby(NGMCreateLobbyParams p)
        {
            // Enum settings are sent as their names, which parse_lobby reads back with
            // Enum.TryParse.
            JObject config = MakeSessionConfig(p.session);
            config["league"] = p.league.ToString();
            config["game_year"] = (int)LazySingleton<GameYearManager>.Instance.GetCurrentYear();
            config["event_set_id"] = p.eventSetId.value;
            config["tournament_class"] = p.tournamentClass.ToString();
            config["max_users"] = p.maxUsers;
            config["enable_chat"] = p.enableChat;

            JObject args = driver_args();
            args["config"] = config;
            yield return enter_lobby("create_lobby", args);
        }

        /// <summary>
        /// The server is told without waiting; Connection() is null at once.
        /// </summary>
        public void LeaveLobby()
        {
            // The leave request is sent without waiting and its answer is ignored. Clearing
            // m_connection stops refresh_lobby, and RequestLobbyUpdate then drops any pending
            // answer.
            if (m_connection != null)
            {
                if (m_client != null && m_client.IsOpen())
                {
                    m_client.Request("leave_lobby", new JObject { ["lobby_id"] = m_connection.lobbyId });
                }
                m_connection = null;
            }
        }

        public IEnumerator ConsumeInvitation(string invitation_id)
        {
            yield return Call("consume_invitation", new JObject { ["invitation_id"] = invitation_id });
        }

        private static JObject driver_args()
        {
            // Index 0 is the first player's choice of driver.
            ISelectedDriverInfo driver = GSProxy.gameState.GetSelectedDrivers()[0];
            return new JObject
            {
                ["persona_id"] = driver.base_persona_id.value,
                ["appearance_id"] = driver.appearance_id.value
            };
        }

        private IEnumerator enter_lobby(string op, JObject args)
        {
            // Any current lobby is left first, so a failed join or create ends with no connection.
            LeaveLobby();

            ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call(op, args));
            yield return call;
            if (!call.HasValue())
            {
                yield break;
            }

            JObject lobby = (JObject)call.Value()["lobby"];
            List<INetUser> users;
            INetLobby info = parse_lobby(lobby, out users);
            // The lobby id is taken from the answer, since create_lobby sends none.
            m_connection = new NetGameConnection(this, (string)lobby["lobby_id"], info, users);
            // One polling coroutine per connection; it ends on its own once this connection is
            // replaced or cleared.
            DORNEMEXCoroutine.StartCoroutine(refresh_lobby(m_connection));
        }

        /// <summary>
        /// Runs while c is the model's connection.
        /// </summary>
        private IEnumerator refresh_lobby(NetGameConnection c)
        {
            while (m_connection == c)
            {
                // Waits in real time, checking once per frame.
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.Elapsed.TotalSeconds < LOBBY_REFRESH_SECONDS)
                {
                    yield return null;
                }
                // Rechecked after the pause and again after the request, because LeaveLobby or a
                // new join may have run meanwhile. The old poll then exits without touching the
                // new connection.
                if (m_connection != c)
                {
                    yield break;
                }

                // Sent directly rather than through Call, so the failures below raise their own
                // errors.
                IWWWResult r = m_client.Request("get_lobby", new JObject { ["lobby_id"] = c.lobbyId });
                yield return wait(r);
                if (m_connection != c)
                {
                    yield break;
                }

                // A transport failure drops the lobby and goes back to the main menu.
                if (r.Error() != null)
                {
                    add_error(NetErrorType.SomeKindOfError, r.Error().Message(), true);
                    m_connection = null;
                    yield break;
                }

                JObject answer = JObject.Parse(r.Text());
                List<INetUser> users = null;
                // A refusal (ok false) and a lobby in which FindLocalUser finds no local user both
                // count as being removed from the lobby.
                INetLobby info = (bool)answer["ok"] ? parse_lobby((JObject)answer["lobby"], out users) : null;
                if (info == null || MultiplayerUtil.FindLocalUser(users) == null)
                {
                    add_error(NetErrorType.UserGotBootedFromGameSession, "You are no longer in the lobby.", false);
                    m_connection = null;
                    yield break;
                }

                // Only a lobby that still holds the local user reaches the connection.
                c.Update(info, users);
            }
        }

        #endregion

        #region Lobby data

        /// <summary>
        /// Enums are written as their names and stage_cnt as a number; parse_lobby reads them back
        /// in the same forms.
        /// </summary>
        public static JObject MakeSessionConfig(NGMSessionConfigureParams p)
        {
            return new JObject
            {
                ["event_id"] = p.eventId.value,
                ["race_length"] = p.raceLength.ToString(),
                ["wear_factor"] = p.wearFactor.ToString(),
                ["flag_setting"] = p.flagSetting.ToString(),
                ["damage_mode"] = p.damageMode.ToString(),
                ["stage_cnt"] = p.stageCfg.stage_cnt
            };
        }

        /// <summary>
        /// A missing or unknown name leaves v at default(T), the enum's zero value, and raises no
        /// error.
        /// </summary>
        private static T parse_enum<T>(JObject o, string key) where T : struct
        {
            T v;
            Enum.TryParse((string)o[key], out v);
            return v;
        }

        /// <summary>
        /// Linear scan of the league's events; null when none has that id.
        /// </summary>
        private static IEventInfo find_event(LeagueType league, string event_id)
        {
            ILeagueDataProvider provider = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league);
            foreach (IEventInfo e in (IDataList<IEventInfo, EventId>)provider.eventList)
            {
                if (e.id.value == event_id)
                {
                    return e;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan of the league's personas; null when none has that id.
        /// </summary>
        private static IPersona find_persona(LeagueType league, string persona_id)
        {
            ILeagueDataProvider provider = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league);
            IPersonaList personas = provider.personaList;
            for (int i = 0; i < personas.Count; ++i)
            {
                if (personas[i].id.value == persona_id)
                {
                    return personas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The lobby and its users; ids the game data does not hold are left null.
        /// </summary>
        private INetLobby parse_lobby(JObject l, out List<INetUser> users)
        {
            JObject config = (JObject)l["config"];
            NetLobby info = new NetLobby();
            info.gameId = new NG.NetGameId((string)l["lobby_id"]);
            info.league = parse_enum<LeagueType>(config, "league");
            info.gameYear = (GameYearManager.GameYear)(int)config["game_year"];
            info.eventSetId = new EventSetId((int)config["event_set_id"]);
            info.raceLength = parse_enum<TrackSettingsConfig.RaceLengthType>(config, "race_length");
            info.wearFactor = parse_enum<TrackSettingsConfig.WearFactorType>(config, "wear_factor");
            info.flagSetting = parse_enum<TrackSettingsConfig.FlagSettingsType>(config, "flag_setting");
            info.damageMode = parse_enum<TrackSettingsConfig.DamageSettings>(config, "damage_mode");
            info.tournamentClass = parse_enum<TournamentClass>(config, "tournament_class");
            info.enableChat = (bool)config["enable_chat"];
            info.maxUsers = (int)config["max_users"];
            // Only the state "RACING" counts as a running race.
            info.isRaceRunning = (string)l["state"] == "RACING";
            info.raceCount = (int)l["race_count"];

            IEventInfo event_info = find_event(info.league, (string)config["event_id"]);
            // An event the league's data does not hold becomes NONE_EVENT_ID.
            info.eventId = event_info != null ? event_info.id : EventId.NONE_EVENT_ID;
            // Stages are built only for a known event with stage_cnt above 1, e.g. stage_cnt 3
            // builds stages from the event and its lap count for this race length, while 1 or 0
            // gives an empty configuration. The count's own value is not used beyond that.
            if (event_info != null && (int)config["stage_cnt"] > 1)
            {
                info.stageCfg = PhysType.StageConfiguration.CreateFromEventInfo(event_info, MultiplayerUtil.GetLapCount(event_info, info.raceLength));
            }
            else
            {
                info.stageCfg = PhysType.StageConfiguration.CreateEmpty();
            }

            users = new List<INetUser>();
            string host = (string)l["host_user_id"];
            foreach (JObject u in (JArray)l["users"])
            {
                string user_id = (string)u["user_id"];
                IPersona persona = find_persona(info.league, (string)u["persona_id"]);
                // Compared with the id from hello; before sign-in m_user_id is null and no user is
                // local.
                bool is_local = user_id == m_user_id;
                // The local user's persona comes from this machine's driver choice, not from the
                // server's persona_id; other users have null when their persona is not in the
                // league.
                NetUser user = new NetUser
                {
                    userId = user_id,
                    name = (string)u["name"],
                    isLocalUser = is_local,
                    isHost = user_id == host,
                    isVerifiedUser = (bool)u["verified"],
                    participantId = new ParticipantId(NET_PARTICIPANT_PREFIX + user_id),
                    personaId = is_local ? GSProxy.gameState.GetSelectedDrivers()[0].base_persona_id : (persona != null ? persona.id : null),
                    rollingPoints = (int)u["rolling_points"]
                };
                // Other users' own paint jobs are not sent, so their cars are their driver's
                // default car.
                if (is_local)
                {
                    user.appearanceId = GSProxy.gameState.GetSelectedDrivers()[0].appearance_id;
                }
                else if (persona != null)
                {
                    user.appearanceId = CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona.id);
                }
                users.Add(user);
                // If no user matches host_user_id, hostName stays null.
                if (user.isHost)
                {
                    info.hostName = user.name;
                }
            }
            // Counts every user in the answer, e.g. three entries give 3, whether or not their
            // personas were found.
            info.userCount = users.Count;

            return info;
        }

        #endregion

        #region Race

        /// <summary>
        /// True when the lobby's race has been started; the lobby and its users are kept as they
        /// are now for the race.
        /// </summary>
        public bool CacheRaceInfo()
        {
            // Returns false without touching an earlier snapshot.
            if (m_connection == null || !m_connection.GetInfo().isRaceRunning)
            {
                return false;
            }

            // Kept after the lobby is left, so the race can still build its grid from it.
            m_cached_info = m_connection.GetInfo();
            m_cached_users = m_connection.GetUsers();
            return true;
        }

        public INetLobby GetCachedGameInfo()
        {
            return m_cached_info;
        }

        public void ClearRaceInfoCache()
        {
            m_cached_info = null;
            m_cached_users = null;
        }

        public void SubmitLeaderboardData(TrackId track_id, LeagueType league, LeaderboardHelper.DrivingAidsMode driving_aids_mode, float fastest_lap_time, bool fastest_lap_allowed)
        {
            // Sent even when the lap isn't allowed for the fastest lap; GetLeaderboard filters
            // those out.
            Send("submit_leaderboard", new JObject
            {
                ["track_id"] = track_id.ToString(),
                ["league"] = league.ToString(),
                ["aids_mode"] = driving_aids_mode.ToString(),
                ["lap_time"] = fastest_lap_time,
                ["fastest_lap_allowed"] = fastest_lap_allowed
            });
        }

        /// <summary>
        /// Laps sent as not allowed for the fastest lap do not count.
        /// </summary>
        public IEnumerator GetLeaderboard(TrackId track_id, LeagueType league, LeaderboardHelper.DrivingAidsMode driving_aids_mode)
        {
            ProductiveCoroutine<JObject> call = new ProductiveCoroutine<JObject>(Call("leaderboard", new JObject
            {
                ["track_id"] = track_id.ToString(),
                ["league"] = league.ToString(),
                ["aids_mode"] = driving_aids_mode.ToString()
            }));
            yield return call;
            if (!call.HasValue())
            {
                yield break;
            }

            // Keeps each user's best allowed lap, e.g. laps of 61.2 and 60.8 for one user leave
            // 60.8, with the name from that entry. An equal time keeps the earlier entry.
            Dictionary<string, NetLeaderboardEntry> best = new Dictionary<string, NetLeaderboardEntry>();
            foreach (JObject e in (JArray)call.Value()["entries"])
            {
                if (!(bool)e["fastest_lap_allowed"])
                {
                    continue;
                }
                string user_id = (string)e["user_id"];
                float lap_time = (float)e["lap_time"];
                NetLeaderboardEntry entry;
                if (!best.TryGetValue(user_id, out entry) || lap_time < entry.lapTime)
                {
                    best[user_id] = new NetLeaderboardEntry((string)e["name"], lap_time);
                }
            }

            List<NetLeaderboardEntry> entries = new List<NetLeaderboardEntry>(best.Values);
            // Fastest first; List.Sort is not stable, so equal times may come in any order.
            entries.Sort((a, b) => a.lapTime.CompareTo(b.lapTime));
            yield return entries;
        }

        /// <summary>
        /// Lobby members' own car appearances are not shared, so none is known.
        /// </summary>
        public ICarAppearance GetCarAppearance(CarAppearanceId id)
        {
            return null;
        }

        /// <summary>
        /// One car per lobby user, in the lobby's order: the local user's is the player's car with
        /// the player's driver (their own driver or one of the series'); another user's is the
        /// series driver they chose (a user racing their own driver, whose data is not sent, has
        /// none).
        /// </summary>
        public List<CarEntry> GetCarList()
        {
            List<CarEntry> cars = new List<CarEntry>();
            // The race snapshot comes before the live lobby, so the grid stays as it was when the
            // race was cached. With neither, the list is empty.
            IList<INetUser> users = m_cached_users != null ? m_cached_users : (m_connection != null ? m_connection.GetUsers() : null);
            if (users == null)
            {
                return cars;
            }

            IPersonaList league_personas = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueDataProvider().personaList;
            foreach (INetUser u in users)
            {
                if (u.isLocalUser)
                {
                    // The local user always takes player slot 0's persona as the player car,
                    // whichever driver was picked.
                    PersonaId player_id = ChampionshipPersonaList.GetPlayerPersonaId(0);
                    cars.Add(new PlayerCarEntry(GetPersonaList().GetById(player_id), new CarPassport(player_id, u.participantId, u.appearanceId), 0));
                }
                else if (u.personaId != null && league_personas.ContainsId(u.personaId))
                {
                    cars.Add(new CarEntry(league_personas.GetById(u.personaId), new CarPassport(u.personaId, u.participantId, u.appearanceId)));
                }
            }

            return cars;
        }

        /// <summary>
        /// The personas of a lobby race are those of the multiplayer game state's driver choice:
        /// the player's driver first, as the player's persona, then the series' other drivers.
        /// </summary>
        public IPersonaList GetPersonaList()
        {
            return GSProxy.gameState.GetSelectedDrivers() as IPersonaList;
        }

        #endregion
    }
}
