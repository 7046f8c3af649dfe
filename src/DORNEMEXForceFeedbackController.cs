// SKELETON
public class DORNEMEXForceFeedbackController : UnityEngine.MonoBehaviour
{
}
