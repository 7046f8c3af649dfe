namespace DORNEMEX.GameState
{
    /// <summary>
    /// What a league's slot on the team screen shows.
    /// </summary>
    public enum TeamDisplayType
    {
        TDT_JOINED_TEAM,
        TDT_CONTRACTS_AVAILABLE,
        TDT_HOT_SEATS_AVAILABLE,
        TDT_UNASSIGNED,
        TDT_UNAVAILABLE
    }
}
