using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Online multiplayer from the main menu against the game server stand-in on this machine:
    /// the connection, the lobby choices, the host's and a joiner's part, the race the lobby
    /// starts, and a lost connection. Other users are test clients of the same server.
    /// </summary>
    [Collection("Player")]
    public class MultiplayerTests : IDisposable
    {
        private readonly LobbyServer m_server = new LobbyServer(0);
        private readonly int m_old_port = NetGameModel.ServerPort;

        public MultiplayerTests()
        {
            m_server.Start();
            NetGameModel.ServerPort = m_server.Port;
        }

        public void Dispose()
        {
            m_server.Stop();
            NetGameModel.ServerPort = m_old_port;
        }

        /// <summary>
        /// The key once the game has taken its answers from the server, then a key's time and the
        /// answers to what the key asked.
        /// </summary>
        private static void key(KeyCode k)
        {
            answers();
            Boot.Press(k);
            answers();
        }

        /// <summary>
        /// Until the game has the server's answers and has taken them: a few frames in a row with
        /// no answer awaited, however long the answers take in real time.
        /// </summary>
        private static void answers()
        {
            for (int quiet = 0; quiet < 3; )
            {
                quiet = WebAPI.WWWResult.AnyWaiting ? 0 : quiet + 1;
                Player.Frame();
            }
        }

        /// <summary>
        /// Until the screen is up and past its transition.
        /// </summary>
        private static void wait_for(string screen)
        {
            Boot.RunUntil(() => Screens.IsOpen(screen), 3000);
            Boot.Frames(45);
        }

        /// <summary>Main menu to the multiplayer home tab, connected.</summary>
        private static void enter_multiplayer()
        {
            Boot.Frames(30);
            Boot.Press(KeyCode.RightArrow, KeyCode.Return);
            wait_for("Multiplayer_Home");
        }

        private static void to_lobby_select()
        {
            key(KeyCode.Return);
            wait_for("Multiplayer_MachLobbySelect");
            answers();
        }

        private static DORNEMEXOptionsHub race_entered_after(DORNEMEXOptionsHub before)
        {
            Boot.RunUntil(() => DORNEMEXOptionsHub.GetGlobal() != before, 3000);
            return DORNEMEXOptionsHub.GetGlobal();
        }

        [Fact]
        public void MultiplayerConnectsCreatesALobbyAndEntersItsRace()
        {
            Boot.Start();
            enter_multiplayer();
            Assert.Contains("Player", Screens.Texts("Multiplayer_Home"));

            to_lobby_select();
            Assert.Contains("No lobbies found. Create one, or look again.", Screens.Texts("Multiplayer_MachLobbySelect"));

            key(KeyCode.X);
            wait_for("Multiplayer_MachCreateLobby");
            key(KeyCode.Return);
            wait_for("Multiplayer_MachLobbyViewer");

            Assert.Equal(1, m_server.LobbyCount);
            INetGameConnection conn = GSProxy.gameState.GetNetGameModel().Connection();
            Assert.True(conn.IsHost());
            Assert.Contains("Player's Lobby", Screens.Texts("Multiplayer_MachLobbyViewer"));
            Assert.Contains("Start Race", Screens.Texts("Multiplayer_MachLobbyViewer"));

            EventId event_id = conn.GetInfo().eventId;
            DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
            key(KeyCode.Return);
            hub = race_entered_after(hub);

            Assert.Equal(event_id, hub.GetEventInfo().id);
            using (OtherUser watcher = new OtherUser(m_server.Port, "Watcher"))
            {
                JObject lobby = (JObject)watcher.Call("list_lobbies")["lobbies"][0];
                Assert.Equal(1, (int)lobby["race_count"]);
            }
        }

        private static string overlay()
        {
            OverlaySys os = OverlaySys.GetGlobal();
            return os == null || os.GetCurrentOverlay() == null ? null : os.GetCurrentOverlay().GetName();
        }

        /// <summary>
        /// The race day's sessions with the keys a user presses: practice and qualifying skipped
        /// (Y), the race started (Return) and raced to its end, the results passed and the track
        /// left (Return).
        /// </summary>
        private static void race_to_the_end()
        {
            string[] overlays = { "RaceDayPractice", "RaceDayQualify", "RaceDayRace", "RaceResults", "EventOver" };
            KeyCode[] keys = { KeyCode.Y, KeyCode.Y, KeyCode.Return, KeyCode.Return, KeyCode.Return };
            for (int i = 0; i < overlays.Length; ++i)
            {
                Boot.RunUntil(() => overlay() == overlays[i], 6000);
                Boot.Frames(30);
                Player.PressKey(keys[i]);
            }
        }

        /// <summary>
        /// After a race with a result: the rolling season update, then the lobby.
        /// </summary>
        private static void back_in_the_lobby()
        {
            Boot.RunUntil(() => Screens.IsOpen("Multiplayer_RollingSeasonUpdate"), 3000);
            Boot.RunUntil(() => !Screens.IsOpen("Multiplayer_RollingSeasonUpdate") && Screens.IsOpen("Multiplayer_MachLobbyViewer"), 3000);
            Boot.Frames(45);
        }

        /// <summary>
        /// The host's race ends in the lobby: the user's result goes to the server, the rolling
        /// season shows the points, the lobby is open again on the next track of its set, and the
        /// user's points are there for the others.
        /// </summary>
        [Fact]
        public void AfterTheRaceTheRollingSeasonUpdatesAndTheLobbyMovesOn()
        {
            Boot.Start();
            enter_multiplayer();
            to_lobby_select();
            key(KeyCode.X);
            wait_for("Multiplayer_MachCreateLobby");
            key(KeyCode.Return);
            wait_for("Multiplayer_MachLobbyViewer");
            INetLobby before = GSProxy.gameState.GetNetGameModel().Connection().GetInfo();
            string track = EventListUtil.GetEventInfo(before.eventId).track.trackName;

            key(KeyCode.Return);
            race_to_the_end();
            wait_for("Multiplayer_RollingSeasonUpdate");
            Assert.Equal(new[] { "Player", "+40", "1st", track }, Screens.Texts("Multiplayer_RollingSeasonUpdate"));

            back_in_the_lobby();
            Boot.RunUntil(() => Screens.Texts("Multiplayer_MachLobbyViewer").Contains("Start Race"), 3000);
            INetLobby after = GSProxy.gameState.GetNetGameModel().Connection().GetInfo();
            Assert.Equal(1, after.raceCount);
            Assert.NotEqual(before.eventId, after.eventId);
            using (OtherUser watcher = new OtherUser(m_server.Port, "Watcher"))
            {
                JObject lobby = (JObject)watcher.Call("list_lobbies")["lobbies"][0];
                Assert.Equal("OPEN", (string)lobby["state"]);
                Assert.Equal(40, (int)lobby["users"][0]["rolling_points"]);
            }
        }

        /// <summary>
        /// The lobby list: other users' lobbies listed, a full one not joinable, back to the home
        /// tab, a new lobby seen after looking again, and a join that enters the lobby.
        /// </summary>
        [Fact]
        public void TheLobbyListListsJoinsAndGoesBack()
        {
            Boot.Start();
            using (OtherUser rival = new OtherUser(m_server.Port, "Rival"))
            using (OtherUser full = new OtherUser(m_server.Port, "Crowd"))
            {
                full.CreateLobby(1);
                enter_multiplayer();
                to_lobby_select();
                Assert.Contains("Crowd", Screens.Texts("Multiplayer_MachLobbySelect"));

                key(KeyCode.Return);
                wait_for("MachPopup");
                Assert.Contains("This lobby has no room left.", Screens.Texts("MachPopup"));
                key(KeyCode.Return);
                Boot.RunUntil(() => !Screens.IsOpen("MachPopup"), 600);

                key(KeyCode.Escape);
                wait_for("Multiplayer_Home");
                Assert.False(Screens.IsOpen("Multiplayer_MachLobbySelect"));

                to_lobby_select();
                string lobby_id = rival.CreateLobby(16);
                key(KeyCode.Y);
                Assert.Contains("Rival", Screens.Texts("Multiplayer_MachLobbySelect"));

                key(KeyCode.DownArrow);
                key(KeyCode.Return);
                wait_for("Multiplayer_MachLobbyViewer");
                Assert.Equal(lobby_id, GSProxy.gameState.GetNetGameModel().Connection().GetInfo().gameId.value);
                Assert.Equal(2, ((JArray)rival.Call("get_lobby", lobby_id)["lobby"]["users"]).Count);
            }
        }

        /// <summary>
        /// A joiner waits for the host and can't start the race; the host's start takes them to
        /// it; back in the lobby the race runs on until every user has finished; when the host
        /// leaves, the joiner becomes the host and starts the next race.
        /// </summary>
        [Fact]
        public void OnlyTheHostStartsTheRaceAndAJoinerTakesOverWhenTheHostLeaves()
        {
            Boot.Start();
            using (OtherUser rival = new OtherUser(m_server.Port, "Rival"))
            using (OtherUser watcher = new OtherUser(m_server.Port, "Watcher"))
            {
                string lobby_id = rival.CreateLobby(16);
                enter_multiplayer();
                to_lobby_select();
                key(KeyCode.Return);
                wait_for("Multiplayer_MachLobbyViewer");

                Assert.Contains("Waiting for the host to start the race.", Screens.Texts("Multiplayer_MachLobbyViewer"));
                Assert.DoesNotContain("Start Race", Screens.Texts("Multiplayer_MachLobbyViewer"));
                key(KeyCode.Return);
                Assert.Equal(0, (int)watcher.Call("get_lobby", lobby_id)["lobby"]["race_count"]);

                rival.Call("start_race", lobby_id);
                race_to_the_end();
                back_in_the_lobby();
                Assert.Contains("A race is under way. You will race in the next one.", Screens.Texts("Multiplayer_MachLobbyViewer"));
                rival.Call("submit_race", new JObject { ["lobby_id"] = lobby_id, ["race_time"] = 100f });
                Boot.RunUntil(() => Screens.Texts("Multiplayer_MachLobbyViewer").Contains("Waiting for the host to start the race."), 3000);

                rival.Call("leave_lobby", lobby_id);
                Boot.RunUntil(() => Screens.Texts("Multiplayer_MachLobbyViewer").Contains("Start Race"), 3000);
                Assert.True(GSProxy.gameState.GetNetGameModel().Connection().IsHost());
                Assert.Contains("Player's Lobby", Screens.Texts("Multiplayer_MachLobbyViewer"));

                DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
                key(KeyCode.Return);
                race_entered_after(hub);
                Assert.Equal(2, (int)watcher.Call("get_lobby", lobby_id)["lobby"]["race_count"]);
            }
        }

        [Fact]
        public void ALostConnectionIsToldAndEndsMultiplayer()
        {
            Boot.Start();
            enter_multiplayer();
            to_lobby_select();
            key(KeyCode.X);
            wait_for("Multiplayer_MachCreateLobby");
            key(KeyCode.Return);
            wait_for("Multiplayer_MachLobbyViewer");

            m_server.Stop();
            wait_for("MachPopup");
            Assert.Contains("Lost the connection to the game server.", Screens.Texts("MachPopup"));
            Boot.Press(KeyCode.Return);
            Boot.RunUntil(() => Screens.IsOpen("Common_GridMainMenu") && !Screens.IsOpen("Multiplayer_MachLobbyViewer"), 3000);
        }

        /// <summary>
        /// A lobby of the National Series keeps to its series' tracks: after the race the host's
        /// lobby is on the series' next track, right arrow moves to the one after, and the race
        /// is entered there.
        /// </summary>
        [Fact]
        public void ANationalSeriesLobbyMovesOnToItsOwnTracks()
        {
            Boot.Start();
            enter_multiplayer();
            to_lobby_select();
            key(KeyCode.X);
            wait_for("Multiplayer_MachCreateLobby");
            key(KeyCode.RightArrow);
            key(KeyCode.Return);
            wait_for("Multiplayer_MachLobbyViewer");
            INetGameConnection conn = GSProxy.gameState.GetNetGameModel().Connection();
            Assert.Equal(LeagueType.XFINITY, conn.GetInfo().league);
            IEventSet set = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(LeagueType.XFINITY).multiplayerEventSets[0];
            System.Collections.Generic.List<IEventInfo> events = DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby.Multiplayer_MachCreateLobbyHandler.GetUnlockedEvents(set);
            Assert.Equal(events[0].id, conn.GetInfo().eventId);

            key(KeyCode.Return);
            race_to_the_end();
            back_in_the_lobby();
            Boot.RunUntil(() => conn.GetInfo().eventId != events[0].id, 3000);
            Assert.Equal(events[1].id, conn.GetInfo().eventId);

            key(KeyCode.RightArrow);
            Boot.RunUntil(() => conn.GetInfo().eventId != events[1].id, 3000);
            Assert.Equal(events[2].id, conn.GetInfo().eventId);
            DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
            key(KeyCode.Return);
            Assert.Equal(events[2].id, race_entered_after(hub).GetEventInfo().id);
        }

        /// <summary>
        /// Another game on the same server, speaking its protocol (one JSON line each way).
        /// </summary>
        private class OtherUser : IDisposable
        {
            private readonly TcpClient m_tcp;
            private readonly StreamReader m_reader;
            private readonly StreamWriter m_writer;
            private int m_next_id = 1;

            public OtherUser(int port, string name)
            {
                m_tcp = new TcpClient("localhost", port);
                m_reader = new StreamReader(m_tcp.GetStream(), new UTF8Encoding(false));
                m_writer = new StreamWriter(m_tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                Call("hello", new JObject { ["name"] = name, ["platform_user_id"] = name, ["verified"] = false });
            }

            public JObject Call(string op, string lobby_id)
            {
                return Call(op, new JObject { ["lobby_id"] = lobby_id });
            }

            public JObject Call(string op, JObject args = null)
            {
                args = args ?? new JObject();
                args["id"] = m_next_id++;
                args["op"] = op;
                m_writer.WriteLine(args.ToString(Newtonsoft.Json.Formatting.None));
                JObject answer = JObject.Parse(m_reader.ReadLine());
                Assert.True((bool)answer["ok"], (string)answer["error"]);
                return answer;
            }

            /// <summary>
            /// A public lobby of the Cup series on its first multiplayer track, as the game makes
            /// it; the user drives the series' second driver.
            /// </summary>
            public string CreateLobby(int max_users)
            {
                ILeagueDataProvider cup = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(LeagueType.CUP);
                IEventSet set = cup.multiplayerEventSets[0];
                NGMSessionConfigureParams session = new NGMSessionConfigureParams();
                session.eventId = set.eventList[0].id;
                session.raceLength = GSProxy.MULTIPLAYER_RACE_LENGTH_DEFAULT;
                session.wearFactor = GSProxy.MULTIPLAYER_TIRE_WEAR_DEFAULT;
                session.flagSetting = TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
                session.damageMode = TrackSettingsConfig.DamageSettings.NO_DAMAGE;
                session.stageCfg = PhysType.StageConfiguration.CreateEmpty();
                JObject config = NetGameModel.MakeSessionConfig(session);
                config["league"] = LeagueType.CUP.ToString();
                config["game_year"] = (int)LazySingleton<GameYearManager>.Instance.GetCurrentYear();
                config["event_set_id"] = set.id.value;
                config["tournament_class"] = TournamentClass.Invalid.ToString();
                config["max_users"] = max_users;
                config["enable_chat"] = false;
                JObject answer = Call("create_lobby", new JObject
                {
                    ["config"] = config,
                    ["persona_id"] = cup.personaList[1].id.value,
                    ["appearance_id"] = string.Empty
                });
                return (string)answer["lobby"]["lobby_id"];
            }

            public void Dispose()
            {
                m_tcp.Close();
            }
        }
    }
}
