namespace WebAPI.Responses
{
    /// <summary>
    /// The answer to a tournament event info request; EventInfo is null when the server runs no
    /// such tournament.
    /// </summary>
    public class TRNEventInfoResponse
    {
        public TRNEventInfo EventInfo;
    }
}
