using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls code once a frame for a time with the progress from 0 to 1. The last call is with 1,
/// also when the block is skipped; a stopped block makes no last call.
/// </summary>
public class DORNEMEXAnimSequenceActionOverTime : IAnimatableSequenceBlock
{
    private readonly float m_seconds;
    private readonly Action<float> m_action;

    private int m_play;
    private int m_running_play = -1;
    private int m_skipped_play = -1;

    public DORNEMEXAnimSequenceActionOverTime(float seconds, Action<float> action)
    {
        m_seconds = seconds;
        m_action = action;
    }

    public IEnumerator Run()
    {
        int play = ++m_play;
        m_running_play = play;
        float elapsed = 0.0f;
        while (elapsed < m_seconds && play == m_play && m_skipped_play != play)
        {
            m_action(elapsed / m_seconds);
            yield return null;
            elapsed += Time.deltaTime;
        }
        if (m_running_play == play)
        {
            m_running_play = -1;
        }
        if (play == m_play)
        {
            m_action(1.0f);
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
            m_action(1.0f);
        }
    }

    public void Stop()
    {
        ++m_play;
    }
}
