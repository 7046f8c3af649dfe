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
        bool IsChaseActive();
    }
}
