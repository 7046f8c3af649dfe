/*
 * Answers every season query with the value that means none: false for the checks, -1 for an index
 * or position, 0 for a count and null for a graphic.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace Overlay
{
    /// <summary>
    /// No season: for a race run outside the game (the track project), where the race stands
    /// alone.
    /// </summary>
    public class DORNEMEXFakeSeasonStandingState : ISeasonStandingState
    {
        public bool HasSeasonProgress() { return false; }
        public bool HasSeasonStandings() { return false; }
        public bool IsPlayerInChase() { return false; }
        public int GetPreviousEventIdx() { return -1; }
        public Sprite GetChaseGraphic(int event_idx) { return null; }
        public int SeasonGetCurrentBracketTotalDrivers() { return 0; }
        public int GetEliminationCount() { return 0; }
        /// <summary>
        /// These return empty arrays rather than null, so callers can loop over the rows without a
        /// check.
        /// </summary>
        public SPParticipantStandingsDisplayRow[] GetChaseSortedStandings() { return new SPParticipantStandingsDisplayRow[0]; }
        public SPParticipantStandingsDisplayRow[] GetPointsSortedStandings() { return new SPParticipantStandingsDisplayRow[0]; }
        public int GetPlayerBracketPos() { return -1; }
        public int GetPlayerPointsPos() { return -1; }
    }
}
