// SKELETON
public class DORNEMEXCenterline : UnityEngine.MonoBehaviour
{
}
