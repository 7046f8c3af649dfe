/*
 * Holds a small record of an upcoming race, and a display that shows either one race's number,
 * name and type or a next season panel. The display switches between the two by making one of two
 * GameObjects active.
 */
using DORNEMEX;
using DORNEMEX.UI.Screens;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class UpcomingTrackInfo
  {
    public int race_count;
    public string track_name;
    public string track_type; 

    public UpcomingTrackInfo()
    {
      // The default has a race count of -1 and empty strings.
      race_count = -1;
      track_name = string.Empty;
      track_type = string.Empty;
    }

    public UpcomingTrackInfo( int raceCount, string trackName, string trackType )
    {
      race_count = raceCount;
      track_name = trackName;
      track_type = trackType;
    }
  }
    
  public class UpcomingTrackDisplay : MonoBehaviour
  {
  #region Unity Inspector Variables

    [SerializeField] GameObject m_track_display;
    [SerializeField] TextMeshProUGUI m_number;
    [SerializeField] TextMeshProUGUI m_track_title;
    [SerializeField] TextMeshProUGUI m_track_type;

    [SerializeField] GameObject m_next_season_display;

  #endregion

  #region Interface Methods

    public void SetTrackInfo( int number, string track_name, string track_type )
    {
      m_track_display.SetActive(true);
      m_next_season_display.SetActive(false);

      // "N0" formats with group separators and no decimals in the current culture, for example
      // 1234 as "1,234" in en-US.
      m_number.text = number.ToString("N0");

      m_track_title.text = track_name;
      m_track_type.text = track_type;
    }

    /// <summary>
    /// Hides the track display but leaves its texts as last set.
    /// </summary>
    public void SetNextSeason()
    {
      m_track_display.SetActive(false);
      m_next_season_display.SetActive(true);
    }

  #endregion
  }
}
