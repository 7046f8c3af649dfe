// SKELETON
namespace RaceCameras
{
    public class RaceCameraPackage : UnityEngine.MonoBehaviour
    {
    }
}
