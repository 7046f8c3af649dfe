/*
 * Holds a sequence for a time by yielding frames until Time.time passes an end time. Each Run
 * takes a new play number, so Stop (which moves the number on) or SkipToEnd (which marks the
 * running play) ends the loop when it is next resumed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds a sequence for a time; a skipped or stopped wait ends at once.
/// </summary>
public class DORNEMEXAnimSequenceWait : IAnimatableSequenceBlock
{
    private readonly float m_seconds;

    private int m_play;
    private int m_running_play = -1;
    private int m_skipped_play = -1;

    public DORNEMEXAnimSequenceWait(float seconds)
    {
        m_seconds = seconds;
    }

    public IEnumerator Run()
    {
        int play = ++m_play;
        m_running_play = play;
        float end_time = Time.time + m_seconds;
        // Zero or negative seconds yield no frame at all.
        while (Time.time < end_time && play == m_play && m_skipped_play != play)
        {
            yield return null;
        }
        if (m_running_play == play)
        {
            m_running_play = -1;
        }
    }

    public void SkipToEnd()
    {
        // When no play is running, a skip does nothing, because a wait leaves no end state to set.
        if (m_running_play == m_play)
        {
            m_skipped_play = m_play;
        }
    }

    public void Stop()
    {
        ++m_play;
    }
}
