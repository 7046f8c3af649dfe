using System.Collections;
using DORNEMEX.Utility.Coroutines;

/// <summary>
/// Plays an animator state inside a sequence. A blocking one holds the sequence until the state
/// is done; a non-blocking one starts the state and lets the sequence go on at once.
/// </summary>
public class DORNEMEXAnimSequenceAnimator : IAnimatableSequenceBlock
{
    private readonly DORNEMEXAnimator m_animator;
    private readonly bool m_blocks;

    public DORNEMEXAnimSequenceAnimator(DORNEMEXAnimator animator, bool blocks = true)
    {
        m_animator = animator;
        m_blocks = blocks;
    }

    public IEnumerator Run()
    {
        if (m_blocks)
        {
            yield return m_animator.Animate();
        }
        else
        {
            DORNEMEXCoroutine.StartCoroutine(m_animator.Animate());
        }
    }

    public void SkipToEnd()
    {
        m_animator.SkipToEnd();
    }

    public void Stop()
    {
        m_animator.Stop();
    }
}
