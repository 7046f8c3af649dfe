using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Blocks run one after the other; a looping sequence starts over until it is stopped or
/// skipped. Skipping puts every block left at its end: actions still run, waits take no time.
/// </summary>
public class DORNEMEXAnimSequence : IAnimatable
{
    private readonly List<IAnimatableSequenceBlock> m_blocks;
    private readonly bool m_is_looping;

    private int m_play;
    private int m_running_play = -1;
    private int m_skipped_play = -1;
    private IAnimatableSequenceBlock m_current;

    public DORNEMEXAnimSequence(List<IAnimatableSequenceBlock> blocks, bool is_looping = false)
    {
        m_blocks = blocks;
        m_is_looping = is_looping;
    }

    public IEnumerator Animate()
    {
        int play = ++m_play;
        m_running_play = play;
        do
        {
            foreach (IAnimatableSequenceBlock block in m_blocks)
            {
                if (play != m_play)
                {
                    yield break;
                }
                if (m_skipped_play == play)
                {
                    block.SkipToEnd();
                    continue;
                }
                m_current = block;
                yield return block.Run();
            }
            if (m_is_looping && play == m_play && m_skipped_play != play)
            {
                // A loop of blocks that take no time still gives the frame back each pass.
                yield return null;
            }
        }
        while (m_is_looping && play == m_play && m_skipped_play != play);
        if (m_running_play == play)
        {
            m_running_play = -1;
            m_current = null;
        }
    }

    public void SkipToEnd()
    {
        if (m_running_play == m_play)
        {
            m_skipped_play = m_play;
            if (m_current != null)
            {
                m_current.SkipToEnd();
            }
        }
        else
        {
            foreach (IAnimatableSequenceBlock block in m_blocks)
            {
                block.SkipToEnd();
            }
        }
    }

    public void Stop()
    {
        ++m_play;
        if (m_current != null)
        {
            m_current.Stop();
            m_current = null;
        }
    }
}
