using System.Collections;
using UnityEngine;

/// <summary>
/// One state of an Animator, played from its start. Without a renderer the state still takes
/// STATE_SECONDS before it counts as done; a looping state runs until it is stopped or skipped.
/// </summary>
public class DORNEMEXAnimator : IAnimatable
{
    public const float STATE_SECONDS = 0.1f;

    private readonly Animator m_animator;
    private readonly string m_state;
    private readonly bool m_is_looping;

    /// <summary>The current play; a new play or Stop moves it on, which ends an earlier play.</summary>
    private int m_play;
    private int m_running_play = -1;
    private int m_skipped_play = -1;

    public DORNEMEXAnimator(Animator animator, string state_name, bool is_looping = false)
    {
        m_animator = animator;
        m_state = state_name;
        m_is_looping = is_looping;
    }

    public IEnumerator Animate()
    {
        if (m_animator == null)
        {
            yield break;
        }
        int play = ++m_play;
        m_running_play = play;
        m_animator.Play(m_state);
        float end_time = Time.time + STATE_SECONDS;
        while (play == m_play && m_skipped_play != play && (m_is_looping || Time.time < end_time))
        {
            yield return null;
        }
        if (m_running_play == play)
        {
            m_running_play = -1;
        }
        if (m_skipped_play == play)
        {
            set_end_pose();
        }
    }

    public void SkipToEnd()
    {
        if (m_running_play == m_play)
        {
            m_skipped_play = m_play;
        }
        else
        {
            set_end_pose();
        }
    }

    public void Stop()
    {
        ++m_play;
    }

    private void set_end_pose()
    {
        if (m_animator != null)
        {
            // Normalized time 1 is the state's last pose.
            m_animator.Play(m_state, 0, 1.0f);
        }
    }
}
