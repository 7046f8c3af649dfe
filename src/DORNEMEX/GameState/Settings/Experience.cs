namespace DORNEMEX.GameState.Settings
{
    /// <summary>
    /// The player's skill preset; it picks the default track settings (see TrackSettingsDefaults).
    /// </summary>
    public enum Experience
    {
        Beginner,
        Normal,
        Skilled,
        Expert
    }
}
