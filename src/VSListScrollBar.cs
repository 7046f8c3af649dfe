using UnityEngine;

/// <summary>
/// Scroll bar of an overlay list: the front bar covers the part of the back bar that the visible
/// rows are of the whole list.
/// </summary>
public class VSListScrollBar : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_front_bar = null;

    [SerializeField]
    private RectTransform m_back_bar = null;

    /// <summary>
    /// The ends are fractions of the list from the top: a back bar 400 tall with 0.25 and 0.75
    /// puts the front bar at y -100, 200 tall.
    /// </summary>
    public void setSliderPos(float low_end_percent, float high_end_percent)
    {
        float height = m_back_bar.sizeDelta.y;
        m_front_bar.anchoredPosition = new Vector2(m_front_bar.anchoredPosition.x, -height * low_end_percent);
        m_front_bar.sizeDelta = new Vector2(m_front_bar.sizeDelta.x, height * (high_end_percent - low_end_percent));
    }
}
