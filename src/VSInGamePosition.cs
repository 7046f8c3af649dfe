/*
 * Shows the focused car's race place and the racing car count each frame, for the viewport given
 * through IVisualRequiringViewport. Children named "Position" and "PositionTotal" are found in
 * Awake.
 */
using System.Text;
using UnityEngine;
using DORNEMEX;
using Overlay;
using TMPro;

public class VSInGamePosition : MonoBehaviour, IVisualRequiringViewport
{
    TextMeshProUGUI m_pos;
    TextMeshProUGUI m_total;

    StringBuilder m_tot_sb;

    /// <summary>
    /// Stays 0 until SetViewportIndex is called, so the first viewport's focus car is used by
    /// default.
    /// </summary>
    int m_viewport_idx;

    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx)
    {
        m_viewport_idx = viewport_idx;
    }

    void Awake()
    {
        m_pos = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "Position");
        m_total = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "PositionTotal");

        m_tot_sb = new StringBuilder(8);
    }

    void Update()
    {
        var mgm = JalvoTixMaster.GetGlobal();

        var stats = mgm.GetFocusCarStats(m_viewport_idx);

        // Pads the place to two digits from 10 cars up. With 12 cars, place 3 shows as "03" next
        // to "/ 12". With 8 cars it shows as "3".
        int d2bump = 2;
        if (OverlayHelper.GetActiveRacingCarCount() < 10)
        {
            d2bump = 1;
        }
        string d2_fmt = "D" + d2bump;
        m_pos.text = stats.place.ToString(d2_fmt);

        // Clears and reuses one builder for the total on every frame.
        m_tot_sb.Length = 0;
        m_tot_sb.AppendFormat("/ {0}", OverlayHelper.GetActiveRacingCarCount());
        m_total.text = m_tot_sb.ToString();
    }
}
