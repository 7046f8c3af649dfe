/*
 * Drives the race-day flow screen for one viewport: SetRacedayMode takes the session mode and
 * rebuilds the screen's popups, button prompts, panels and labels from global session, career and
 * qualifying data. It first puts the popups and prompts into a default state and then applies
 * per-mode overrides, so later steps win over earlier ones. StorePracticeTimes and
 * ClearPracticeTimes set a flag that SetRacedayMode reads when choosing between the practice times
 * and a skipped marker, so they must be called before it to have any effect. The viewport index
 * picks which focus car's stats are read.
 */
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.GameState;
using static DORNEMEX.GameState.Settings;
using Overlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class VSRaceDayFlow : MonoBehaviour, IVisualRequiringViewport
{
    PhysType.RaceMode m_rm;
    int m_viewport_idx;
    /// <summary>
    /// Read only by SetRacedayMode in qualify and race modes. When false, which is both the default
    /// and the state after ClearPracticeTimes, it hides the practice goal and best-lap panels and
    /// shows the practice-skipped marker.
    /// </summary>
    bool m_show_best_lap;

    [SerializeField] GameObject m_practice_popup; 
    [SerializeField] GameObject m_practice_missed_target_popup;
    [SerializeField] GameObject m_Y_button_prompt;
    [SerializeField] GameObject m_practice_A_button;
    [SerializeField] GameObject m_practice_popout_bar;
    [SerializeField] TextMeshProUGUI m_Y_button_text;
    [SerializeField] TextMeshProUGUI m_practice_A_button_text;
    [SerializeField] GameObject m_showcase_title;

    #region IVisualRequiringViewport
    /// <summary>
    /// The index must be set before SetRacedayMode runs. Until then it is 0, so stats come from
    /// viewport 0's focus car.
    /// </summary>
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx)
    {
        m_viewport_idx = viewport_idx;
    }
    #endregion

    void OnEnable() { }

    /// <summary>
    /// Returns the fastest valid qualifying lap over all racing car slots and skips invalid
    /// results. For example, valid laps of 62.4 and 61.9 plus one invalid slot give 61.9. With no
    /// valid result, the starting value 1000000 is returned unchanged and is formatted as it is.
    /// </summary>
    private float get_best_qualify_time()
    {
        float result = 1000000.0f;
        int num_slots = CarList.GetGlobal().GetRacingCarCount();
        for (int i = 0; i < num_slots; ++i) {
            PhysType.DetailedQualifyResult res;
            PhysDLL.QMGetQualifyResult(out res, i);
            if (!res.is_valid)
                continue;
            result = DORNEMEXMath.Min(result, res.lap_time);
        }

        return result;
    }

    public bool IsPracticeGoalAchieved()
    {
        return JalvoTixMaster.GetGlobal().HasBeatenPracticeGoal();
    }

    /// <summary>
    /// Stores the mode, looks up the child objects by name, then sets their visibility and text.
    /// Most elements are reset before the per-mode setup, so the method can be called again on each
    /// mode change.
    /// </summary>
    public void SetRacedayMode(PhysType.RaceMode rm)
    {
        m_rm = rm;

        m_Y_button_text.text = "Next Session";

        GameObject practice_goal_obj = VSUtil.FindChildComponent<Transform>(gameObject, "PracticeGoalLapPanel").gameObject;
        GameObject practice_best_lap_obj = VSUtil.FindChildComponent<Transform>(gameObject, "PracticeBestLapPanel").gameObject;
        TextMeshProUGUI practice_goal_lap_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "PracticeGoalLapText");
        TextMeshProUGUI practice_best_lap_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "PracticeBestLapText");
        GameObject practice_qual_skipped_obj = VSUtil.FindChildComponent<Transform>(gameObject, "PracticeSkipped").gameObject;
        GameObject practice_career_bonus_obj = VSUtil.FindChildComponent<Transform>(gameObject, "PracticeCareerBonus").gameObject;

        ICareerStatus career_status = JalvoTixMaster.GetGlobal().GetCareerStatus();

        // The career bonus marker needs both career progress and a beaten practice goal. Without
        // career progress it stays hidden even when the goal is beaten.
        bool career_bonus_enabled = career_status.HasCareerProgress() && IsPracticeGoalAchieved();
        practice_career_bonus_obj.SetActive(career_bonus_enabled);

        practice_qual_skipped_obj.SetActive(false);

        bool enable_qual_time = false;
        GameObject qual_time_panel_obj = VSUtil.FindChildComponent<Transform>(gameObject, "QualifyGoalTimePanel").gameObject;
        TextMeshProUGUI qual_time_label = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "QualifyGoalTimeLabel");
        TextMeshProUGUI qual_time_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "QualifyGoalTimeText");
        GameObject qual_skipped_obj = VSUtil.FindChildComponent<Transform>(gameObject, "QualifySkipped").gameObject;
        OverlayHelper.SafeGameObjectSetActive(qual_skipped_obj, false);

        PQRSetting pqr_setting = GSProxy.gameState.GetGameStatePolicy().pqrSetting;

        // In qualify mode, the pole time is shown only under the two quick-qualify settings.
        if (m_rm == PhysType.RaceMode.RM_QUALIFY) {
            if (pqr_setting == PQRSetting.PRACTICE_QUICK_QUALIFY || pqr_setting == PQRSetting.QUICK_QUALIFY) {
                enable_qual_time = true;
                OverlayHelper.SafeTMProSetText(qual_time_label, "Pole Pos");
                OverlayHelper.SafeTMProSetText(qual_time_text, VSUtil.FormatLapTime(get_best_qualify_time()));
            }
        }

        // In race mode the panel is first enabled here with a Pos label. The race branch below can
        // relabel it or hide it again.
        if (m_rm == PhysType.RaceMode.RM_RACE) {
            enable_qual_time = true;
            OverlayHelper.SafeTMProSetText(qual_time_label, "Pos");
        }

        if (enable_qual_time) {
            OverlayHelper.SafeGameObjectSetActive(qual_time_panel_obj, true);
        }
        else {
            OverlayHelper.SafeGameObjectSetActive(qual_time_panel_obj, false);
        }

        GameObject career_goal_panel_obj = VSUtil.FindChildComponent<Transform>(gameObject, "CareerGoalPanel").gameObject;
        TextMeshProUGUI career_goal_pos_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "CareerGoalPosText");
        OverlayHelper.SafeGameObjectSetActive(career_goal_panel_obj, false);

        GameObject start_position_panel_obj = VSUtil.FindChildComponent<Transform>(gameObject, "MainStartingPosition").gameObject;
        TextMeshProUGUI main_start_position_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "MainStartPositionText");
        OverlayHelper.SafeGameObjectSetActive(start_position_panel_obj, false);

        // Defaults:
        OverlayHelper.SafeGameObjectSetActive(m_practice_popup, false);
        OverlayHelper.SafeGameObjectSetActive(m_practice_missed_target_popup, false);
        OverlayHelper.SafeGameObjectSetActive(m_Y_button_prompt, true);
        OverlayHelper.SafeGameObjectSetActive(m_practice_A_button, true);
        OverlayHelper.SafeGameObjectSetActive(m_practice_popout_bar, true);

        // Setups per-state
        if (rm == PhysType.RaceMode.RM_PRACTICE)
        {
            // Practice compares the focus car's fastest lap against the global goal time.
            PhysType.LCarStats focus_stats = JalvoTixMaster.GetGlobal().GetFocusCarStats(m_viewport_idx);
            float target_time = JalvoTixMaster.GetGlobal().GetPracticeQualifyGoalTime();
            float best_time = focus_stats.fastest_lap;

            bool goal_achieved = IsPracticeGoalAchieved();
            // Once the goal is beaten, the success popup replaces the Y prompt, the A button and
            // the popout bar. The button texts are still updated even though those controls are
            // hidden.
            if (goal_achieved)
            {
                OverlayHelper.SafeGameObjectSetActive(m_practice_popup, true);

                OverlayHelper.SafeGameObjectSetActive(m_Y_button_prompt, false);
                OverlayHelper.SafeGameObjectSetActive(m_practice_A_button, false);
                OverlayHelper.SafeGameObjectSetActive(m_practice_popout_bar, false);
                OverlayHelper.SafeTMProSetText(m_Y_button_text, "Continue Practice");
                OverlayHelper.SafeTMProSetText(m_practice_A_button_text, "Next Session");
            }
            else
            {
                // A fastest lap of 0 or below means no lap has been recorded yet, so the A button
                // reads Start Practice. A fastest lap of 58.3 gives Continue Practice.
                bool has_run_practice = focus_stats.fastest_lap > 0.0f;
                OverlayHelper.SafeTMProSetText(m_Y_button_text, "Next Session");
                OverlayHelper.SafeTMProSetText(m_practice_A_button_text, (has_run_practice == false) ? "Start Practice" : "Continue Practice");
            }

            // A lap time that is not positive is clamped to 0 before formatting.
            OverlayHelper.SafeTMProSetText(practice_best_lap_text, VSUtil.FormatLapTime((best_time > 0.0f) ? best_time : 0.0f ));
            OverlayHelper.SafeTMProSetText(practice_goal_lap_text, VSUtil.FormatLapTime(target_time));

            OverlayHelper.SafeGameObjectSetActive(practice_goal_obj, true);
            OverlayHelper.SafeGameObjectSetActive(practice_best_lap_obj, true);
        }
        else if (rm == PhysType.RaceMode.RM_RACE)
        {
            OverlayHelper.SafeGameObjectSetActive(start_position_panel_obj, true);
            // The start position is the focus car's qualifying place, passed to FormatOrdinal as
            // stored. The career goal position below is zero-based and gets 1 added, so a goal_pos
            // of 0 is passed as 1. A negative goal position leaves the goal panel hidden.
            int c_idx = JalvoTixMaster.GetGlobal().GetFocusCar(m_viewport_idx);
            PhysType.DetailedQualifyResult man_result;
            PhysDLL.QMGetQualifyResult(out man_result, c_idx);

            OverlayHelper.SafeTMProSetText(main_start_position_text, VSUtil.FormatOrdinal(man_result.place));

            if (career_status.HasCareerProgress()) {
                int goal_pos = career_status.GetGoalPos();
                if(goal_pos >= 0) {
                    OverlayHelper.SafeGameObjectSetActive(career_goal_panel_obj, true);
                    OverlayHelper.SafeTMProSetText(career_goal_pos_text, VSUtil.FormatOrdinal(goal_pos + 1));
                }
            }

            // This overrides the earlier Pos label. A positive qualifying lap shows under TIME;
            // otherwise the panel is hidden and the qualify-skipped marker is shown instead.
            OverlayHelper.SafeGameObjectSetActive(qual_time_panel_obj, true);
            if (man_result.lap_time > 0f) {
                OverlayHelper.SafeTMProSetText(qual_time_label, "TIME");
                OverlayHelper.SafeTMProSetText(qual_time_text, VSUtil.FormatLapTime(man_result.lap_time));                
            } else {
                OverlayHelper.SafeGameObjectSetActive(qual_time_panel_obj, false);
                OverlayHelper.SafeGameObjectSetActive(qual_skipped_obj, true);
            }
        }

        // Runs after the mode branches. When m_show_best_lap is true, the practice panels keep
        // whatever state they already had.
        if(m_rm == PhysType.RaceMode.RM_QUALIFY || m_rm == PhysType.RaceMode.RM_RACE) {
            if(!m_show_best_lap) {
                OverlayHelper.SafeGameObjectSetActive(practice_qual_skipped_obj, true);

                OverlayHelper.SafeGameObjectSetActive(practice_goal_obj, false);
                OverlayHelper.SafeGameObjectSetActive(practice_best_lap_obj, false);
            }
        }

        bool is_showcase_mode = DORNEMEXOptionsHub.GetGlobal().GetIsShowcase();
        OverlayHelper.SafeGameObjectSetActive(m_showcase_title, is_showcase_mode);
    }

    public void ClearPracticeTimes()
    {
        m_show_best_lap = false;
    }

    public void StorePracticeTimes() {
        m_show_best_lap = true;
    }
    /// <summary>
    /// Works separately from SetRacedayMode, which hides this popup again whenever it runs
    /// afterwards.
    /// </summary>
    public void SetPracticeMissedDlgEnabled(bool enable)
    {
        OverlayHelper.SafeGameObjectSetActive(m_practice_missed_target_popup, enable);
    }
}
