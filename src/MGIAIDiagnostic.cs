// SKELETON
public class MGIAIDiagnostic : UnityEngine.MonoBehaviour
{
}
