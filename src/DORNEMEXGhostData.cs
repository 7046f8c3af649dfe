// SKELETON
public class DORNEMEXGhostData : UnityEngine.MonoBehaviour
{
}
