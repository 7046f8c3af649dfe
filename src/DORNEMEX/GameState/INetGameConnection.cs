using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The user's place in a lobby. The lobby and its users are refreshed from the game server
    /// while the connection lasts; coroutines here must be run to the end.
    /// </summary>
    public interface INetGameConnection
    {
        INetLobby GetInfo();
        IList<INetUser> GetUsers();

        bool IsHost();

        /// <summary>
        /// Host only: sets the lobby's next race.
        /// </summary>
        void ConfigureSession(NGMSessionConfigureParams p);

        /// <summary>
        /// Coroutine; host only: starts the lobby's race for every user.
        /// </summary>
        IEnumerator StartRace();

        /// <summary>
        /// Coroutine: the local user's rolling season total.
        /// </summary>
        IEnumerator SetRollingPoints(int points);

        /// <summary>
        /// Coroutine: invites the platform users into the lobby.
        /// </summary>
        IEnumerator InviteABunchOfPeople(string[] platform_user_ids);

        void SubmitLapTime(float lap_time, int clean_rating);
        void SubmitRaceTime(float race_time, int laps_down, int place);
    }
}
