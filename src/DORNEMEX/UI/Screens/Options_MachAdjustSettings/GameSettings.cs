using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{
    /// <summary>
    /// What the settings screen shows: the player's settings (preset, each mode's sessions,
    /// transmission, brakes, car identifiers, car shake) and the current mode's track settings.
    /// </summary>
    public class GameSettings
    {
        public Settings.Experience experience;
        public TrackSettingsConfig.DamageSettings damage;
        public Settings.PQRSetting racePQR;
        public Settings.PQRSetting championshipPQR;
        public Settings.PQRSetting careerPQR;
        public Settings.CarHatSetting carHats;
        public bool automaticTransmission;
        public PhysType.ABSBraking absBraking;
        public TrackSettingsConfig.RaceLengthType raceLength;
        public TrackSettingsConfig.WearFactorType wearFactor;
        public PhysType.PlayerTireWear playerTireWear;
        public PhysType.PlayerTireWearGripFalloff playerGrip;
        public TrackSettingsConfig.FlagSettingsType flagSettings;
        public TrackSettingsConfig.EnableStagesType stages;
        public TrackSettingsConfig.AIFactorType aiFactor;
        public int customAI;
        public float shakeAmt;

        /// <summary>
        /// The id of the session choice that stands for a saved setting. The screen offers only
        /// OFF and PRACTICE_QUICK_QUALIFY: a setting without sessions shows as OFF, any other as
        /// PRACTICE_QUICK_QUALIFY.
        /// </summary>
        public static string DetermineAppropriateSession(Settings.PQRSetting setting)
        {
            if (setting == Settings.PQRSetting.OFF || setting == Settings.PQRSetting.RACE_ONLY)
            {
                return Settings.PQRSetting.OFF.ToString();
            }
            return Settings.PQRSetting.PRACTICE_QUICK_QUALIFY.ToString();
        }
    }
}
