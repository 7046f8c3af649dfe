namespace WebAPI.Responses
{
    /// <summary>
    /// A tournament event: its id and name, and the lobby setup its races run under.
    /// </summary>
    public class TRNEventInfo
    {
        public string TournamentId;
        public string Name;
        public TRNEventConfig Config;
    }
}
