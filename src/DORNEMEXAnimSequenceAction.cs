using System;
using System.Collections;

/// <summary>
/// Calls code at its point in a sequence; it takes no time and runs also when the sequence is
/// skipped.
/// </summary>
public class DORNEMEXAnimSequenceAction : IAnimatableSequenceBlock
{
    private readonly Action m_action;

    public DORNEMEXAnimSequenceAction(Action action)
    {
        m_action = action;
    }

    public IEnumerator Run()
    {
        m_action();
        yield break;
    }

    public void SkipToEnd()
    {
        m_action();
    }

    public void Stop()
    {
    }
}
