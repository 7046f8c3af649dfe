namespace DORNEMEX.GameState
{
    /// <summary>
    /// Where one participant stands in a season. Positions are 0-based (0 is first).
    /// </summary>
    public interface ISPParticipantStandingsInfo
    {
        ParticipantId participantId { get; }
        PersonaId personaId { get; }

        int championshipPoints { get; }

        /// <summary>
        /// Position by points alone.
        /// </summary>
        int pointsPos { get; }

        /// <summary>
        /// Position counting the playoff bracket: those still in the playoffs come first.
        /// </summary>
        int bracketPos { get; }

        int winTotal { get; }
        int winsInCurrentBracket { get; }

        /// <summary>
        /// Playoff points earned this season, and the part not yet added to the points total.
        /// </summary>
        int playoffPoints { get; }
        int unappliedPlayoffPoints { get; }

        /// <summary>
        /// True while the participant can still use playoff points: before the playoffs, or while
        /// in them.
        /// </summary>
        bool playoffPointEligible { get; }

        /// <summary>
        /// Points above (positive) or below (negative) the cut line of the current bracket.
        /// </summary>
        int plusMinus { get; }

        /// <summary>
        /// True when the participant would go through to the next playoff bracket if the current
        /// one ended now.
        /// </summary>
        bool advancing { get; }
    }
}
