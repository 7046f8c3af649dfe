namespace DORNEMEX.GameState
{
    /// <summary>
    /// What a new lobby is: its league and event set, its tournament class (Invalid outside a
    /// tournament), its size, whether it has voice chat, and its first race's settings.
    /// </summary>
    public class NGMCreateLobbyParams
    {
        public LeagueType league;
        public EventSetId eventSetId;
        public TournamentClass tournamentClass = TournamentClass.Invalid;
        public int maxUsers;
        public bool enableChat;
        public NGMSessionConfigureParams session = new NGMSessionConfigureParams();
    }
}
