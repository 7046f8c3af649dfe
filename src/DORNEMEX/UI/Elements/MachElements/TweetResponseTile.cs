/*
 * List tile for one reply option, shown as a line of text. When not selected the text is dimmed to
 * 40% opacity; when selected it is at full opacity with a highlight. The list binds data through
 * SetData and moves focus with OnSelected and OnDeselected, while Update copies the bound title
 * into the text every frame and blanks it while nothing is bound. Of the
 * IMachVListControlDisplayable members, only SetEnabled has an effect.
 */
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class TweetResponseTile : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMachVListControlDisplayable, IMGIAnimatable
  {
    [SerializeField] TextMeshProUGUI m_response_message;
    [SerializeField] GameObject m_highlight;

    IMachMenuButtonDisplayable m_data;
    /// <summary>
    /// Remembers the last state applied, so SetData can reapply the same look when new data is
    /// bound.
    /// </summary>
    bool m_is_selected;

    void set_state_to_regular()
    {
      m_is_selected = false;
      m_highlight.SetActive( false );
      m_response_message.alpha = 0.4f;
    }

    void set_state_to_selected()
    {
      m_is_selected = true;
      m_highlight.SetActive( true );
      m_response_message.alpha = 1;
    }

    /// <summary>
    /// Disabled looks the same as regular: dimmed, with no highlight, and it also clears
    /// m_is_selected.
    /// </summary>
    void set_state_to_disabled()
    {
      set_state_to_regular();
    }
    
    private void set_visuals_from_data( bool is_data_valid )
    {
      if( is_data_valid )
      {
        m_response_message.text = m_data.GetTitle();
      }
      else
      {
        m_response_message.text = string.Empty;
      }
    }

    void OnAwake()
    {
      set_state_to_regular();
    }
    /// <summary>
    /// The text is written every frame rather than in SetData, so it follows changes to the bound
    /// object's title. Null data gives empty text.
    /// </summary>
    void Update()
    {
      set_visuals_from_data( m_data != null );
    }
    #region Interface Methods
    void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
    {
      m_data = data;

      // SetData dereferences data without a check, so it needs non-null data. Selection survives a
      // rebind only when the new data is enabled.
      if( m_data.IsEnabled() )
      {
        if( m_is_selected )
        {
          set_state_to_selected();
        }
        else
        {
          set_state_to_regular();
        }
      }
      else
      {
        set_state_to_disabled();
      }

      // Visibility is applied last and deactivates the whole tile when the data is not visible.
      gameObject.SetActive( m_data.IsVisible() );
    }

    void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
    {
      set_state_to_selected();
    }

    System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
    {
      yield break;
    }

    /// <summary>
    /// Needs bound data, because it dereferences m_data.
    /// </summary>
    void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
    {
      if( m_data.IsEnabled() )
      {
        set_state_to_regular();
      }
      else
      {
        set_state_to_disabled();
      }
    }

    bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
    {
      return m_data.IsEnabled();
    }

    bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
    {
      return 
        m_data.IsSelectable();
    }
    bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
    {
      return m_data.IsVisible();
    }

    #region IMachVListControlDisplayable Implementation

    System.Collections.IEnumerator IMachVListControlDisplayable.Increment( bool value )
    {
      yield break;
    }

    System.Collections.IEnumerator IMachVListControlDisplayable.Decrement( bool value )
    {
      yield break;
    }

    void IMachVListControlDisplayable.InitVisuals( bool value1, bool value2, DORNEMEXAnimationSystem anim_system )
    {
      return;
    }

    void IMachVListControlDisplayable.SetArrowStatus( bool value1, bool value2 )
    {
      return;
    }

    /// <summary>
    /// Both values give the same dimmed look, and both clear the selection.
    /// </summary>
    void IMachVListControlDisplayable.SetEnabled( bool enable )
    {
      if( enable )
      {
        set_state_to_regular();
      }
      else
      {
        set_state_to_disabled();
      }
    }

    void IMachVListControlDisplayable.SetTitle( string title )
    {
      return;
    }

    /// <summary>
    /// This tile has no attach point.
    /// </summary>
    GameObject IMachVListControlDisplayable.GetAttachPoint()
    {
      return null;
    }

    #endregion //IMachVListControlDisplayable Implementation

    #endregion
  }

}
