namespace DORNEMEX.GameState
{
    /// <summary>
    /// Tracks incidents between race participants and the player, for rivalries.
    /// </summary>
    public interface IParticipantAngerCoordinator
    {
        /// <summary>
        /// True when the participant starts the race angry at the player.
        /// </summary>
        bool IsParticipantStartingThisRaceMad(ParticipantId p);
        void NotifyIncidentOccurred(ParticipantId p, PhysType.AIIncidentType t);
    }
}
