namespace DORNEMEX
{
    /// <summary>
    /// Which season's content the game runs on. The game starts in the present year.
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

        /// <summary>
        /// True when the season content update (the future year's content) is installed.
        /// </summary>
        public static bool FutureYearIsAvailable()
        {
            return DORNEMEXResources.LoadForGameYear(YEAR_CONTENT_RESOURCE, GameYear.FUTURE) != null;
        }

        /// <summary>
        /// Only the year is changed here; ApplicationState.SwitchGameYearAndReturnToMainMenu
        /// reloads the data of the year.
        /// </summary>
        public void SetCurrentYear(GameYear year)
        {
            m_current_year = year;
        }

        private GameYear m_current_year = GameYear.PRESENT;

        public GameYear GetCurrentYear()
        {
            return m_current_year;
        }

        /// <summary>
        /// The season's year as the menus show it ("Switch To 2020").
        /// </summary>
        public static string GetYearDisplayString(GameYear year)
        {
            return year == GameYear.FUTURE ? "2020" : "2019";
        }
    }
}
