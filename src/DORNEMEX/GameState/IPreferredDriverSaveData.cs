namespace DORNEMEX.GameState
{
    /// <summary>
    /// The saved driver choice of each local player, per league. Get returns null when nothing is
    /// stored for the league.
    /// </summary>
    public interface IPreferredDriverSaveData
    {
        PreferredDriverInfo Get(LeagueType league, int player_idx);
        void Set(LeagueType league, int player_idx, PreferredDriverInfo info);
    }
}
