using System.Collections;

/// <summary>
/// Something the animation system plays: an animator state or a sequence of blocks.
/// </summary>
public interface IAnimatable
{
    /// <summary>
    /// Plays from the start to the end. Playing again starts a new play; the earlier one ends.
    /// </summary>
    IEnumerator Animate();

    /// <summary>
    /// A play under way jumps to its end; otherwise the end is put in place at once.
    /// </summary>
    void SkipToEnd();

    /// <summary>
    /// A play under way ends where it is.
    /// </summary>
    void Stop();
}
