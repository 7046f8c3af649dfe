using UnityEngine;

/// <summary>
/// The race scene's console for the physics engine's commands.
/// </summary>
public class DORNEMEXConsoleProvider : MonoBehaviour
{
}
