using DORNEMEX.GameState;
using UnityEngine;

namespace DORNEMEX.Utility
{
    /// <summary>
    /// Event indices that are always valid for a season's event list, and season lookups made
    /// before a season's progress exists. The calls without a season use the current game state's.
    /// </summary>
    public static class SeasonProgressUtil
    {
        public static int GetValidCurrentEventIndex()
        {
            return GetValidCurrentEventIndex(GSProxy.gameState.GetSeasonProgress());
        }

        /// <summary>
        /// The current event, or the last event once the season is finished.
        /// </summary>
        public static int GetValidCurrentEventIndex(ISeasonProgress season_progress)
        {
            return season_progress.IsSeasonFinished()
                ? season_progress.GetSeasonInfo().seasonEventList.Count - 1
                : season_progress.GetCurrentEventIdx();
        }

        public static int GetValidPreviousEventIndex()
        {
            return GetValidPreviousEventIndex(GSProxy.gameState.GetSeasonProgress());
        }

        /// <summary>
        /// The last event raced: the last event once the season is finished, -1 before the first
        /// event has been raced.
        /// </summary>
        public static int GetValidPreviousEventIndex(ISeasonProgress season_progress)
        {
            return season_progress.IsSeasonFinished()
                ? season_progress.GetSeasonInfo().seasonEventList.Count - 1
                : season_progress.GetCurrentEventIdx() - 1;
        }

        /// <summary>
        /// The season with that id in any valid league's data; a null id gives the current
        /// season. Null when no league has the season.
        /// </summary>
        public static ISeasonInfo GetSeasonInfoBeforeSeasonProgressCreation(SeasonId season_id)
        {
            if (season_id == null)
            {
                return GSProxy.gameState.GetSeasonProgress().GetSeasonInfo();
            }

            LeagueType[] leagues = LeagueManager.GetValidLeagues();
            for (int i = 0; i < leagues.Length; ++i)
            {
                ILeagueDataProvider data = LeagueManager.Instance.GetLeagueDataProvider(leagues[i]);
                if (data != null && data.seasonList.ContainsId(season_id))
                {
                    return data.seasonList.GetById(season_id);
                }
            }

            return null;
        }

        /// <summary>
        /// The player's average finish over events 0 to last_event_idx, rounded, counting only
        /// events the player finished; -1 when there are none.
        /// </summary>
        public static int FindPlayerAverageFinish(int last_event_idx, ISeasonProgressPlayerViewModel player_view_model)
        {
            int total = 0;
            int count = 0;
            for (int e = 0; e <= last_event_idx; ++e)
            {
                int pos = player_view_model.GetFinishPos(e);
                if (pos >= 0)
                {
                    total += pos;
                    ++count;
                }
            }

            return count > 0 ? Mathf.RoundToInt((float)total / count) : -1;
        }
    }
}
