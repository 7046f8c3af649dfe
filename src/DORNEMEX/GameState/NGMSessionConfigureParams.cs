namespace DORNEMEX.GameState
{
    /// <summary>
    /// The race settings of a lobby that its host sets.
    /// </summary>
    public class NGMSessionConfigureParams
    {
        public EventId eventId;
        public TrackSettingsConfig.RaceLengthType raceLength;
        public TrackSettingsConfig.WearFactorType wearFactor;
        public TrackSettingsConfig.FlagSettingsType flagSetting;
        public TrackSettingsConfig.DamageSettings damageMode;
        public PhysType.StageConfiguration stageCfg;
    }
}
