// SKELETON
public class AIException : UnityEngine.MonoBehaviour
{
}
