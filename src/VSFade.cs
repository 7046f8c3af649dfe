using UnityEngine;

/// <summary>
/// The race display's full-screen fade: its CanvasGroup goes to black and back over the fade
/// duration.
/// </summary>
public class VSFade : MonoBehaviour
{
    public const float FADE_DURATION = 0.5f;

    public static float FadeDuration()
    {
        return FADE_DURATION;
    }
}
