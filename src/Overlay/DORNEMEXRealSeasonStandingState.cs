/*
 * Reads each answer fresh from the game state through GSProxy and caches nothing, so it follows
 * the season as the game state changes it. The season progress and the two view models are fetched
 * separately, and whichever one a query needs may be missing. A missing part gives the same none
 * values as the fake state: false, -1, 0, an empty array or null.
 */
using UnityEngine;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace Overlay
{
    /// <summary>
    /// The standings of the current game state's season; a mode without a season has none.
    /// </summary>
    public class DORNEMEXRealSeasonStandingState : ISeasonStandingState
    {
        private static ISeasonProgress get_season_progress()
        {
            return GSProxy.gameState.GetSeasonProgress();
        }

        private static ISeasonProgressViewModel get_view_model()
        {
            return GSProxy.gameState.GetSeasonProgressViewModel();
        }

        private static ISeasonProgressPlayerViewModel get_player_view_model()
        {
            return GSProxy.gameState.GetSeasonProgressPlayerViewModel();
        }

        public bool HasSeasonProgress()
        {
            // Both the progress and the standings results handler must exist; progress alone
            // counts as none.
            return get_season_progress() != null && GSProxy.gameState.GetStandingsResultsHandler() != null;
        }

        public bool HasSeasonStandings()
        {
            // Standings need both view models, even though each query below reads only one of
            // them.
            return get_view_model() != null && get_player_view_model() != null;
        }

        public bool IsPlayerInChase()
        {
            ISeasonProgressPlayerViewModel vm = get_player_view_model();
            return vm != null && vm.IsInChase();
        }

        public int GetPreviousEventIdx()
        {
            ISeasonProgress sp = get_season_progress();
            // The index comes from SeasonProgressUtil's valid-previous-event rule; without
            // progress it is -1.
            return sp != null ? SeasonProgressUtil.GetValidPreviousEventIndex(sp) : -1;
        }

        /// <summary>
        /// The season's own logo, whatever the event.
        /// </summary>
        public Sprite GetChaseGraphic(int event_idx)
        {
            ISeasonProgress sp = get_season_progress();
            return sp != null ? sp.GetSeasonInfo().seasonLogo : null;
        }

        public int SeasonGetCurrentBracketTotalDrivers()
        {
            ISeasonProgressViewModel vm = get_view_model();
            // The bracket's size and elimination count come from the season-wide view model, while
            // positions come from the player's view model.
            return vm != null ? vm.GetCurrentBracketParticipantCount() : 0;
        }

        public int GetEliminationCount()
        {
            ISeasonProgressViewModel vm = get_view_model();
            return vm != null ? vm.GetEliminationCount() : 0;
        }

        public SPParticipantStandingsDisplayRow[] GetChaseSortedStandings()
        {
            ISeasonProgressViewModel vm = get_view_model();
            // The chase order is the view model's bracket-sorted standings.
            return vm != null ? vm.GetBracketSortedStandings() : new SPParticipantStandingsDisplayRow[0];
        }

        public SPParticipantStandingsDisplayRow[] GetPointsSortedStandings()
        {
            ISeasonProgressViewModel vm = get_view_model();
            return vm != null ? vm.GetPointsSortedStandings() : new SPParticipantStandingsDisplayRow[0];
        }

        public int GetPlayerBracketPos()
        {
            ISeasonProgressPlayerViewModel vm = get_player_view_model();
            return vm != null ? vm.GetBracketPos() : -1;
        }

        public int GetPlayerPointsPos()
        {
            ISeasonProgressPlayerViewModel vm = get_player_view_model();
            return vm != null ? vm.GetPointsPos() : -1;
        }
    }
}
