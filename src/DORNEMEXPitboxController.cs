// SKELETON
public class DORNEMEXPitboxController : UnityEngine.MonoBehaviour
{
}
