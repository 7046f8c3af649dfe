// SKELETON
namespace DORNEMEX.TrackSupport
{
    public interface IMGIRaceMessageRelayRestrictor
    {
    }
}
