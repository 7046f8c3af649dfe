namespace DORNEMEX.GameState
{
    /// <summary>
    /// The player's own season standing. Positions are 0-based (0 is first).
    /// </summary>
    public interface ISeasonProgressPlayerViewModel
    {
        /// <summary>
        /// Position in the standings counting the playoff bracket; 0 at season end is the
        /// champion.
        /// </summary>
        int GetBracketPos();
        /// <summary>
        /// Position by points alone.
        /// </summary>
        int GetPointsPos();
        int GetFinishPos(int event_idx);
        int GetChampionshipPoints();
        int GetTotalSeasonWins();
        int GetWinStreak();

        bool IsInChase();
        bool JustMadePlayoffs();
        /// <summary>
        /// True when the last event cut the bracket to participant_count and the player is in it.
        /// </summary>
        bool JustMadeBracketX(int participant_count);
        bool JustMadeChampionshipRace();
        bool JustWonChampionship(LeagueType league);
    }
}
