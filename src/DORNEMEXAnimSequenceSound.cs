using System.Collections;
using DORNEMEX.AudioSystem;

/// <summary>
/// Plays a UI sound at its point in a sequence. A looping sound is one of a repeated run (the
/// ticks of a count): it stays silent when the sequence is skipped, so a skipped count only sounds
/// its last, non-looping step.
/// </summary>
public class DORNEMEXAnimSequenceSound : IAnimatableSequenceBlock
{
    private readonly UISound m_sound;
    private readonly bool m_is_looping;

    public DORNEMEXAnimSequenceSound(UISound sound, bool is_looping)
    {
        m_sound = sound;
        m_is_looping = is_looping;
    }

    public IEnumerator Run()
    {
        DORNEMEXAudio.PlayUISound(m_sound);
        yield break;
    }

    public void SkipToEnd()
    {
        if (!m_is_looping)
        {
            DORNEMEXAudio.PlayUISound(m_sound);
        }
    }

    public void Stop()
    {
    }
}
