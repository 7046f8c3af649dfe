// SKELETON
public class VSChangeSetup : UnityEngine.MonoBehaviour
{
}
