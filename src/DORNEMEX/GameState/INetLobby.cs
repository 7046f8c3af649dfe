namespace DORNEMEX.GameState
{
    /// <summary>
    /// A lobby as the game server last told it: its race settings and whether its race is on.
    /// </summary>
    public interface INetLobby
    {
        NG.NetGameId gameId { get; }
        string hostName { get; }
        LeagueType league { get; }
        GameYearManager.GameYear gameYear { get; }
        EventSetId eventSetId { get; }
        EventId eventId { get; }
        TrackSettingsConfig.RaceLengthType raceLength { get; }
        TrackSettingsConfig.WearFactorType wearFactor { get; }
        TrackSettingsConfig.FlagSettingsType flagSetting { get; }
        TrackSettingsConfig.DamageSettings damageMode { get; }
        PhysType.StageConfiguration stageCfg { get; }
        TournamentClass tournamentClass { get; }
        bool enableChat { get; }
        int userCount { get; }
        int maxUsers { get; }

        /// <summary>
        /// True from the host's start of a race until every user has sent a race time.
        /// </summary>
        bool isRaceRunning { get; }

        /// <summary>
        /// How many races the lobby has started.
        /// </summary>
        int raceCount { get; }
    }
}
