/*
 * Holds one lobby as parse_lobby fills it from a server answer: the settings from its config, the
 * host's name, the user count and whether a race is running. Every property has a public setter
 * and no checks.
 */
namespace DORNEMEX.GameState
{
    public class NetLobby : INetLobby
    {
        public NG.NetGameId gameId { get; set; }
        public string hostName { get; set; }
        public LeagueType league { get; set; }
        public GameYearManager.GameYear gameYear { get; set; }
        public EventSetId eventSetId { get; set; }
        public EventId eventId { get; set; }
        public TrackSettingsConfig.RaceLengthType raceLength { get; set; }
        public TrackSettingsConfig.WearFactorType wearFactor { get; set; }
        public TrackSettingsConfig.FlagSettingsType flagSetting { get; set; }
        public TrackSettingsConfig.DamageSettings damageMode { get; set; }
        public PhysType.StageConfiguration stageCfg { get; set; }
        public TournamentClass tournamentClass { get; set; }
        public bool enableChat { get; set; }
        /// <summary>
        /// Users in the answer, as counted by parse_lobby; it is not checked against maxUsers.
        /// </summary>
        public int userCount { get; set; }
        public int maxUsers { get; set; }
        public bool isRaceRunning { get; set; }
        public int raceCount { get; set; }
    }
}
