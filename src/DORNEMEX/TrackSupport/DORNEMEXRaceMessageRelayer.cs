// SKELETON
namespace DORNEMEX.TrackSupport
{
    public class DORNEMEXRaceMessageRelayer : UnityEngine.MonoBehaviour
    {
    }
}
