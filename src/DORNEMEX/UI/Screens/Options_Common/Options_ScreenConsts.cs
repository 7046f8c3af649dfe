namespace DORNEMEX.UI.Screens.Options_Common
{
    /// <summary>
    /// Labels the option screens share.
    /// </summary>
    public static class Options_ScreenConsts
    {
        /// <summary>
        /// For an on/off row built with its true choice first.
        /// </summary>
        public static readonly string[] ENABLED_LABELS = { "Enabled", "Disabled" };
    }
}
