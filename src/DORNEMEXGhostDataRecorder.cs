// SKELETON
public class DORNEMEXGhostDataRecorder : UnityEngine.MonoBehaviour
{
}
