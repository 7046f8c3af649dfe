namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{
    /// <summary>
    /// How the settings screen builds its rows.
    /// </summary>
    public class ButtonInitializationSettings
    {
        /// <summary>
        /// True in the main menu's options, where each mode's qualify setting has a row of its
        /// own; inside a mode only that mode's row is shown, titled "Qualify Setting".
        /// </summary>
        public bool affectsAllModes;

        public ButtonInitializationSettings(bool affects_all_modes)
        {
            affectsAllModes = affects_all_modes;
        }
    }
}
