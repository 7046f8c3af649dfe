/*
 * Track selection list button that shows a title, a second label and a DLC tag with a scrim, and
 * drives its selected look through an OverlapingButtonAnimationSystem. The owning list binds data
 * through SetData, reports focus through OnSelected and OnDeselected, and waits on OnInteracted as
 * a coroutine. The animation system is initialized in Start. SetData must run before the query
 * methods or deselection, because they all read the stored data.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DORNEMEX;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class TrackSelectionMenuButton_N19 : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
  {
    [SerializeField] private TextMeshProUGUI m_title;
    [SerializeField] TextMeshProUGUI m_resource_name;
    [SerializeField] GameObject m_dlc_tag;
    [SerializeField] GameObject m_dlc_scrim;
    [SerializeField] OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

    /// <summary>
    /// Set by SetData and dereferenced by every query and by deselection, so it must be bound
    /// before those are called.
    /// </summary>
    private IMachMenuButtonDisplayable m_data;

    void set_state_to_regular( bool instant )
    {
      m_overlaping_button_anim_sys.SetSelected( false, instant );
    }

    /// <summary>
    /// Disabled looks the same as regular: both clear the selection in the animation system.
    /// </summary>
    void set_state_to_disabled( bool instant )
    {
      m_overlaping_button_anim_sys.SetSelected( false, instant );
    }

    void set_state_to_selected( bool instant )
    {
      m_overlaping_button_anim_sys.SetSelected( true, instant );
    }

    /// <summary>
    /// Deselection animates (instant is false), unlike the regular and disabled states that SetData
    /// sets instantly.
    /// </summary>
    void set_state_to_deselected()
    {
      if( !m_data.IsEnabled() )
      {
        set_state_to_disabled( false );
      }
      else
      {
        set_state_to_regular( false );
      }
    }

    // Use this for initialization
    void Start()
    {
      m_overlaping_button_anim_sys.Init();
    }

    #region Interface Methods
    void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
    {
      m_data = data;

      if( m_data.IsEnabled() )
      {
        m_title.text = m_data.GetLabel();
        m_resource_name.text = m_data.GetLabel2();
        // The single GetBool flag shows or hides the DLC tag and scrim together.
        m_dlc_tag.SetActive( m_data.GetBool() );
        m_dlc_scrim.SetActive( m_data.GetBool() );

        // A button that is already selected stays selected when the list rebinds its data. An
        // unselected one snaps to regular without animating.
        if( m_overlaping_button_anim_sys.GetSelected() )
        {
          set_state_to_selected( false );
        }
        else
        {
          set_state_to_regular( true );
        }
      }
      else
      {
        // Disabled entries keep whatever text they last had; only the selection look changes.
        set_state_to_disabled( true );
      }

      // Visibility is applied last, after every other state. An invisible entry deactivates its
      // whole GameObject.
      gameObject.SetActive( m_data.IsVisible() );
    }

    void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
    {
      set_state_to_selected( false );
    }

    /// <summary>
    /// Finishes only when the animation system's interaction coroutine finishes.
    /// </summary>
    IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
    {
      yield return m_overlaping_button_anim_sys.OnInteracted();
    }

    void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
    {
      set_state_to_deselected();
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

    #endregion
  }
}
