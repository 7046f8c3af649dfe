// SKELETON
public class VSGarage : UnityEngine.MonoBehaviour
{
}
