/*
 * Fills a track summary panel from the values the caller passes to one SetData call. It sets the
 * track map, location, time of day, laps, banking, purse, track length text and bar, and a series
 * warning box. The panel holds no state beyond its serialized references, so each call rewrites
 * what it sets and can be repeated whenever the shown track changes. Icons come from
 * MachStyleSupplier, and the series short name comes from the LeagueManager instance.
 */
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.UI.Screens;
using DORNEMEX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class TrackInfoDisplay : MonoBehaviour
  {
    #region Unity Inspector Variables

    [SerializeField] private Image m_trackmap;
    [SerializeField] private TextMeshProUGUI m_location;
    [SerializeField] private TextMeshProUGUI m_time_of_day;
    [SerializeField] private Image m_time_of_day_icon;
    [SerializeField] private TextMeshProUGUI m_laps;
    [SerializeField] private TextMeshProUGUI m_banking;
    [SerializeField] private Image m_banking_icon;
    [SerializeField] private TextMeshProUGUI m_purse;
    [SerializeField] private TextMeshProUGUI m_purse_label;
    [SerializeField] GameObject m_series_match_container;
    [SerializeField] TextMeshProUGUI m_series_match_series_name;
    [SerializeField] TextMeshProUGUI m_track_length;
    /// <summary>
    /// Width source for the fill bar. The bar's width is this rect's width scaled by the track
    /// length, clamped to 0..1.
    /// </summary>
    [SerializeField] RectTransform m_track_length_fillbar;
    [SerializeField] RectTransform m_track_length_fillbar_rect;

    #endregion

    #region Interface Methods

    public void SetData(
      Sprite trackmap,
      string location,
      float track_length,
      int laps,
      TrackData.TrackBankingType banking_type,
      int purse,
      EventData.TimeOfDay time_of_day,
      LeagueType series,
      bool track_match)
    {
      m_location.text = location;
      m_trackmap.sprite = trackmap;

      // The text tests for DAY and any other value reads "Night", while the icon below tests for
      // NIGHT and any other value shows the sun.
      m_time_of_day.text = time_of_day == EventData.TimeOfDay.DAY ? "Day" : "Night";
      m_time_of_day_icon.sprite = time_of_day == EventData.TimeOfDay.NIGHT ? MachStyleSupplier.todMoonIcon : MachStyleSupplier.todSunIcon;
      m_laps.text = laps.ToString() + " Laps";

      // A purse of zero or less blanks both the amount and its label, so no "Purse" heading shows
      // without a value.
      if( purse > 0 )
      {
        m_purse.text = StringUtil.MakeCashString( purse );
        m_purse_label.text = "Purse";
      }
      else
      {
        m_purse.text = string.Empty;
        m_purse_label.text = string.Empty;
      }
      m_banking.text = TrackDataUtil.GetTrackBankingTypeName( banking_type );

      // A banking type not listed here leaves whatever icon the previous call set.
      switch( banking_type )
      {
        case TrackData.TrackBankingType.LOW:
          m_banking_icon.sprite = MachStyleSupplier.bankingLowIcon;
          break;
        case TrackData.TrackBankingType.MID:
          m_banking_icon.sprite = MachStyleSupplier.bankingMidIcon;
          break;
        case TrackData.TrackBankingType.HIGH:
          m_banking_icon.sprite = MachStyleSupplier.bankingHighIcon;
          break;
        case TrackData.TrackBankingType.MULTIPLE:
          m_banking_icon.sprite = MachStyleSupplier.bankingMultipleIcon;
          break;
      }

      m_track_length.text = StringUtil.MakeFraction( track_length ) + " mile";
      // Example: a track_length of 0.5 with a 200-wide reference rect gives a 100-wide bar.
      // Lengths of 1 or more fill the whole width, and the bar's own height is kept.
      m_track_length_fillbar.sizeDelta = new Vector2( m_track_length_fillbar_rect.sizeDelta.x * Mathf.Clamp( track_length, 0f, 1f ), m_track_length_fillbar.sizeDelta.y );

      // LeagueType.MAX means no series, and then the box is hidden. With a series, the "Tough
      // Track" box shows only when track_match is false, but its text is set either way.
      if( series != LeagueType.MAX )
      {
        m_series_match_container.SetActive( !track_match );
        m_series_match_series_name.text = "Tough Track for\n" + InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo( series ).shortName;
      }
      else
      {
        m_series_match_container.SetActive( false );
      }
    }

    #endregion
  }
}
