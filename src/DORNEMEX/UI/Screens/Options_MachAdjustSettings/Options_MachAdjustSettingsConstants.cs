namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{
    /// <summary>
    /// Labels and choices of the settings rows. Label arrays indexed by an enum follow its order.
    /// </summary>
    public static class Options_MachAdjustSettingsConstants
    {
        public static readonly string[] DAMAGE_LABELS = { "No Damage", "Light Damage", "Full Damage" };

        /// <summary>
        /// By PhysType.PlayerTireWear and PhysType.PlayerTireWearGripFalloff.
        /// </summary>
        public static readonly string[] PLAYER_WEAR_LABELS = { "Normal", "Low", "High" };
        public static readonly string[] PLAYER_GRIP_LABELS = { "Normal", "Low", "High" };

        /// <summary>
        /// By Settings.PQRSetting.
        /// </summary>
        public static readonly string[] SESSION_SETTINGS_LABELS =
        {
            "Off",
            "Practice & Quick Qualify",
            "Practice & Qualify",
            "Quick Qualify",
            "Qualify",
            "Race Only",
        };

        /// <summary>
        /// Automatic first (the row is built with its true choice first).
        /// </summary>
        public static readonly string[] TRANSMISSION_LABELS = { "Automatic", "Manual" };
        public static readonly string[] PHYSICS_LABELS = { "Automatic", "Manual" };

        /// <summary>
        /// By PhysType.ABSBraking.
        /// </summary>
        public static readonly string[] ANTILOCK_BRAKES_LABELS = { "Off", "Low", "High" };

        public const string CARHAT_LABEL_OFF = "Off";
        public const string CARHAT_LABEL_SIMPLE = "On";

        /// <summary>
        /// The custom AI strengths offered, 80 to 120: from below Easy (85) to above Legend (105).
        /// </summary>
        public static readonly int[] AI_CUSTOM_PAYLOADS = make_range(80, 120);

        private static int[] make_range(int min, int max)
        {
            int[] values = new int[max - min + 1];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = min + i;
            }
            return values;
        }
    }
}
