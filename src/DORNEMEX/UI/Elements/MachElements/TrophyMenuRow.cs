/*
 * Renders one trophy summary row for a track: five difficulty tiers of practice, qualify and race
 * trophies, a multiplayer trophy, and race, win and trophy totals. SetData reads the row through
 * IMachMenuButtonDisplayable, including the per-difficulty array from GetPDD. It picks sprites
 * from the TrophyLevels given by SetTrophyLevels, which must be called before SetData on an
 * enabled row. It first finds the highest tier with progress in each category, then walks the
 * tiers from hardest to easiest, so tiers below a reached one also count as earned. Selection
 * calls change nothing.
 */
using DORNEMEX.UI.Screens.Common_MachTrackSelection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class TrophyMenuRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
  {
    [SerializeField] TextMeshProUGUI m_track_name;
    [SerializeField] TextMeshProUGUI m_races;
    [SerializeField] Image m_mp_trophy_icon;
    /// <summary>
    /// These arrays are indexed by difficulty tier. The loops use indices 0 to 4, so each array
    /// needs at least five entries.
    /// </summary>
    [SerializeField] GameObject[] m_trophy_practice;
    [SerializeField] GameObject[] m_trophy_qualify;
    [SerializeField] GameObject[] m_trophy_race;
    [SerializeField] TextMeshProUGUI[] m_finish_pos_text;
    [SerializeField] Image[] m_trophy_icon;
    [SerializeField] GameObject[] m_trophy_fillbars;
    [SerializeField] TextMeshProUGUI m_wins;
    [SerializeField] TextMeshProUGUI m_medals;
    [SerializeField] GameObject m_highlight;
    [SerializeField] GameObject m_track_locked;
    [SerializeField] GameObject m_track_unlocked;

    IMachMenuButtonDisplayable m_data;
    /// <summary>
    /// Sprite source for every trophy icon. It is dereferenced only on the enabled path of SetData.
    /// </summary>
    Common_MachTrackSelection.TrophyLevels m_trophy_levels;

    /// <summary>
    /// Example: 3 gives "x3", while 0 or a negative number gives an empty string.
    /// </summary>
    string times_number_or_blank( int num )
    {
      if( num <= 0 )
      {
        return string.Empty;
      }

      return "x" + num;
    }

    /// <summary>
    /// Used with best_finish_place + 1. A stored place of 0 shows the ordinal for 1, and any
    /// negative place gives 0 or less, which shows nothing.
    /// </summary>
    string oridinal_or_blank( int num )
    {
      if( num <= 0 )
      {
        return string.Empty;
      }

      return StringUtil.MakeOrdinalString( num );
    }

    public void SetTrophyLevels( Common_MachTrackSelection.TrophyLevels trophy_levels )
    {
      m_trophy_levels = trophy_levels;
    }

    #region Interface Methods
    void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
    {
      m_data = data;

      // The enabled flag, not IsVisible, hides the texts and icons of this row. Whether the whole
      // row object is active is decided by IsVisible at the end.
      bool visible = m_data.IsEnabled();
      // GetBool picks which of the locked and unlocked objects is active.
      bool purchased = m_data.GetBool();

      m_track_locked.SetActive( purchased );
      m_track_unlocked.SetActive( !purchased );

      m_track_name.gameObject.SetActive( visible );
      m_races.gameObject.SetActive( visible );

      for( int i = 0; i <= 4; i++ )
      {
        m_trophy_icon[i].gameObject.SetActive( visible );
        m_finish_pos_text[i].gameObject.SetActive( visible );
      }

      m_wins.gameObject.SetActive( visible );
      m_medals.gameObject.SetActive( visible );

      if( m_data.IsEnabled() )
      {
        m_track_name.text = m_data.GetTitle();
        // The race total adds GetInt and GetInt3. GetInt3 also decides the multiplayer
        // participation trophy below.
        m_races.text = ( m_data.GetInt() + m_data.GetInt3() ).ToString();

        // Each index ends as one past the highest tier whose flag is set, or 0 when none is. For
        // example, wins only at tiers 1 and 3 give win_difficulty_index 4. A best_finish_place of
        // 0 or more counts as raced.
        int practice_difficulty_index = 0;
        int qualify_difficulty_index = 0;
        int win_difficulty_index = 0;
        int race_difficulty_index = 0;

        //get data to display based on what difficulty data exists and what level has been beaten
        for( int i = 0; i <= 4; i++ )
        {
          if( m_data.GetPDD()[i].practice_goal_beaten == true )
          {
            practice_difficulty_index = i + 1;
          }

          if( m_data.GetPDD()[i].qualify_goal_beaten == true )
          {
            qualify_difficulty_index = i + 1;
          }

          if( m_data.GetPDD()[i].wins > 0 )
          {
            win_difficulty_index = i + 1;
          }

          if( m_data.GetPDD()[i].best_finish_place >= 0 )
          {
            race_difficulty_index = i + 1;
          }
        }

        int win_count = 0;
        int total_trophies = 0;

        // A tier below the highest reached one shows that category's trophy even without its own
        // flag. Example: practice beaten only at tier 2 gives index 3, so tiers 0, 1 and 2 show
        // practice trophies and each adds one to the total.
        for( int i = 4; i >= 0; i-- )
        {
          PerDifficultyData pdd = m_data.GetPDD()[i];

          bool show_practice = pdd.practice_goal_beaten || i < practice_difficulty_index;
          bool show_qualify = pdd.qualify_goal_beaten || i < qualify_difficulty_index;

          if( show_practice )
          {
            total_trophies++;
          }

          if( show_qualify )
          {
            total_trophies++;
          }

          m_trophy_practice[i].SetActive( show_practice );
          m_trophy_qualify[i].SetActive( show_qualify );
          // The race slot is shown by default on each pass and may be hidden further down.
          m_trophy_race[i].SetActive( true );

          //win or win-equivalent
          if( pdd.wins > 0 || i < win_difficulty_index )
          {
            total_trophies++;

            if( pdd.wins > 0 )
            {
              // Only the highest tier with wins gets the top win sprite, and lower tiers with
              // their own wins get the lower one. Tiers that sit below a win but have none of
              // their own get the grandfather sprite and add nothing to win_count.
              if( i == win_difficulty_index - 1 )
              {
                m_trophy_icon[i].sprite = m_trophy_levels.GetMaxWinTrophy();
              }
              else
              {
                m_trophy_icon[i].sprite = m_trophy_levels.GetLowerWinTrophy();
              }
            }
            else //grandfather win tropies
            {
              m_trophy_icon[i].sprite = m_trophy_levels.GetGrandfatherTrophy();
            }

            // The finish position is blanked wherever a win trophy shows.
            m_finish_pos_text[i].text = string.Empty;

            win_count += pdd.wins;
          }
          else
          {
            //other kinds of race finishes
            if( pdd.best_finish_place >= 0 )
            {
              //all other best-finish trophies
              m_trophy_icon[i].sprite = m_trophy_levels.GetRacedTrophy();
            }
            else if( i < race_difficulty_index )
            {
              //earlier tiered difficulty level with no data.
              if( show_practice || show_qualify )
              {
                // A skipped lower tier that already shows a practice or qualify trophy hides its
                // race slot instead of showing an empty trophy.
                m_trophy_race[i].SetActive( false );
              }
              else
              {
                m_trophy_icon[i].sprite = m_trophy_levels.GetEmptyTrophy();
              }
            }
            else
            {
              //upcoming tier
              m_trophy_icon[i].sprite = m_trophy_levels.GetEmptyTrophy();
            }

            // The place is stored zero-based, so 1 is added for display. A negative place stays
            // blank.
            m_finish_pos_text[i].text = oridinal_or_blank( pdd.best_finish_place + 1 );
          }
        }

        // The GetInt4 count is added to both the trophy total and the wins. Any positive count
        // shows the top win sprite. Otherwise a positive GetInt3 shows the participation sprite,
        // and otherwise the slot shows empty.
        int mp = m_data.GetInt4();

        total_trophies += mp;
        
        if( 0 < mp)
        {
          m_mp_trophy_icon.sprite = m_trophy_levels.GetMaxWinTrophy();
        }
        else if( 0 < m_data.GetInt3())
        {
          m_mp_trophy_icon.sprite = m_trophy_levels.GetMultiplayerParticipatedTrophy();
        }
        else
        {
          m_mp_trophy_icon.sprite = m_trophy_levels.GetEmptyTrophy();
        }

        // Only the fill bar at index win_difficulty_index is active. With no wins that is index 0;
        // with wins at the hardest tier it is 5, which matches an entry only if the array has six.
        for( int i = 0; i < m_trophy_fillbars.Length; i++ )
        {
          m_trophy_fillbars[i].SetActive( i == win_difficulty_index );
        }

        // The wins text adds GetInt2 and the multiplayer count; the loop's win_count is not shown.
        m_wins.text = ( m_data.GetInt2() + mp ).ToString();

        m_medals.text = total_trophies.ToString();
      }

      // This also runs for disabled rows, so a disabled but visible row stays on screen with its
      // details hidden.
      gameObject.SetActive( m_data.IsVisible() );
    }

    /// <summary>
    /// The row has no selection or interaction visuals; OnInteracted finishes at once.
    /// </summary>
    void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
    {
    }

    System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
    {
      yield break;
    }

    void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
    {
    }

    bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
    {
      return m_data.IsEnabled();
    }
    bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
    {
      return m_data.IsSelectable();
    }
    bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
    {
      return m_data.IsVisible();
    }
    #endregion
  }
}
