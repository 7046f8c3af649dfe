// SKELETON
public class MGISFLine : UnityEngine.MonoBehaviour
{
}
