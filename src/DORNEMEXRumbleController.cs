// SKELETON
public class DORNEMEXRumbleController : UnityEngine.MonoBehaviour
{
}
