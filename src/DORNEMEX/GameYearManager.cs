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
