/*
 * Drives the highlight-replay overlay: a title bar with lap and title text, plus an in-between
 * fader splash and a cover-up splash, each with clip-counter pips. Awake caches the child widgets
 * and animators and hands this component to the replay highlights controller, and OnEnable starts
 * the highlights unless a one-shot flag says otherwise. TransitionClip plays a sequence that
 * animates out, runs the caller's work, refreshes the display and animates back in; m_is_playing
 * blocks overlapping sequences, and SkipToAnimComplete shows the cover-up and skips ahead. When
 * the overlay policy disallows highlight replay, every entry point returns early and the object
 * deactivates itself on enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSReplay : MachVisualComponent
{
    private const string IN_BETWEEN_LAP_TEXT_NAME = "InBetweenLapText";
    private const string IN_BETWEEN_MODE_TEXT_NAME = "InBetweenReplayLength";
    private const string LAP_TEXT_NAME = "LapText";
    private const string TITLE_TEXT_NAME = "TitleText";

    private TMPro.TextMeshProUGUI m_in_between_lap_text;
    private TMPro.TextMeshProUGUI m_in_between_mode_text;
    private TMPro.TextMeshProUGUI m_cover_up_lap_text;
    private TMPro.TextMeshProUGUI m_lap_text;
    private TMPro.TextMeshProUGUI m_title_text;
    private TMPro.TextMeshProUGUI m_mode_text;
    private GameObject m_fader;
    private GameObject m_cover_up;
    private GameObject m_title_bar;
    private UnityEngine.UI.Image m_fader_splash;
    private UnityEngine.UI.Image m_cover_up_splash;
    /// <summary>
    /// Pip images for the fader's clip counter; the cover-up has its own set in
    /// m_cover_up_clip_counter.
    /// </summary>
    private UnityEngine.UI.Image [] m_clip_counter;
    private UnityEngine.UI.Image [] m_cover_up_clip_counter;

    DORNEMEXAnimator m_trans_on;
    DORNEMEXAnimator m_trans_off;
    DORNEMEXAnimator m_reset;

    /// <summary>
    /// Cached in OnEnable rather than Awake; create_lap_text reads the focus car's lap through it.
    /// </summary>
    private JalvoTixMaster m_gm;

    /// <summary>
    /// True from the start of a TransitionClip sequence until its last action runs or the component
    /// is disabled; new sequences are refused meanwhile.
    /// </summary>
    private bool m_is_playing = false;
    /// <summary>
    /// Set once the sequence's middle action has run the caller's work; SkipToAnimComplete uses it
    /// to pick real or blank splash text.
    /// </summary>
    private bool m_has_done_work = false;
    /// <summary>
    /// One-shot: read and cleared by the next OnEnable.
    /// </summary>
    private bool m_please_do_not_restart_on_next_enable = false;
    private const string TRANS_ON_NAME = "TransOn";
    private const string TRANS_OFF_NAME = "TransOff";
    private const string RESET_NAME = "ResetOverlays";
    private const string FADER_NAME = "InBetween";
    private const string COVER_UP_NAME = "InBetweenCoverUp";
    private const string TITLE_BAR_NAME = "RaceHighlight";
    private const string CLIP_COUNTER_NAME = "ClipCounter";
    private const string MODE_TEXT = "ModeText";
    private const string LAP_SPLASH_STR = "LAP ";
    private const string LAP_0_STR = "RACE START";

    //------------------------------------------------------------------
    //params that are needed to setup the display
    public struct HighlightOverlayParams
    {
        public string title;
        public int lap;

        public bool usePrimary;
        public Sprite primaryHeadShot;
        public int primaryCar;
        public bool useSecondary;
        public Sprite secondaryHeadShot;
        public int secondaryCar;

        public float delay;
        public bool shouldFade;
        public bool isRestart;
        public bool shouldTransitionOff;
        public bool shouldTransitionOn;

        /// <summary>
        /// clipCount sets how many pips are visible, and currentClipIdx, counted from 0, sets how
        /// many of them are filled.
        /// </summary>
        public int clipCount;
        public int currentClipIdx;

        public bool showCoverUp;
        public bool hideHighlightLapDisplay;
    }

    /// <summary>
    /// Gate for every entry point: when the overlay policy disallows switching to highlight replay,
    /// nothing here touches the UI.
    /// </summary>
    private static bool script_is_enabled()
    {
        return Overlay.OverlayPolicy.AllowSwitchingToHighlightReplay();
    }

    // ------------------------------------------------------------------
    private void update_display(HighlightOverlayParams p)
    {
        if (!script_is_enabled())
            return;

        string lap_text = create_lap_text(p.lap);
        m_lap_text.text = lap_text;
        m_title_text.text = p.title;
        // The title bar shows only when the clip transitions on, and never when the lap display is
        // hidden.
        if (p.hideHighlightLapDisplay)
            m_title_bar.SetActive(false);
        else
            m_title_bar.SetActive(p.shouldTransitionOn);
    }

    // ------------------------------------------------------------------
    private void update_splash(HighlightOverlayParams p, string lap_text, int current_clip_idx, int clip_count)
    {
        if (!script_is_enabled())
            return;

        // The cover-up counter uses the passed index and count, which SkipToAnimComplete can set
        // to 0 to hide every pip; the fader counter below always uses the values in p.
        update_clip_counter(m_cover_up_clip_counter, current_clip_idx, clip_count);
        m_cover_up_lap_text.text = lap_text;
        // Restart clips get the restart splash and the mode name; other clips get the next-clip
        // splash and no mode text.
        m_cover_up_splash.sprite = p.isRestart ? MachStyleSupplier.replayRestartSplash : MachStyleSupplier.replayNextClipSplash;
        m_cover_up_lap_text.color = p.isRestart ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;
        m_in_between_mode_text.text = JalvoTixMaster.GetGlobal().GetReplayHighlightsController().GetFriendlyModeName();
        m_in_between_mode_text.gameObject.SetActive(p.isRestart);

        update_clip_counter(m_clip_counter, p.currentClipIdx, p.clipCount);
        m_in_between_lap_text.text = lap_text;
        m_fader_splash.sprite = p.isRestart ? MachStyleSupplier.replayRestartSplash : MachStyleSupplier.replayNextClipSplash;
        m_in_between_lap_text.color = p.isRestart ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;
        if (p.hideHighlightLapDisplay)
            m_title_bar.SetActive(false);
        else
            m_title_bar.SetActive(p.shouldTransitionOff);
    }

    // ------------------------------------------------------------------
    private void update_clip_counter(UnityEngine.UI.Image[] clip_counter, int current_clip_idx, int clip_count)
    {
        if (!script_is_enabled())
                return;

        // Pip ii shows when ii < clip_count and is filled when ii <= current_clip_idx. Example: 5
        // pips, count 3 and index 1 give two filled, one empty and two hidden; count 0 hides them
        // all.
        for (int ii = 0; ii < clip_counter.Length; ++ii)
        {
            clip_counter[ii].gameObject.SetActive(ii < clip_count);
            clip_counter[ii].sprite =
                ii <= current_clip_idx ? MachStyleSupplier.replayClipCountFilled :
                                         MachStyleSupplier.replayClipCountEmpty;
        }
    }

    // ------------------------------------------------------------------
    private string create_lap_text(int lap)
    {
        // Lap 0 or below falls back to the focus car's current lap, so lap 0 with the focus car on
        // lap 3 gives "LAP 3"; "RACE START" shows only when that lap is also 0 or below.
        string lap_text = lap > 0 ? (LAP_SPLASH_STR + lap) : LAP_0_STR;
        if (lap <= 0)
        {
            int cl = m_gm.GetFocusCarStats(0).cur_lap;
            if (cl > 0)
                lap_text = LAP_SPLASH_STR + cl;
        }
        return lap_text;
    }

    // ------------------------------------------------------------------
    private void Awake()
    {
        m_fader = VSUtil.FindChildComponent<Transform>(gameObject, FADER_NAME).gameObject;
        m_in_between_lap_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(m_fader, IN_BETWEEN_LAP_TEXT_NAME);
        m_in_between_mode_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(m_fader, IN_BETWEEN_MODE_TEXT_NAME);
        m_fader_splash = VSUtil.FindChildComponent<UnityEngine.UI.Image>(m_fader, FADER_NAME);

        Transform clip_counter = VSUtil.FindChildComponent<Transform>(m_fader, CLIP_COUNTER_NAME);
        // Collects every Image under the ClipCounter object, including one on that object itself
        // if present; their count caps how many pips can show.
        m_clip_counter = clip_counter.GetComponentsInChildren<UnityEngine.UI.Image>();

        m_cover_up = VSUtil.FindChildComponent<Transform>(gameObject, COVER_UP_NAME).gameObject;
        m_cover_up_lap_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(m_cover_up, IN_BETWEEN_LAP_TEXT_NAME);
        m_cover_up_splash = VSUtil.FindChildComponent<UnityEngine.UI.Image>(m_cover_up, COVER_UP_NAME);

        Transform clip_counter_cu = VSUtil.FindChildComponent<Transform>(m_cover_up, CLIP_COUNTER_NAME);
        m_cover_up_clip_counter = clip_counter_cu.GetComponentsInChildren<UnityEngine.UI.Image>();

        m_lap_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(gameObject, LAP_TEXT_NAME);
        m_title_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(gameObject, TITLE_TEXT_NAME);
        m_mode_text = VSUtil.FindChildComponent<TMPro.TextMeshProUGUI>(gameObject, MODE_TEXT);

        m_title_bar = VSUtil.FindChildComponent<Transform>(gameObject, TITLE_BAR_NAME).gameObject;

        Animator anim = GetComponent<Animator>();
        m_trans_on = new DORNEMEXAnimator(anim, TRANS_ON_NAME, false);
        m_trans_off = new DORNEMEXAnimator(anim, TRANS_OFF_NAME, false);
        m_reset = new DORNEMEXAnimator(anim, RESET_NAME, false);

        // Hands this overlay to the replay highlights controller.
        DORNEMEXReplayHighlightsController rh_controller = JalvoTixMaster.GetGlobal().GetReplayHighlightsController();
        rh_controller.SetReplayHighlightsOverlays(this);
    }

    // ------------------------------------------------------------------
    public void TransitionClip(HighlightOverlayParams p, System.Action work_during_overlay, bool should_transition_off, bool should_wait_before_start)
    {
        if (!script_is_enabled())
            return;

        // Ignored while inactive or while a sequence is already playing, so a request made during
        // a transition is dropped, not queued.
        if (gameObject.activeSelf && !m_is_playing)
        {
            m_is_playing = true;
            // setup the displays
            update_splash(p, create_lap_text(p.lap), p.currentClipIdx, p.clipCount);
            // The fader shows only for fading transitions, and the cover-up stays hidden unless a
            // skip brings it up.
            m_fader.SetActive(p.shouldFade);
            m_cover_up.SetActive(false);

            if (p.hideHighlightLapDisplay)
                m_title_bar.SetActive(false);
            else
                m_title_bar.SetActive(p.shouldTransitionOff);

            //setup the splash
            m_has_done_work = false;

            //setup (and kick off) the seqeunce
            List<IAnimatableSequenceBlock> seq_blocks = new List<IAnimatableSequenceBlock>();
            // Either plays the transition-off animation or, when not transitioning off, optionally
            // resets the overlays before a zero-length wait.
            if (should_transition_off)
            {
                seq_blocks.Add(new DORNEMEXAnimSequenceAnimator(m_trans_off, true));
            }
            else
            {
                if (p.shouldTransitionOn) seq_blocks.Add(new DORNEMEXAnimSequenceAnimator(m_reset, false));
                seq_blocks.Add(new DORNEMEXAnimSequenceWait(0));
            }

            // Runs between the outgoing and incoming animations: refreshes title and lap, runs the
            // caller's work, then marks the work done for SkipToAnimComplete.
            seq_blocks.Add(new DORNEMEXAnimSequenceAction(() =>
            {
                update_display(p);

                if (work_during_overlay != null)
                    work_during_overlay();

                m_has_done_work = true;
            }));
            // don't wait if we don't want to fade
            if (p.shouldFade)
                seq_blocks.Add(new DORNEMEXAnimSequenceWait(0.5f));
            // When fading, a half-second wait comes before this transition-on animation.
            seq_blocks.Add(new DORNEMEXAnimSequenceAnimator(m_trans_on, true));
            // clean-up
            seq_blocks.Add(new DORNEMEXAnimSequenceAction(() =>
            {
                // Final action: frees the overlay for the next transition and reactivates the
                // fader. If the coroutine is stopped first, OnDisable clears m_is_playing instead.
                m_is_playing = false;
                m_fader.SetActive(true);
            }));

            // The sequence runs as a coroutine on this component, and OnDisable stops it.
            StartCoroutine(m_anim_system.PlayTransition(new DORNEMEXAnimSequence(seq_blocks), true));
        }
    }

    // ------------------------------------------------------------------
    public void UpdateDisplay(HighlightOverlayParams p)
    {
        if (!script_is_enabled())
            return;

        update_display(p);
    }

    // ------------------------------------------------------------------
    public void PlayTransOn(HighlightOverlayParams p)
    {
        if (!script_is_enabled())
                return;

        if (gameObject.activeSelf && !m_is_playing)
        {
            // Runs the same sequence with no work and no transition-off, so only the optional
            // reset, the display refresh, any fade wait and transition-on play.
            TransitionClip(p, null, false, false);
        }
    }

    // ------------------------------------------------------------------
    public bool IsPlaying()
    {
        return m_is_playing;
    }

    // ------------------------------------------------------------------
    public void SkipToAnimComplete(HighlightOverlayParams p)
    {
        if (!script_is_enabled())
                return;

        if (m_is_playing)
        {
            // Shows the cover-up splash while the running sequence is skipped ahead.
            m_cover_up.SetActive(true);

            // Before the mid-sequence work has run, the cover-up gets blank lap text and a count
            // of 0, which hides all its pips.
            if (m_has_done_work)
                update_splash(p, create_lap_text(p.lap), p.currentClipIdx, p.clipCount);
            else
                update_splash(p, string.Empty, 0, 0);

            m_anim_system.PressSkipButton();
        }
    }

    // ------------------------------------------------------------------
    public void DisableHighlightsOverlays()
    {
        if (!script_is_enabled())
            return;

        m_cover_up.SetActive(false);
        m_fader.SetActive(false);
    }

    // ------------------------------------------------------------------
    public void PleaseDoNotRestartHighlightsOnNextEnable()
    {
        if (!script_is_enabled())
            return;

        m_please_do_not_restart_on_next_enable = true;
    }

    // ------------------------------------------------------------------
    protected override void OnEnable()
    {
        if (!script_is_enabled())
        {
            // Deactivates itself and skips base.OnEnable when highlights are not allowed.
            gameObject.SetActive(false);
            return;
        }

        m_gm = JalvoTixMaster.GetGlobal();
        // Starts the highlights on each enable unless PleaseDoNotRestartHighlightsOnNextEnable was
        // called since the last one.
        if (!m_please_do_not_restart_on_next_enable)
            JalvoTixMaster.GetGlobal().GetReplayHighlightsController().StartHighlights();
        m_please_do_not_restart_on_next_enable = false;

        base.OnEnable();
    }

    // ------------------------------------------------------------------
    void OnDisable()
    {
        if (!script_is_enabled())
                return;

        // Stopping the coroutine can skip the sequence's final action, so m_is_playing is cleared
        // here to let later transitions start.
        StopAllCoroutines();
        m_is_playing = false;
    }

    // ------------------------------------------------------------------
    void Update()
    {
        if (!script_is_enabled())
            return;

        // Refreshed every frame from the controller's friendly mode name.
        m_mode_text.text = JalvoTixMaster.GetGlobal().GetReplayHighlightsController().GetFriendlyModeName();
     }
}
