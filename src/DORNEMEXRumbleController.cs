using UnityEngine;

/// <summary>
/// Controller rumble in a race run outside the game (a track project).
/// </summary>
public class DORNEMEXRumbleController : MonoBehaviour
{
}
