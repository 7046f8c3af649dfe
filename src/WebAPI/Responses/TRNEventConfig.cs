using DORNEMEX;
using DORNEMEX.GameState;

namespace WebAPI.Responses
{
    /// <summary>
    /// How a tournament's lobbies are set up: league and event set, the race settings, the
    /// tournament class and the lobby size.
    /// </summary>
    public class TRNEventConfig
    {
        public LeagueType League;
        public int EventSetId;
        public TrackSettingsConfig.RaceLengthType RaceLength;
        public TrackSettingsConfig.WearFactorType WearFactor;
        public TrackSettingsConfig.FlagSettingsType FlagSetting;
        public TrackSettingsConfig.DamageSettings DamageMode;
        public TournamentClass TournamentClass;
        public int MaxUsers;
    }
}
