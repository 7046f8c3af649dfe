using UnityEngine;

/// <summary>
/// A race-day fade group: a screen cover whose CanvasGroup alpha its animations move. The sound
/// follows the picture, so the audio level is the part of the screen left uncovered: alpha 0
/// gives 1, a fully covered screen gives 0. Without a CanvasGroup nothing is covered.
/// </summary>
public class VSActualFade : MonoBehaviour
{
    private CanvasGroup m_group;

    private void Awake()
    {
        m_group = GetComponent<CanvasGroup>();
    }

    public float GetAudioLevel()
    {
        if (m_group == null || !isActiveAndEnabled)
        {
            return 1.0f;
        }
        return 1.0f - Mathf.Clamp01(m_group.alpha);
    }
}
