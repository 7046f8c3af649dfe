// SKELETON
public class LivePhysDataInspector : UnityEngine.MonoBehaviour
{
}
