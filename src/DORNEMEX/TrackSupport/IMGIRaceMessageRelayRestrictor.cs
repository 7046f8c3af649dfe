namespace DORNEMEX.TrackSupport
{
    /// <summary>
    /// Holds the race's messages back until it is ready (a track still loading, a league not yet
    /// set).
    /// </summary>
    public interface IMGIRaceMessageRelayRestrictor
    {
        bool MessagesAreAllowed();
    }
}
