using UnityEngine;

/// <summary>
/// Wheel force feedback in a race run outside the game (a track project).
/// </summary>
public class DORNEMEXForceFeedbackController : MonoBehaviour
{
}
