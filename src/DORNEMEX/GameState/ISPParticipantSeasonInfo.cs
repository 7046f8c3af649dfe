namespace DORNEMEX.GameState
{
    /// <summary>
    /// One entrant of a season: the participant id it scores under and the persona that drives
    /// for it.
    /// </summary>
    public interface ISPParticipantSeasonInfo
    {
        ParticipantId participantId { get; }
        PersonaId personaId { get; }
    }
}
