namespace DORNEMEX.GameState
{
    /// <summary>
    /// The class of a tournament lobby, from the lowest up. Invalid is a lobby outside any
    /// tournament; _Delimiter ends the list and is no class either.
    /// </summary>
    public enum TournamentClass
    {
        Invalid,
        Rookie,
        Amateur,
        Pro,
        Elite,
        _Delimiter
    }
}
