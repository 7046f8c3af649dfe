namespace DORNEMEX
{
    /// <summary>
    /// The names of the career's per-series movies. A series is numbered from the league's place
    /// in LeagueType, counting from 1 (CUP is S1), as the season movies are named.
    /// </summary>
    public static class MovieLibrary
    {
        public static string GetCareerSeriesIntroName(LeagueType league)
        {
            return series_movie(league, "Intro");
        }

        public static string GetCareerSeriesFirstWinName(LeagueType league)
        {
            return series_movie(league, "FirstWin");
        }

        public static string GetCareerSeriesShowcaseWinName(LeagueType league)
        {
            return series_movie(league, "ShowcaseWin");
        }

        public static string GetCareerSeriesPresentShowcaseName(LeagueType league)
        {
            return series_movie(league, "PresentShowcase");
        }

        public static bool MovieExists(string name)
        {
            return PlatformProxy.platformFeatures.GetMoviePlayer().DoesMovieExist(name);
        }

        /// <summary>
        /// Example: XFINITY and "Intro" give "Career/CareerSeries_S2_Intro".
        /// </summary>
        private static string series_movie(LeagueType league, string what)
        {
            return "Career/CareerSeries_S" + ((int)league + 1) + "_" + what;
        }
    }
}
