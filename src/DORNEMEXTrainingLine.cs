using UnityEngine;

/// <summary>
/// The racing line drawn on the track as a driving aid, shown while the player's steering help is
/// on.
/// </summary>
public class DORNEMEXTrainingLine : MonoBehaviour
{
}
