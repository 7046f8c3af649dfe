/*
 * Drives the practice/qualify goal HUD for one viewport's focus car: goal time, running or
 * previous lap time, fastest lap, time remaining, laps to go, a checkmark animator and a warning
 * animator. Awake finds the children and subscribes to the new-lap and restart-race-mode events.
 * OnEnable resets per-enable state, picks the medal sprite, loads the goal time and notes whether
 * the fastest lap already meets it. Update then polls car stats each frame, reports the goal once
 * per enable when the fastest lap reaches it, and stops updating the goal text and warning. The
 * completion sound flag is reset only by restarts into practice or qualify modes.
 */
using UnityEngine;
using DORNEMEX;
using TMPro;
using UnityEngine.UI;

public class VSPracticeGoalPanel : MonoBehaviour, IVisualRequiringViewport {
    JalvoTixMaster           m_gm;
    const string            CHECKMARK_OFF_ANIM        = "Off";
    const string            CHECKMARK_WIN_ANIM        = "Win";
    const string            CHECKMARK_ALREADY_WON_ANIM= "AlreadyWon";
    const string            WARNING_OFF_ANIM          = "Off";
    const string            WARNING_PULSE_ANIM        = "Pulse";
    const string            WARNING_ON_ANIM           = "On";
    private bool            SHOULD_SHOW_LAPS_REMAINING= false;
    private GameObject      m_fastest_lap_panel;
    private GameObject      m_laps_left_panel;
    [SerializeField]
    private Image           m_medal_graphic;
    [SerializeField]
    private Sprite          m_practice_medal;
    [SerializeField]
    private Sprite          m_qualify_medal;
    TextMeshProUGUI         m_time_remaining;
    TextMeshProUGUI         m_title;
    TextMeshProUGUI         m_goal_header;
    TextMeshProUGUI         m_time_to_beat;
    TextMeshProUGUI         m_cur_lap_time;
    TextMeshProUGUI         m_fastest_lap_time;
    TextMeshProUGUI         m_laps_left;
    TextMeshProUGUI         m_end_practice_text;
    public Animator         m_checkmark_animator;
    public Animator         m_warning_animator;
    /// <summary>
    /// -1 means no goal loaded; a fastest lap must be above 0, so it can never be at or under -1,
    /// and the goal cannot register until OnEnable loads a real value.
    /// </summary>
    float                   m_goal_time         = -1;
    bool                    m_has_beaten_challenge;
    bool                    m_has_played_challenge_completed_sound;
    bool                    m_is_qualify_session_over;
    bool                    m_has_started_stage_qualify;
    float                   m_show_prev_time_countdown_t;   // for 3 seconds after a new lap, show prev lap time
    /// <summary>
    /// True when the fastest lap already met the goal at enable time; it picks the AlreadyWon
    /// animation and suppresses the completion sound.
    /// </summary>
    bool                    m_beaten_already;

