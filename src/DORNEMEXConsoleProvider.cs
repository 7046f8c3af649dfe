// SKELETON
public class DORNEMEXConsoleProvider : UnityEngine.MonoBehaviour
{
}
