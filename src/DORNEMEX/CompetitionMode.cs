namespace DORNEMEX
{
    /// <summary>
    /// Whether the race being entered is a competition: competition races use the competition
    /// upgrades and low AI failures. It lasts until cleared after the race.
    /// </summary>
    public static class CompetitionMode
    {
        private static bool s_enabled;

        public static void EnableCompetitionMode()
        {
            s_enabled = true;
        }

        public static void ClearCompetitionMode()
        {
            s_enabled = false;
        }

        public static bool IsCompetitionModeEnabled()
        {
            return s_enabled;
        }

        /// <summary>
        /// Competition races are offered to a player who has finished a race before.
        /// </summary>
        public static bool IsCompetitionButtonAllowed()
        {
            return DORNEMEX.GameState.GSProxy.playerState.GetPlayerTotalRacesAcrossLeagues(0) > 0;
        }
    }
}