    private int             m_viewport_idx;
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx) { m_viewport_idx= viewport_idx; }

    /// <summary>
    /// Width of the window before the goal time in which the warning pulses.
    /// </summary>
    float warning_seconds() {
        return 3.0f;
    }

    /// <summary>
    /// Restart handler: the goal time is reset for every mode, but the completion sound is re-armed
    /// only for qualify, practice and restarting interactive practice.
    /// </summary>
    void cb_new_race_mode(PhysType.RaceMode rm) {
        bool    b   = (rm == PhysType.RaceMode.RM_QUALIFY   ||
                        rm == PhysType.RaceMode.VRM_RESTARTING_INTERACTIVE_PRACTICE_MODE ||
                        rm == PhysType.RaceMode.RM_PRACTICE);
        if (b)
            m_has_played_challenge_completed_sound = false;

        m_goal_time = -1.0f;
    }

    /// <summary>
    /// Laps by other cars are ignored. For the focus car this starts a 3-second window in which
    /// Update shows the last lap time instead of the running one.
    /// </summary>
    void notify_new_lap(int car, int lap, float time, int pos) {
        if (car != JalvoTixMaster.GetGlobal().GetFocusCar(m_viewport_idx))
            return;

        m_show_prev_time_countdown_t = 3.0f;
    }

    float goal_time() {
        return m_goal_time;
    }

    void Awake() {
        m_time_remaining            = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "TimeRemainingText");
        m_title                     = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "TitleText");
        m_fastest_lap_panel         = VSUtil.FindChildComponent<Transform>(this.gameObject, "FastestLapRow").gameObject;
        m_laps_left_panel           = VSUtil.FindChildComponent<Transform>(this.gameObject, "LapsLeftRow").gameObject;
        m_end_practice_text         = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "EndPractice");
        m_goal_header               = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "GoalHeader");
        m_time_to_beat              = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "TimeToBeat");
        m_cur_lap_time              = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "CurLap");
        m_fastest_lap_time          = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "FastestLap");
        m_laps_left                 = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "LapsLeftLabel");
        // The animators are public fields that are not looked up by name, so they must be assigned
        // before Awake runs.
        m_checkmark_animator.Play(CHECKMARK_OFF_ANIM);
        m_warning_animator.Play(WARNING_OFF_ANIM);
        m_has_beaten_challenge      = false;
        m_show_prev_time_countdown_t= 0.0f;

        // Subscribed in Awake rather than OnEnable, so the handlers stay attached while the panel
        // is disabled and are added once per object.
        DORNEMEXProviderManager.GetGlobal().GetRecordProvider().NewLapEvent += notify_new_lap;
        JalvoTixMaster.GetGlobal().RestartNewRaceModeEvent += cb_new_race_mode;
    }

    void OnEnable() {
        m_gm = JalvoTixMaster.GetGlobal();
        m_checkmark_animator.Play(CHECKMARK_OFF_ANIM);
        m_warning_animator.Play(WARNING_OFF_ANIM);
        m_has_beaten_challenge      = false;
        m_fastest_lap_panel.SetActive(true);
        m_laps_left_panel.SetActive(false);
        m_is_qualify_session_over   = false;
        m_has_started_stage_qualify = false;
        m_time_remaining.gameObject.SetActive(true);
        PhysType.RaceMode rm        = PhysDLL.GetRaceMode();
        // In qualify, the fastest-lap row shows only for time-limited sessions. The sprite is
        // swapped only when both the image and the matching sprite are assigned.
        if (rm == PhysType.RaceMode.RM_QUALIFY) {
            bool time_limited   = m_gm.IsContestTimeLimited();
            m_fastest_lap_panel.SetActive(time_limited);
            if (m_medal_graphic != null && m_qualify_medal != null) {
                m_medal_graphic.sprite  = m_qualify_medal;
            }
        }
        else if (m_medal_graphic != null && m_practice_medal != null){
            m_medal_graphic.sprite = m_practice_medal;
        }
        m_beaten_already            = false;
        PhysType.LCarStats cs       = JalvoTixMaster.GetGlobal().GetFocusCarStats(m_viewport_idx);
        m_goal_time                 = JalvoTixMaster.GetGlobal().GetPracticeQualifyGoalTime();
        // Example: goal 45.0 and fastest 44.8 mark the goal as already beaten; a fastest lap of 0
        // means no lap yet, so it does not.
        if (cs.fastest_lap > 0 && cs.fastest_lap <= goal_time())
            m_beaten_already        = true;
        update_title_text();
    }

    /// <summary>
    /// Practice gets fixed titles. Time-limited qualify shows "Session N" with N one above the
    /// zero-based round, so round 0 reads "Session 1". Lap-based qualify hides the time remaining
    /// and shows "Pole" as the header when there is no career progress. Any other mode hits the
    /// assert and leaves the title as it was.
    /// </summary>
    void update_title_text() {
        PhysType.RaceMode rm        = PhysDLL.GetRaceMode();
        m_goal_header.text          = "Goal";
        if (rm == PhysType.RaceMode.RM_PRACTICE) {
            m_title.text                = "Practice";
            m_end_practice_text.text    = "End Practice";
        }
        else if (rm == PhysType.RaceMode.RM_QUALIFY) {
            m_end_practice_text.text    = "End Qualify";
            if (m_gm.IsContestTimeLimited()) {
                PhysType.QualifyStatus qs;
                PhysDLL.QMGetQualifyStatus(out qs);
                int cur_round           = qs.current_round + 1;
                m_title.text            = string.Format("Session {0}", cur_round);
            }
            else {
                ICareerStatus cs        = JalvoTixMaster.GetGlobal().GetCareerStatus();
                bool    has_career      = cs.HasCareerProgress();
                m_goal_header.text      = has_career ? "Goal" : "Pole";
                m_title.text            = "Qualify";
                m_time_remaining.gameObject.SetActive(false);
            }
        }
        else DORNEMEXDebug.Assert(false);
    }

    /// <summary>
    /// Needs both an unexpired countdown and a recorded last lap; otherwise the running lap time is
    /// shown.
    /// </summary>
    bool should_show_prev_lap_time(PhysType.LCarStats cs) {
        return m_show_prev_time_countdown_t > 0.0f && cs.last_laptime > 0.0f;
    }

    void Update() {
        // The countdown can end slightly below zero, and the > 0 tests treat that as expired.
        if (m_show_prev_time_countdown_t > 0.0f)
            m_show_prev_time_countdown_t -= Time.deltaTime;
        PhysType.RaceMode rm        = PhysDLL.GetRaceMode();
        PhysType.LCarStats cs       = JalvoTixMaster.GetGlobal().GetFocusCarStats(m_viewport_idx);
        m_time_remaining.text       = VSUtil.FormatTimeLimit(m_gm.GetTimeRemaining());
        m_fastest_lap_time.text     = VSUtil.FormatLapTime(cs.fastest_lap);
        // Lap-based qualify only: laps-to-go text is refreshed each frame.
        if (rm == PhysType.RaceMode.RM_QUALIFY && m_gm.IsContestTimeLimited() == false) { // stage qualify
            if (SHOULD_SHOW_LAPS_REMAINING && m_has_started_stage_qualify == false && cs.elapsed_lap_time > 0.0f) {
                m_has_started_stage_qualify     = true;
                m_laps_left_panel.SetActive(true);
            }
            int laps_to_go          = VSLapPanelHelper.GetLapsToGo(m_gm, cs);
            m_laps_left.text        = VSLapPanelHelper.GetLapsToGoText(laps_to_go);
        }
        if (should_show_prev_lap_time(cs))
            m_cur_lap_time.text     = VSUtil.FormatElapsedLapTime(cs.last_laptime);
        else
            m_cur_lap_time.text     = VSUtil.FormatElapsedLapTime(cs.elapsed_lap_time);
        // Goal checks run until the goal is beaten; after that the goal text, checkmark and
        // warning animation keep their last state until the next OnEnable.
        if (!m_has_beaten_challenge) {
            m_time_to_beat.text     = VSUtil.FormatLapTime(goal_time());
            // The > 0 test keeps an unset fastest lap of 0 from counting as beating the goal.
            if (cs.fastest_lap > 0.0f && cs.fastest_lap <= goal_time()) {
                m_has_beaten_challenge  = true;
                if (rm == PhysType.RaceMode.RM_PRACTICE) {
                    JalvoTixMaster.GetGlobal().BeatPracticeGoal();
                }
                else if (rm == PhysType.RaceMode.RM_QUALIFY) {
                    JalvoTixMaster.GetGlobal().BeatQualifyGoal();
                }
                // If the goal was already beaten at enable, the flag is set without playing, so no
                // sound plays until a restart re-arms it.
                if (m_has_played_challenge_completed_sound == false) {
                    if (m_beaten_already == false)
                        Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.PracticeGoalHit);
                    m_has_played_challenge_completed_sound = true;
                }
                m_checkmark_animator.Play(m_beaten_already ? CHECKMARK_ALREADY_WON_ANIM : CHECKMARK_WIN_ANIM);
                // This overrides the lap text for this frame only; from the next frame the lines
                // above write the running or previous lap time again.
                m_cur_lap_time.text = VSUtil.FormatElapsedLapTime(cs.fastest_lap);
                m_warning_animator.Play(WARNING_OFF_ANIM);
            }
            else if (cs.fastest_lap <= 0.0f && cs.elapsed_lap_time <= 0.0f) {   // not yet started
                m_warning_animator.Play(WARNING_ON_ANIM);
            }
            else {
                // Example: goal 60 with a 3-second window pulses for elapsed 57 to 60 and turns On
                // above 60; below 57 it is off. At exactly 60 the pulse branch wins.
                float   showing_warning_time    = goal_time() - warning_seconds();
                if (cs.elapsed_lap_time >= showing_warning_time && cs.elapsed_lap_time <= goal_time()) {    // showing warning
                    m_warning_animator.Play(WARNING_PULSE_ANIM);
                }
                else if (cs.elapsed_lap_time >= goal_time()) {                                              // too late
                    m_warning_animator.Play(WARNING_ON_ANIM);
                }
                else {
                    m_warning_animator.Play(WARNING_OFF_ANIM);
                }
            }
        }
        // In lap-based qualify, the fastest-lap row is hidden once, when the record provider first
        // reports the focus car finished.
        if (rm == PhysType.RaceMode.RM_QUALIFY) {
            bool    time_limited    = m_gm.IsContestTimeLimited();
            if (time_limited == false && m_is_qualify_session_over == false) {
                int car = JalvoTixMaster.GetGlobal().GetFocusCar(m_viewport_idx);
                if (DORNEMEXProviderManager.GetGlobal().GetRecordProvider().IsCarFinished(car)) {
                    m_is_qualify_session_over   = true;
                    m_fastest_lap_panel.SetActive(false);
                }
            }
        }
    }
}
