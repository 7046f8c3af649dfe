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
    }
}
