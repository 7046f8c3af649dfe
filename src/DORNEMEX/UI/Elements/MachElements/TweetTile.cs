/*
 * List tile for a social message. It shows a driver headshot, name and handle, message text or a
 * video marker, a reply sent box, and a relationship banner whose color and name MachStyleSupplier
 * derives from a score. Update refreshes these from the bound data every frame unless a coroutine
 * has set m_animation_running, so an animation in progress is not overwritten. Selection plays
 * Selected or Deselected on one Animator. ShowActionOptions and HideActionOptions play action
 * panel transitions through m_anim_system, and PlayReplySent fades the banner to a new score and
 * shows the sent reply.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
  public class TweetTile : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMachVListControlDisplayable, IMGIAnimatable
  {
    [SerializeField] Image m_headshot;
    [SerializeField] TextMeshProUGUI m_driver_name;
    [SerializeField] TextMeshProUGUI m_driver_handle;
    [SerializeField] TextMeshProUGUI m_message;
    [SerializeField] GameObject m_text_display;
    [SerializeField] GameObject m_video_display;
    [SerializeField] GameObject m_reply_sent_rect;
    [SerializeField] TextMeshProUGUI m_reply_sent_text;
    [SerializeField] Image m_relation_background;
    [SerializeField] TextMeshProUGUI m_relation_text;
    [SerializeField] GameObject m_reply_actions;
    [SerializeField] TextMeshProUGUI m_positive_action_text;
    [SerializeField] TextMeshProUGUI m_negative_action_text;
    [SerializeField] GameObject m_action_divider;
    [SerializeField] GameObject m_watch_action;
    [SerializeField] TextMeshProUGUI m_watch_text;

    [SerializeField] Animator m_button_animator;
    [SerializeField] Animator m_action_animator;
    /// <summary>
    /// State hashes are computed once per instance for Animator.Play. The action animation names
    /// stay strings because they are passed to DORNEMEXAnimator.
    /// </summary>
    int DESELECTED_ANIM = Animator.StringToHash("Deselected");
    int SELECTED_ANIM = Animator.StringToHash("Selected");

    string SHOW_ACTIONS_ANIM = "ShowActions";
    string HIDE_ACTIONS_ANIM = "HideActions";
    /// <summary>
    /// Last known video flag. ShowActionOptions keeps the previous value when no data is bound.
    /// </summary>
    bool m_has_video;
    /// <summary>
    /// True while any of the three coroutines runs. Update skips refreshing visuals while it is
    /// set, so a fade is not reset by the bound data.
    /// </summary>
    bool m_animation_running;

    IMachMenuButtonDisplayable m_data;
    bool m_is_selected;

    void set_state_to_regular()
    {
      m_button_animator.Play(DESELECTED_ANIM);
      m_is_selected = false;
    }

    void set_state_to_selected()
    {
      m_button_animator.Play(SELECTED_ANIM);
      m_is_selected = true;
    }

    void set_state_to_disabled()
    {
      set_state_to_regular();
    }

    private void set_visuals_from_data( bool is_data_valid )
    {
      if( is_data_valid )
      {
        m_driver_name.text = m_data.GetTitle();
        m_driver_handle.text = m_data.GetSubHeading();
        m_headshot.sprite = m_data.GetImage();
        m_headshot.gameObject.SetActive(true);
        m_message.text = m_data.GetLabel();

        m_has_video = m_data.GetBool();

        // The text area shows only when GetLabel has content, and the video display follows
        // GetBool, so both can show at once.
        m_text_display.SetActive(!string.IsNullOrEmpty( m_data.GetLabel()));
        m_video_display.SetActive(m_has_video);

        // Comment Sent Box
        m_reply_sent_rect.SetActive( !m_data.GetBool2());
        m_reply_sent_text.text = m_data.GetLabel2() + " SENT";

        // Relationship Box
        set_relationship(m_data.GetInt());
      }
      else
      {
        m_driver_name.text = string.Empty;
        m_driver_handle.text = string.Empty;
        m_headshot.sprite = null;
        m_message.text = string.Empty;
        m_headshot.gameObject.SetActive(false);

        // With no data, the text area stays visible but empty, and the video and reply box are
        // hidden.
        m_text_display.SetActive(true);
        m_video_display.SetActive(false);

        m_reply_sent_rect.SetActive(false);
      }
    }

    void OnAwake()
    {
      set_state_to_regular();
    }
    void Update()
    {
      if( !m_animation_running)
      {
        set_visuals_from_data( m_data != null );
      }
    }

    void set_relationship(int relationship_score)
    {
      m_relation_background.color = MachStyleSupplier.relationStateColor(relationship_score);
      m_relation_text.text = MachStyleSupplier.relationStateName(relationship_score);
    }

    #region Interface Methods
    void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
    {
      m_data = data;

      // An enabled tile keeps its current selection across a rebind; a disabled one drops to the
      // regular look.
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
    }

    void IMachVListControlDisplayable.SetArrowStatus( bool value1, bool value2 )
    {
    }

    /// <summary>
    /// Both values play Deselected and clear the selection.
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
    }

    GameObject IMachVListControlDisplayable.GetAttachPoint()
    {
      return null;
    }

    public IEnumerator ShowActionOptions(string postiveText, string negativeText, bool alreadyViewed )
    {
      m_animation_running = true;

      // A null or empty positive text hides both reply actions. Example: "Like" with a video shows
      // the replies, the divider and Watch; a null positive text with a video shows only Watch.
      bool show_replies = !string.IsNullOrEmpty(postiveText);

      m_reply_actions.SetActive(show_replies);
      m_positive_action_text.text = postiveText;
      m_negative_action_text.text = negativeText;
      m_has_video = m_data != null ? m_data.GetBool() : m_has_video;

      m_action_divider.SetActive(show_replies && m_has_video);
      m_watch_action.SetActive(m_has_video);

      m_watch_text.text = alreadyViewed ? "Rewatch" : "Watch";

      DORNEMEXAnimator transition_actions_on = new DORNEMEXAnimator(m_action_animator, SHOW_ACTIONS_ANIM, false);
      // Waits for the transition to end before clearing the flag, so Update resumes refreshing
      // only afterwards.
      yield return m_anim_system.PlayTransition(transition_actions_on, false);

      m_animation_running = false; 
    }

    public IEnumerator HideActionOptions()
    {
      m_animation_running = true;

      DORNEMEXAnimator transition_actions_off = new DORNEMEXAnimator(m_action_animator, HIDE_ACTIONS_ANIM, false);
      // PlayDecoration is not waited on. The flag clears in the same frame, and the coroutine then
      // yields one frame.
      m_anim_system.PlayDecoration(transition_actions_off);

      m_animation_running = false;

      yield return null;
    }

    public IEnumerator PlayReplySent(int newRelationshipScore, string replySent)
    {
      m_animation_running = true;

      // Lengths in seconds of the fade out and the fade in that follow.
      const float time = 0.3f;
      const float time_2 = 0.6f;

      // Fade the old relationship out.
      Color relation_text_color = m_relation_text.color;
      float t = 0;
      while( t < time )
      {
        // Each frame lerps from the alpha already reached, so every frame closes a growing share
        // of the remaining gap. Example: at t/time 0.5, an alpha of 0.8 becomes 0.4.
        relation_text_color.a = Mathf.Lerp( relation_text_color.a, 0.0f, t / time );
        m_relation_text.color = relation_text_color;

        t += Time.deltaTime;
        yield return null;
      }

      // Update the text values 
      Color new_relation_banner_color = MachStyleSupplier.relationStateColor(newRelationshipScore);

      // The name, reply text and reply box change while the text is faded out.
      m_relation_text.text = MachStyleSupplier.relationStateName(newRelationshipScore);
      m_reply_sent_text.text = replySent + " SENT";
      m_reply_sent_rect.SetActive(true);

      // Re-read so the fade in starts from the alpha the fade out reached.
      relation_text_color = m_relation_text.color;
      t = 0;
      while( t < time_2 )
      {
        // The background color and text alpha move toward the new banner color and full opacity in
        // the same way, over 0.6 seconds.
        m_relation_background.color = Color.Lerp( m_relation_background.color, new_relation_banner_color, t / time_2 );
        relation_text_color.a = Mathf.Lerp( relation_text_color.a, 1.0f, t / time_2 );
        m_relation_text.color = relation_text_color;

        t += Time.deltaTime;
        yield return null;
      }

      // Once the flag clears, Update calls set_relationship again with the bound data's GetInt.
      // The data must therefore match newRelationshipScore, or the banner is replaced on the next
      // frame.
      m_animation_running = false;
    }

    #endregion
  }
}
