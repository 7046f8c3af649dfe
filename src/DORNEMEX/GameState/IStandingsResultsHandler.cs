using DORNEMEX.Game;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Takes race results into the season standings. Submit hands in the raw results of a race;
    /// Commit takes the finished race into the season. The last submitted results can be taken
    /// back (for a race that is run again).
    /// </summary>
    public interface IStandingsResultsHandler
    {
        void SubmitRaceResults(ISPParticipantRaceResults[] race);
        bool HasRecentRaceResultsToRemove(IEventInfo e);
        void RemoveLastSubmittedRaceResults(IEventInfo e);
        void CommitRaceResults(RaceResultsHandler race_results_handler);
    }
}
