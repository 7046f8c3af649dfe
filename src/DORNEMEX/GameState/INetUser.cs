namespace DORNEMEX.GameState
{
    /// <summary>
    /// A user in the lobby, as the game server last told it.
    /// </summary>
    public interface INetUser
    {
        string userId { get; }
        string name { get; }
        bool isLocalUser { get; }
        bool isHost { get; }
        bool isVerifiedUser { get; }

        /// <summary>
        /// The id the user's car scores under in the lobby's races and rolling season.
        /// </summary>
        ParticipantId participantId { get; }

        PersonaId personaId { get; }
        CarAppearanceId appearanceId { get; }
        int rollingPoints { get; }
    }
}
