using UnityEngine;

/// <summary>
/// The track's start/finish line, placed where laps are counted.
/// </summary>
public class MGISFLine : MonoBehaviour
{
}
