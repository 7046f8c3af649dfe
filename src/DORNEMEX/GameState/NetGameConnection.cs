/*
 * Turns the lobby calls of the interface into named requests to the net game model, each carrying
 * the lobby id plus its own fields. Settings and lap and race results go out through Send;
 * starting a race and setting points go through RequestLobbyUpdate with this connection;
 * invitations go through Call. The last three are coroutines that yield what the model returns.
 * Update replaces the lobby info and the user list in one step.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The local user's place in one lobby of the game server. The net game model refreshes the
    /// lobby and its users while this is its connection.
    /// </summary>
    public class NetGameConnection : INetGameConnection
    {
        private readonly NetGameModel m_model;
        private readonly string m_lobby_id;
        private INetLobby m_info;
        private List<INetUser> m_users;

        public NetGameConnection(NetGameModel model, string lobby_id, INetLobby info, List<INetUser> users)
        {
            m_model = model;
            m_lobby_id = lobby_id;
            // Goes through Update so that the constructor and later refreshes set the same two
            // fields.
            Update(info, users);
        }

        public string lobbyId
        {
            get { return m_lobby_id; }
        }

        public void Update(INetLobby info, List<INetUser> users)
        {
            m_info = info;
            m_users = users;
        }

        public INetLobby GetInfo()
        {
            return m_info;
        }

        public IList<INetUser> GetUsers()
        {
            return m_users;
        }

        /// <summary>
        /// The first user marked as local decides; with no local user in the list, the connection
        /// counts as not the host.
        /// </summary>
        public bool IsHost()
        {
            foreach (INetUser u in m_users)
            {
                if (u.isLocalUser)
                {
                    return u.isHost;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new object on each call, so fields that one request adds never reach another.
        /// </summary>
        private JObject lobby_args()
        {
            return new JObject { ["lobby_id"] = m_lobby_id };
        }

        /// <summary>
        /// The lobby shows the new settings from its next refresh on.
        /// </summary>
        public void ConfigureSession(NGMSessionConfigureParams p)
        {
            JObject args = lobby_args();
            args["config"] = NetGameModel.MakeSessionConfig(p);
            m_model.Send("configure", args);
        }

        public IEnumerator StartRace()
        {
            // Hands this connection to RequestLobbyUpdate along with the request name and
            // arguments.
            yield return m_model.RequestLobbyUpdate(this, "start_race", lobby_args());
        }

        public IEnumerator SetRollingPoints(int points)
        {
            JObject args = lobby_args();
            args["points"] = points;
            yield return m_model.RequestLobbyUpdate(this, "set_rolling_points", args);
        }

        public IEnumerator InviteABunchOfPeople(string[] platform_user_ids)
        {
            JObject args = lobby_args();
            // The ids go as a JSON array in the order given.
            args["platform_user_ids"] = new JArray(platform_user_ids);
            yield return m_model.Call("invite", args);
        }

        public void SubmitLapTime(float lap_time, int clean_rating)
        {
            JObject args = lobby_args();
            args["lap_time"] = lap_time;
            args["clean_rating"] = clean_rating;
            m_model.Send("submit_lap", args);
        }

        public void SubmitRaceTime(float race_time, int laps_down, int place)
        {
            JObject args = lobby_args();
            args["race_time"] = race_time;
            args["laps_down"] = laps_down;
            args["place"] = place;
            m_model.Send("submit_race", args);
        }
    }
}
