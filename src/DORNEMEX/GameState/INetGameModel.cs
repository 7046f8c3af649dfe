using System.Collections;
using System.Collections.Generic;
using DORNEMEX.CarManager;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The multiplayer side of a game state: the connection to the game server, lobbies and
    /// invitations, the queue of network errors, and the cars and personas of the lobby's race.
    /// Coroutines here must be run to the end; those that produce a value yield it.
    /// </summary>
    public interface INetGameModel
    {
        /// <summary>
        /// Coroutine; runs when multiplayer is entered, before any other call.
        /// </summary>
        IEnumerator Init();

        /// <summary>
        /// Ends the session when multiplayer is left.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Coroutine: connects to the game server and signs the user in; a failure is queued as
        /// an error and leaves IsConnected false.
        /// </summary>
        IEnumerator Connect();

        bool IsConnected();

        /// <summary>
        /// The lobby connection, or null while not in a lobby.
        /// </summary>
        INetGameConnection Connection();

        /// <summary>
        /// Coroutine; yields the List of INetLobby of the current game year, of the given league
        /// unless it is LeagueType.MAX.
        /// </summary>
        IEnumerator GetLobbyList(LeagueType league_filter);

        /// <summary>
        /// Coroutine; on success Connection() is the new lobby, with the user as its host.
        /// </summary>
        IEnumerator CreateLobby(NGMCreateLobbyParams p);

        /// <summary>
        /// Leaves the lobby; Connection() is null from then on.
        /// </summary>
        void LeaveLobby();

        bool HasError();

        /// <summary>
        /// The oldest error not yet consumed, or null.
        /// </summary>
        INetError PeekError();

        void ConsumeError();
        void NotifyErrorDialogHasBeenShown();

        string GetTournamentIdForLeague(LeagueType league);

        /// <summary>
        /// Coroutine; yields the tournament's WebAPI.Responses.TRNEventInfoResponse.
        /// </summary>
        IEnumerator GetTournamentEventInfo(string tournament_id);

        /// <summary>
        /// Coroutine; yields the lobby's INetLobby when it is found.
        /// </summary>
        IEnumerator GetAnyLobbyInfo(NG.NetGameId game_id);

        /// <summary>
        /// Coroutine.
        /// </summary>
        IEnumerator JoinLobby(NG.NetGameId game_id, bool enable_chat);

        /// <summary>
        /// Coroutine.
        /// </summary>
        IEnumerator ConsumeInvitation(string invitation_id);

        /// <summary>
        /// Keeps the lobby's race info for the race about to run; false when there is none.
        /// </summary>
        bool CacheRaceInfo();

        /// <summary>
        /// The lobby info kept by CacheRaceInfo, or null.
        /// </summary>
        INetLobby GetCachedGameInfo();

        void ClearRaceInfoCache();

        void SubmitLeaderboardData(TrackId track_id, LeagueType league, LeaderboardHelper.DrivingAidsMode driving_aids_mode, float fastest_lap_time, bool fastest_lap_allowed);

        /// <summary>
        /// Coroutine; yields the List of NetLeaderboardEntry of the track, league and driving
        /// aids: each user's fastest lap, fastest first.
        /// </summary>
        IEnumerator GetLeaderboard(TrackId track_id, LeagueType league, LeaderboardHelper.DrivingAidsMode driving_aids_mode);

        /// <summary>
        /// A lobby member's custom car appearance, or null when it is not known.
        /// </summary>
        ICarAppearance GetCarAppearance(CarAppearanceId id);

        /// <summary>
        /// The cars of the lobby's race.
        /// </summary>
        List<CarEntry> GetCarList();

        /// <summary>
        /// The lobby's personas, or null to use the current league's.
        /// </summary>
        IPersonaList GetPersonaList();
    }
}
