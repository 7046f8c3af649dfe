/*
 * One leaderboard row: SetInformation shows the place, the driver name and a laps-down string
 * built by SummaryRowController, and ClearInformation fills the row with dashes. The read-only
 * properties return whatever text the row currently shows, so after clearing they return the
 * dashes.
 */
using UnityEngine;
using Overlay;
using TMPro;
using DORNEMEX;
using DORNEMEX.AudioSystem;

public class LeaderRowController : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI m_place;
	[SerializeField] TextMeshProUGUI m_name;
	[SerializeField] TextMeshProUGUI m_lap;

    public string place
    {
        get
        {
            return m_place.text;
        }
    }

    public string driverName
    {
        get
        {
            return m_name.text;
        }
    }

    public string lap
    {
        get
        {
            return m_lap.text;
        }
    }

    public void SetInformation(int place, string driverName, int laps_down, bool intends_to_pit, PhysType.YellowFlagCarActionSummary yf_action, bool is_focus, bool is_verified)
    {
        m_place.text = place.ToString();
        m_name.text = driverName;
        m_lap.text = SummaryRowController.MakeLapsDownString(laps_down);
    }

    public void ClearInformation()
    {
        m_place.text = "--";
        m_name.SetText("----------", false);
        m_lap.text = "--";
    }
}
