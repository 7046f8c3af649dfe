namespace DORNEMEX.UI.Screens.Popups.Multiplayer_AdjustSettings
{
    /// <summary>
    /// The race settings a lobby's host may change: race length, tire wear, flags, stages and
    /// damage.
    /// </summary>
    public class PartialTrackSettings
    {
        public TrackSettingsConfig.RaceLengthType length;
        public TrackSettingsConfig.WearFactorType wear;
        public TrackSettingsConfig.FlagSettingsType flag;
        public bool stage;
        public TrackSettingsConfig.DamageSettings damage;
    }
}
