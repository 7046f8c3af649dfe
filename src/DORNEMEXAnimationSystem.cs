using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility.Coroutines;

/// <summary>
/// Plays a screen's animations. A transition is waited on by its caller; a decoration plays on
/// its own until it ends or is stopped, and playing a decoration again starts it over.
/// </summary>
public class DORNEMEXAnimationSystem
{
    /// <summary>The play of each decoration under way.</summary>
    private readonly Dictionary<IAnimatable, object> m_decorations = new Dictionary<IAnimatable, object>();

    /// <summary>The skippable transitions under way.</summary>
    private readonly List<IAnimatable> m_skippable_transitions = new List<IAnimatable>();

    /// <summary>
    /// Plays the animation and ends with it. When needs_back_inout_trans is set (callers pass
    /// whether the transition may be skipped), the player's skip button, or PressSkipButton, makes
    /// it jump to its end.
    /// </summary>
    public IEnumerator PlayTransition(IAnimatable anim, bool needs_back_inout_trans = false)
    {
        bool done = false;
        if (needs_back_inout_trans)
        {
            m_skippable_transitions.Add(anim);
        }
        DORNEMEXCoroutine.StartCoroutine(run_then(anim.Animate(), () => done = true));
        while (!done)
        {
            if (needs_back_inout_trans && m_skippable_transitions.Contains(anim) && MachUIWindowManager.ConsumeSkipPress())
            {
                skip(anim);
            }
            yield return null;
        }
        m_skippable_transitions.Remove(anim);
    }

    /// <summary>
    /// Every skippable transition under way jumps to its end, as if the player pressed skip.
    /// </summary>
    public void PressSkipButton()
    {
        foreach (IAnimatable anim in m_skippable_transitions.ToArray())
        {
            skip(anim);
        }
    }

    /// <summary>
    /// Puts the animation straight at its end: actions run, waits and states take no time.
    /// </summary>
    public IEnumerator PlayTransitionInstantly(IAnimatable anim)
    {
        anim.SkipToEnd();
        yield break;
    }

    public void PlayDecoration(IAnimatable anim)
    {
        StopDecoration(anim);
        object play = new object();
        m_decorations[anim] = play;
        DORNEMEXCoroutine.StartCoroutine(run_then(anim.Animate(), () => decoration_ended(anim, play)));
    }

    public bool IsDecorationPlaying(IAnimatable anim)
    {
        return m_decorations.ContainsKey(anim);
    }

    public void StopDecoration(IAnimatable anim)
    {
        if (m_decorations.Remove(anim))
        {
            anim.Stop();
        }
    }

    public void StopAllDecorations()
    {
        foreach (IAnimatable anim in new List<IAnimatable>(m_decorations.Keys))
        {
            StopDecoration(anim);
        }
    }

    /// <summary>
    /// A transition is skipped once.
    /// </summary>
    private void skip(IAnimatable anim)
    {
        m_skippable_transitions.Remove(anim);
        anim.SkipToEnd();
    }

    private void decoration_ended(IAnimatable anim, object play)
    {
        object current;
        if (m_decorations.TryGetValue(anim, out current) && current == play)
        {
            m_decorations.Remove(anim);
        }
    }

    private static IEnumerator run_then(IEnumerator routine, Action then)
    {
        yield return routine;
        then();
    }
}
