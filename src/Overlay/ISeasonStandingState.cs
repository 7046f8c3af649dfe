using UnityEngine;
using DORNEMEX.GameState;

namespace Overlay
{
    /// <summary>
    /// The season standings as the race day shows them. Positions and event indices are 0-based.
    /// </summary>
    public interface ISeasonStandingState
    {
        /// <summary>
        /// True when the race is part of a season, so its results go to the season.
        /// </summary>
        bool HasSeasonProgress();
        bool HasSeasonStandings();
        bool IsPlayerInChase();

        /// <summary>
        /// The last event raced; -1 before the first.
        /// </summary>
        int GetPreviousEventIdx();

        /// <summary>
        /// The playoff logo shown with the standings after an event.
        /// </summary>
        Sprite GetChaseGraphic(int event_idx);

        /// <summary>
        /// The drivers racing for the title in the current bracket.
        /// </summary>
        int SeasonGetCurrentBracketTotalDrivers();
        int GetEliminationCount();

        SPParticipantStandingsDisplayRow[] GetChaseSortedStandings();
        SPParticipantStandingsDisplayRow[] GetPointsSortedStandings();
        int GetPlayerBracketPos();
        int GetPlayerPointsPos();
    }
}
