// SKELETON
public class TimeOfDayToggle : UnityEngine.MonoBehaviour
{
}
