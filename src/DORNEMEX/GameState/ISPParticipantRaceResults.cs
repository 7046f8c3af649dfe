namespace DORNEMEX.GameState
{
    /// <summary>
    /// One participant's result in one race, as handed to the season. Positions are 0-based (0 is
    /// first); a negative finish position means the participant has no place in the race.
    /// </summary>
    public interface ISPParticipantRaceResults
    {
        ParticipantId participantId { get; }
        PersonaId personaId { get; }

        /// <summary>
        /// Points earned in the race's stages, on top of the points for the finish.
        /// </summary>
        int stagePoints { get; }
        int stagesWon { get; }
        int lapsLed { get; }
        int lapsCompleted { get; }
        int finishPos { get; }

        /// <summary>
        /// Starting position, from qualifying.
        /// </summary>
        int startPos { get; }
        float fastestLap { get; }
        int speedRating { get; }

        /// <summary>
        /// In an event run as heats, the main the participant last raced counted back from the
        /// A main: 0 for the A main, 1 for the B main and so on. Races without heats give 0.
        /// </summary>
        int eliminationStage { get; }
    }
}
