namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{
    /// <summary>
    /// Whether the settings screen is shown on its own (with its own background and title bar) or
    /// as a tab of the options.
    /// </summary>
    public enum SettingsScreenContext
    {
        STANDALONE,
        TABBED_INTERFACE
    }
}
