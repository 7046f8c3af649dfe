// SKELETON
public class DORNEMEXPitStalls : UnityEngine.MonoBehaviour
{
}
