namespace DORNEMEX.Game.Logic.Misc
{
    /// <summary>
    /// Orders the series by how far up the career ladder they are.
    /// </summary>
    public static class LeagueUtil
    {
        /// <summary>
        /// Comparison for sorting leagues from the entry series up (TRUCK, XFINITY, CUP). Valid
        /// leagues are listed hardest first, so a lower rank is a higher position in that list;
        /// leagues not in it come after.
        /// </summary>
        public static int CompareAscending(LeagueType a, LeagueType b)
        {
            return ladder_rank(a).CompareTo(ladder_rank(b));
        }

        private static int ladder_rank(LeagueType league)
        {
            LeagueType[] leagues = LeagueManager.GetValidLeagues();
            int idx = System.Array.IndexOf(leagues, league);
            return idx < 0 ? int.MaxValue : leagues.Length - 1 - idx;
        }
    }
}
