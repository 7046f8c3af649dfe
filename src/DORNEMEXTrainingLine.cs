// SKELETON
public class DORNEMEXTrainingLine : UnityEngine.MonoBehaviour
{
}
