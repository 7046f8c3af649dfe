namespace DORNEMEX.GameState.Settings
{
    /// <summary>
    /// Which sessions a race weekend runs before the race: practice, qualifying (full or quick),
    /// both, or none.
    /// </summary>
    public enum PQRSetting
    {
        OFF,
        PRACTICE_QUICK_QUALIFY,
        PRACTICE_QUALIFY,
        QUICK_QUALIFY,
        QUALIFY,
        RACE_ONLY
    }
}
