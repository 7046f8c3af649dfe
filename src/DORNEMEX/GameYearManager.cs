namespace DORNEMEX
{
    /// <summary>
    /// Which season's content the game runs on. The game starts in the present year; the future
    /// year is the season content update, and can be switched to only once its content is
    /// installed.
    /// </summary>
    public class GameYearManager
    {
        public enum GameYear
        {
            PRESENT,
            FUTURE
        }

        /// <summary>
        /// The first resource of a year's content: a year whose league info is installed can be
        /// played.
        /// </summary>
        private const string YEAR_CONTENT_RESOURCE = "LeagueInfoWarehouse";

        private GameYear m_current_year = GameYear.PRESENT;

        public GameYear GetCurrentYear()
        {
            return m_current_year;
        }

        /// <summary>
        /// Only the year is changed here; the data of the year is reloaded by the caller
        /// (ApplicationState.SwitchGameYearAndReturnToMainMenu).
        /// </summary>
        public void SetCurrentYear(GameYear year)
        {
            m_current_year = year;
        }

        /// <summary>
        /// True when the season content update is installed.
        /// </summary>
        public static bool FutureYearIsAvailable()
        {
            return DORNEMEXResources.LoadForGameYear(YEAR_CONTENT_RESOURCE, GameYear.FUTURE) != null;
        }

        /// <summary>
        /// The season a year stands for, as the menus show it, e.g. "2020" for FUTURE.
        /// </summary>
        public static string GetYearDisplayString(GameYear year)
        {
            switch (year)
            {
                case GameYear.PRESENT:
                    return "2019";
                case GameYear.FUTURE:
                    return "2020";
                default:
                    return string.Empty;
            }
        }
    }
}
