// SKELETON
namespace DORNEMEX.TrackSupport
{
    public class GenericMessageRestrictor : IMGIRaceMessageRelayRestrictor
    {
    }
}
