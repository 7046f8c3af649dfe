/*
 * Plays a fade-out, runs a callback, then fades back in, for the replay highlights controller that
 * Start registers it with. m_is_fading stops a second fade from starting while one runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSReplayFader : MachVisualComponent
{
    private const string ANIM_FADE_OUT = "FadeOut";
    private const string ANIM_FADE_IN = "FadeIn";

    private Animator m_animator;
    private DORNEMEXAnimator m_fade_out;
    private DORNEMEXAnimator m_fade_in;

    bool m_is_fading = false;

    // ------------------------------------------------------------------
    void Start ()
    {
        m_animator = GetComponent<Animator>();
        m_fade_out = new DORNEMEXAnimator(m_animator, ANIM_FADE_OUT, false);
        m_fade_in = new DORNEMEXAnimator(m_animator, ANIM_FADE_IN, false);
        JalvoTixMaster.GetGlobal().GetReplayHighlightsController().SetReplayFader(this);
    }

    // ------------------------------------------------------------------
    void Update ()
    {
    }

    // ------------------------------------------------------------------
    void OnDisable ()
    {
        // Coroutines stop when the object is disabled, so the last action may never run.
        m_is_fading = false;
    }

    // ------------------------------------------------------------------
    public void RestartFade(System.Action stuff_to_do)
    {
        // When the fader is not active and enabled, the callback runs at once with no fade.
        if (!isActiveAndEnabled)
        {
            stuff_to_do();
            return;
        }

        // A request made while a fade is running is ignored, and its callback is not run.
        if (!m_is_fading)
        {
            //animate out
            DORNEMEXAnimSequence seq = new DORNEMEXAnimSequence(new List<IAnimatableSequenceBlock>
            {
                //do stuff
                new DORNEMEXAnimSequenceAnimator(m_fade_out, true),
                new DORNEMEXAnimSequenceAction(stuff_to_do),
                new DORNEMEXAnimSequenceAnimator(m_fade_in, true),
                new DORNEMEXAnimSequenceAction( () => { m_is_fading = false; } ),
            });

            // Cleared by the last action in the sequence, or in OnDisable if the coroutine is
            // stopped part-way.
            m_is_fading = true;
            StartCoroutine(m_anim_system.PlayTransition(seq));
        }
    }
}
