using System.Collections;

/// <summary>
/// One step of a DORNEMEXAnimSequence, played, skipped and stopped as the sequence is.
/// </summary>
public interface IAnimatableSequenceBlock
{
    IEnumerator Run();

    /// <summary>
    /// A run under way jumps to its end; otherwise the step's end is put in place at once.
    /// </summary>
    void SkipToEnd();

    void Stop();
}
