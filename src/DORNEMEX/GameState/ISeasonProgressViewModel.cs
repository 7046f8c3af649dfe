namespace DORNEMEX.GameState
{
    /// <summary>
    /// Season standings and results as the screens show them.
    /// </summary>
    public interface ISeasonProgressViewModel
    {
        /// <summary>
        /// Results of one event, in finish order.
        /// </summary>
        SPParticipantResultDisplayRow[] GetEventResults(int event_idx);
        /// <summary>
        /// The result row at a finish position (0 is the winner) of one event.
        /// </summary>
        SPParticipantResultDisplayRow GetResultsForEventAtPosition(int event_idx, int position);
        SPParticipantStandingsDisplayRow[] GetPointsSortedStandings();
        /// <summary>
        /// Sorted by bracket position: in the playoffs, those still in them first.
        /// </summary>
        SPParticipantStandingsDisplayRow[] GetBracketSortedStandings();
        bool IsChaseActive();
        /// <summary>
        /// The drivers racing for the title in the current bracket: the playoff members once the
        /// playoffs have started, otherwise the whole field.
        /// </summary>
        int GetCurrentBracketParticipantCount();
        /// <summary>
        /// How many of the current playoff bracket will not go through to the next one.
        /// </summary>
        int GetEliminationCount();
    }
}
