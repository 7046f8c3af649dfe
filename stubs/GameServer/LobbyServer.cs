// Stand-in for the game's multiplayer server (not rebuilt here): a plain lobby server on a socket
// of this machine. Users sign in, list, create and join lobbies, the host sets the lobby's race
// and starts it, and each user sends race and lap times, rolling season points and leaderboard
// times. Tournaments are whatever the host or a test adds with AddTournament.
//
// Protocol: one JSON object a line each way. A request {"id": n, "op": "...", ...} gets the answer
// {"id": n, "ok": true, ...} or {"id": n, "ok": false, "error": "..."}. A lobby is
// {"lobby_id", "host_user_id", "state": "OPEN"|"RACING", "race_count", "config": {...},
// "users": [{"user_id", "name", "verified", "persona_id", "appearance_id", "rolling_points",
// "finished"}]}; the config is the game's own, kept as given, but for "league", "game_year" and
// "max_users", which the server reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class LobbyServer : IDisposable
    {
        private class User
        {
            public string user_id;
            public string name;
            public string platform_user_id;
            public bool verified;
        }

        private class Member
        {
            public User user;
            public string persona_id;
            public string appearance_id;
            public int rolling_points;
            public bool finished;
            public float race_time;
            public float best_lap;
        }

        private class Lobby
        {
            public string lobby_id;
            public string host_user_id;
            public string state = "OPEN";
            public int race_count;
            public JsonObject config;
            public readonly List<Member> members = new List<Member>();
        }

        private readonly object m_lock = new object();
        private readonly TcpListener m_listener;
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private readonly Dictionary<string, Lobby> m_lobbies = new Dictionary<string, Lobby>();
        private readonly Dictionary<string, JsonObject> m_tournaments = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, List<string>> m_invitations = new Dictionary<string, List<string>>();
        private readonly List<JsonObject> m_leaderboard = new List<JsonObject>();
        private int m_next_user = 1;
        private int m_next_lobby = 1;
        private int m_next_invitation = 1;
        private Thread m_accept_thread;
        private volatile bool m_running;

        /// <summary>
        /// Port 0 takes any free port; Port tells which once started.
        /// </summary>
        public LobbyServer(int port = 0) : this(IPAddress.Loopback, port)
        {
        }

        public LobbyServer(IPAddress address, int port)
        {
            m_listener = new TcpListener(address, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public int LobbyCount
        {
            get { lock (m_lock) { return m_lobbies.Count; } }
        }

        /// <summary>
        /// A tournament the server runs; its event info is sent as given to the game.
        /// </summary>
        public void AddTournament(string tournament_id, string league, JsonObject event_info)
        {
            lock (m_lock)
            {
                JsonObject t = new JsonObject { ["tournament_id"] = tournament_id, ["league"] = league, ["event_info"] = event_info };
                m_tournaments[tournament_id] = t;
            }
        }

        public void Start()
        {
            m_listener.Start();
            m_running = true;
            m_accept_thread = new Thread(accept_loop) { IsBackground = true, Name = "LobbyServer" };
            m_accept_thread.Start();
        }

        public void Stop()
        {
            if (!m_running)
            {
                return;
            }
            m_running = false;
            m_listener.Stop();
            lock (m_lock)
            {
                foreach (TcpClient c in m_clients)
                {
                    c.Close();
                }
                m_clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void accept_loop()
        {
            while (m_running)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (m_lock)
                {
                    m_clients.Add(client);
                }
                new Thread(() => serve(client)) { IsBackground = true, Name = "LobbyServer client" }.Start();
            }
        }

        private void serve(TcpClient client)
        {
            User user = null;
            try
            {
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        JsonObject answer;
                        JsonObject request = null;
                        try
                        {
                            request = (JsonObject)JsonNode.Parse(line);
                            lock (m_lock)
                            {
                                answer = handle(request, ref user);
                            }
                        }
                        catch (Exception e)
                        {
                            answer = fail(e.Message);
                        }
                        answer["id"] = request != null && request["id"] != null ? request["id"].DeepClone() : null;
                        writer.WriteLine(answer.ToJsonString());
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (m_lock)
                {
                    if (user != null)
                    {
                        foreach (Lobby l in new List<Lobby>(m_lobbies.Values))
                        {
                            remove_member(l, user.user_id);
                        }
                    }
                    m_clients.Remove(client);
                }
                client.Close();
            }
        }

        private static JsonObject ok()
        {
            return new JsonObject { ["ok"] = true };
        }

        private static JsonObject fail(string error)
        {
            return new JsonObject { ["ok"] = false, ["error"] = error };
        }

        private static string str(JsonObject o, string key)
        {
            return o[key] == null ? null : o[key].ToString();
        }

        private JsonObject handle(JsonObject r, ref User user)
        {
            string op = str(r, "op");
            if (op == "hello")
            {
                user = new User
                {
                    user_id = "user" + m_next_user++,
                    name = str(r, "name"),
                    platform_user_id = str(r, "platform_user_id"),
                    verified = r["verified"] != null && (bool)r["verified"]
                };
                JsonObject a = ok();
                a["user_id"] = user.user_id;
                JsonArray tournaments = new JsonArray();
                foreach (JsonObject t in m_tournaments.Values)
                {
                    tournaments.Add(new JsonObject { ["tournament_id"] = t["tournament_id"].DeepClone(), ["league"] = t["league"].DeepClone() });
                }
                a["tournaments"] = tournaments;
                return a;
            }
            if (user == null)
            {
                return fail("Not signed in.");
            }

            Lobby lobby = null;
            string lobby_id = str(r, "lobby_id");
            if (lobby_id != null && !m_lobbies.TryGetValue(lobby_id, out lobby))
            {
                return fail("No such lobby.");
            }

            switch (op)
            {
            case "list_lobbies":
                {
                    string league = str(r, "league");
                    string year = str(r, "game_year");
                    JsonArray list = new JsonArray();
                    foreach (Lobby l in m_lobbies.Values)
                    {
                        if ((league == null || str(l.config, "league") == league) && (year == null || str(l.config, "game_year") == year))
                        {
                            list.Add(to_json(l));
                        }
                    }
                    JsonObject a = ok();
                    a["lobbies"] = list;
                    return a;
                }
            case "create_lobby":
                {
                    lobby = new Lobby { lobby_id = "lobby" + m_next_lobby++, host_user_id = user.user_id, config = (JsonObject)r["config"].DeepClone() };
                    m_lobbies[lobby.lobby_id] = lobby;
                    lobby.members.Add(new Member { user = user, persona_id = str(r, "persona_id"), appearance_id = str(r, "appearance_id") });
                    return with_lobby(lobby);
                }
            case "join_lobby":
                {
                    if (find_member(lobby, user.user_id) == null)
                    {
                        int max = lobby.config["max_users"] == null ? int.MaxValue : (int)lobby.config["max_users"];
                        if (lobby.members.Count >= max)
                        {
                            return fail("The lobby is full.");
                        }
                        lobby.members.Add(new Member { user = user, persona_id = str(r, "persona_id"), appearance_id = str(r, "appearance_id") });
                    }
                    return with_lobby(lobby);
                }
            case "get_lobby":
                return with_lobby(lobby);
            case "leave_lobby":
                remove_member(lobby, user.user_id);
                return ok();
            case "configure":
                if (lobby.host_user_id != user.user_id)
                {
                    return fail("Only the host sets the lobby's race.");
                }
                foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)r["config"])
                {
                    lobby.config[kv.Key] = kv.Value == null ? null : kv.Value.DeepClone();
                }
                return with_lobby(lobby);
            case "start_race":
                if (lobby.host_user_id != user.user_id)
                {
                    return fail("Only the host starts the race.");
                }
                lobby.state = "RACING";
                lobby.race_count++;
                foreach (Member m in lobby.members)
                {
                    m.finished = false;
                }
                return with_lobby(lobby);
            case "submit_lap":
                {
                    Member m = find_member(lobby, user.user_id);
                    float lap = (float)r["lap_time"];
                    if (m != null && (m.best_lap <= 0 || lap < m.best_lap))
                    {
                        m.best_lap = lap;
                    }
                    return ok();
                }
            case "submit_race":
                {
                    Member m = find_member(lobby, user.user_id);
                    if (m != null)
                    {
                        m.finished = true;
                        m.race_time = (float)r["race_time"];
                    }
                    end_race_when_all_finished(lobby);
                    return ok();
                }
            case "set_rolling_points":
                {
                    Member m = find_member(lobby, user.user_id);
                    if (m != null)
                    {
                        m.rolling_points = (int)r["points"];
                    }
                    return with_lobby(lobby);
                }
            case "invite":
                foreach (JsonNode n in (JsonArray)r["platform_user_ids"])
                {
                    string id = n.ToString();
                    if (!m_invitations.ContainsKey(id))
                    {
                        m_invitations[id] = new List<string>();
                    }
                    m_invitations[id].Add("invitation" + m_next_invitation++ + ":" + lobby.lobby_id);
                }
                return ok();
            case "consume_invitation":
                if (user.platform_user_id != null && m_invitations.ContainsKey(user.platform_user_id))
                {
                    m_invitations[user.platform_user_id].Remove(str(r, "invitation_id"));
                }
                return ok();
            case "tournament_info":
                {
                    JsonObject a = ok();
                    JsonObject t;
                    string id = str(r, "tournament_id");
                    a["event_info"] = id != null && m_tournaments.TryGetValue(id, out t) ? t["event_info"].DeepClone() : null;
                    return a;
                }
            case "submit_leaderboard":
                {
                    JsonObject entry = (JsonObject)r.DeepClone();
                    entry.Remove("id");
                    entry.Remove("op");
                    entry["user_id"] = user.user_id;
                    entry["name"] = user.name;
                    m_leaderboard.Add(entry);
                    return ok();
                }
            case "leaderboard":
                {
                    JsonArray list = new JsonArray();
                    foreach (JsonObject e in m_leaderboard)
                    {
                        if (str(e, "track_id") == str(r, "track_id") && str(e, "league") == str(r, "league") && str(e, "aids_mode") == str(r, "aids_mode"))
                        {
                            list.Add(e.DeepClone());
                        }
                    }
                    JsonObject a = ok();
                    a["entries"] = list;
                    return a;
                }
            }
            return fail("Unknown request " + op + ".");
        }

        private JsonObject with_lobby(Lobby lobby)
        {
            JsonObject a = ok();
            a["lobby"] = to_json(lobby);
            return a;
        }

        private static Member find_member(Lobby lobby, string user_id)
        {
            return lobby.members.Find(m => m.user.user_id == user_id);
        }

        /// <summary>
        /// The race is over once every user still in the lobby has sent a race time.
        /// </summary>
        private static void end_race_when_all_finished(Lobby lobby)
        {
            if (lobby.state == "RACING" && lobby.members.TrueForAll(m => m.finished))
            {
                lobby.state = "OPEN";
            }
        }

        /// <summary>
        /// An empty lobby is closed; a lobby that loses its host gets the next user as host.
        /// </summary>
        private void remove_member(Lobby lobby, string user_id)
        {
            lobby.members.RemoveAll(m => m.user.user_id == user_id);
            if (lobby.members.Count == 0)
            {
                m_lobbies.Remove(lobby.lobby_id);
                return;
            }
            if (lobby.host_user_id == user_id)
            {
                lobby.host_user_id = lobby.members[0].user.user_id;
            }
            end_race_when_all_finished(lobby);
        }

        private static JsonObject to_json(Lobby lobby)
        {
            JsonArray users = new JsonArray();
            foreach (Member m in lobby.members)
            {
                users.Add(new JsonObject
                {
                    ["user_id"] = m.user.user_id,
                    ["name"] = m.user.name,
                    ["platform_user_id"] = m.user.platform_user_id,
                    ["verified"] = m.user.verified,
                    ["persona_id"] = m.persona_id,
                    ["appearance_id"] = m.appearance_id,
                    ["rolling_points"] = m.rolling_points,
                    ["finished"] = m.finished,
                    ["race_time"] = m.race_time,
                    ["best_lap"] = m.best_lap
                });
            }
            return new JsonObject
            {
                ["lobby_id"] = lobby.lobby_id,
                ["host_user_id"] = lobby.host_user_id,
                ["state"] = lobby.state,
                ["race_count"] = lobby.race_count,
                ["config"] = lobby.config.DeepClone(),
                ["users"] = users
            };
        }
    }
}
