using UnityEngine;

/// <summary>
/// Marks a track's sky: the object under which the sky's light and dome sit, found by type by
/// what animates the sky light.
/// </summary>
public class DORNEMEXSkyBox : MonoBehaviour
{
}
