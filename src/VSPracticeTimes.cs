/*
 * Builds the end-of-practice results list: each lap's time, rank and goal checkmark in ten fixed
 * rows, plus a scrollbar, a goal summary and a career sponsor bonus panel. StorePracticeTimes
 * takes each player's best lap times and records whether player 0 beat the goal. OverlayInit then
 * builds the rows on first use, finds the summary widgets, fills the list and returns whether any
 * lap is valid. ButtonPress routes up and down input to scroll_up and scroll_down, which move the
 * window by one lap and refill it. ClearPracticeTimes drops the stored times, so a later
 * OverlayInit returns false.
 */
using DORNEMEX;
using DORNEMEX.AudioSystem;
using Overlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VSPracticeTimes : MonoBehaviour {
    [SerializeField]
    private GameObject m_scroll_list_button;

    /// <summary>
    /// Widgets of one visible list row.
    /// </summary>
    class Row {
        public  TextMeshProUGUI     lap;
        public  TextMeshProUGUI     time_val;
        public  TextMeshProUGUI     rank_val;
        public  GameObject          checkmark;
    }

    Row[]   m_rows;

    VSListScrollBar m_scrollbar;
    float                       m_goal_time;
    TextMeshProUGUI             m_goal_time_text;
    GameObject                  m_goal_checkmark;
    GameObject                  m_goal_dash;
    GameObject                  m_career_bonus_panel;
    TextMeshProUGUI             m_career_bonus_label;
    GameObject                  m_career_bonus_unlocked;
    GameObject                  m_career_bonus_locked;
    TextMeshProUGUI             m_career_bonus_text;

    /// <summary>
    /// Wraps one player's lap array so m_best_times can be indexed by player index.
    /// </summary>
    struct best_times                               { public CRecordProvider.LapTimeInfo[]  t; }
    best_times[]                m_best_times;

    bool                        m_has_beaten_challenge;
    /// <summary>
    /// Times of 86400 seconds or more count as no lap: they end the valid range in
    /// get_total_valid_laps and blank rows in update_list.
    /// </summary>
    static bool is_plausible_laptime(float f)      { return f < 24.0f * 60.0f * 60.0f; }       // 1 day is plausible

    /// <summary>
    /// Rows are found as PracticeTime1 to PracticeTime10. The preset lap labels 1 to 10 are
    /// overwritten by update_list with the recorded lap numbers.
    /// </summary>
    Row[] make_rows() {
        Row[]   rows    = new Row[10];
        for (int i= 0; i < rows.Length; i++) {
            rows[i]             = new Row();
            LayoutElement   le  = VSUtil.FindChildComponent<LayoutElement>(this.gameObject, "PracticeTime" + (i+1));
            rows[i].lap         = VSUtil.FindChildComponent<TextMeshProUGUI>(le.gameObject, "Lap");
            rows[i].time_val    = VSUtil.FindChildComponent<TextMeshProUGUI>(le.gameObject, "TimeText");
            rows[i].rank_val    = VSUtil.FindChildComponent<TextMeshProUGUI>(le.gameObject, "Rank");
            rows[i].checkmark   = VSUtil.FindChildComponent<Transform>(le.gameObject, "Checkbox").gameObject;
            rows[i].lap.text    = (i+1).ToString();
        }
        return rows;
    }

    /// <summary>
    /// Index 0 is read after the loop, so at least one player must be present.
    /// </summary>
    public void StorePracticeTimes() {
        JalvoTixMaster           gm      = JalvoTixMaster.GetGlobal();
        int                     car_cnt = gm.GetPlayerCount();
        m_best_times                    = new best_times[car_cnt];
        for (int car_idx= 0; car_idx < car_cnt; car_idx++) {
            m_best_times[car_idx].t     = DORNEMEXProviderManager.GetGlobal().GetRecordProvider().GetBestLapTimesSortedByLapByCar(gm.GetPlayerCar(car_idx));
        }
        m_goal_time                     = gm.GetPracticeQualifyGoalTime();
        m_has_beaten_challenge          = false;
        for (int i= 0; i < m_best_times[0].t.Length; i ++) {
            // The > 0 test skips zero entries, so they cannot count as beating the goal.
            if (m_best_times[0].t[i].time > 0.0f && m_best_times[0].t[i].time <= m_goal_time)
                m_has_beaten_challenge  = true;
        }
    }

    public void ClearPracticeTimes() {
        m_best_times                                                                    = null;
    }

    /// <summary>
    /// Returns the index of the last lap shown, one below the valid-lap count, e.g. 2 for three
    /// valid laps.
    /// </summary>
    int get_total_valid_laps() {
        // Example: a first entry that is implausible, or an empty array, gives -1.
        int     car_idx                                                                 = 0;
        CRecordProvider.LapTimeInfo[]   player_best_times                               = m_best_times[car_idx].t;
        for (int i= 0; i < player_best_times.Length; i ++) {
            if (!is_plausible_laptime(player_best_times[i].time))
                return i - 1;
        }
        return player_best_times.Length - 1;
    }

    /// <summary>
    /// Fills the ten-row window starting at lap index top_idx for every player, but only player 0's
    /// text reaches the rows. Returns true if any player has a plausible lap inside the window.
    /// </summary>
    public bool update_list(int top_idx) {
        bool                    valid_laps  = false;
        for (int car_idx= 0; car_idx < m_best_times.Length; car_idx++) {
            CRecordProvider.LapTimeInfo[]   player_best_times   = m_best_times[car_idx].t;
            for (int i= 0; i < m_rows.Length; i++) {
                int     li  = top_idx + i;
                string  time;
                string  lap_text;
                string  rank_text;
                if (li < player_best_times.Length && is_plausible_laptime(player_best_times[li].time)) {
                    time            = VSUtil.FormatLapTime(player_best_times[li].time);
                    lap_text        = player_best_times[li].lap_num.ToString();
                    valid_laps      = true;
                    rank_text       = VSUtil.FormatOrdinal(player_best_times[li].rank + 1);
                }
                else {
                    time            = string.Empty;
                    lap_text        = string.Empty;
                    rank_text       = string.Empty;
                }
                if (car_idx == 0) {
                    m_rows[i].time_val.text = time;
                    m_rows[i].rank_val.text = rank_text;
                    m_rows[i].lap.text      = lap_text;
                    // An empty time means the index was out of range, and the && stops before the
                    // array is indexed again.
                    m_rows[i].checkmark.SetActive(time != string.Empty && player_best_times[li].time <= m_goal_time);
                }
            }

            // Reads the field m_top_idx rather than top_idx, and every call passes m_top_idx.
            // Example: 15 valid laps and top 3 set the slider from 3/15 = 0.2 to 13/15, about
            // 0.87.
            float   total_laps      = (float)get_total_valid_laps() + 1;
            float   visible_val     = (float)Mathf.Min(m_rows.Length, (get_total_valid_laps() + 1));
            if (car_idx == 0)     // do not change slider for other drivers
                m_scrollbar.setSliderPos((float)m_top_idx / total_laps, ((float)m_top_idx + visible_val) / total_laps);
        }
        return valid_laps;
    }

    int                         m_top_idx;
    bool                        m_needs_to_scroll;

    public bool OverlayInit() {
        m_top_idx                           = 0;
        if (m_rows == null)
            m_rows                          = make_rows();

        if (m_best_times == null)
            return false;
        // Scrolling is needed from 11 valid laps, last index 10, upward; 10 laps give index 9 and
        // no scrolling.
        m_needs_to_scroll                   = get_total_valid_laps() >= m_rows.Length;
        m_scroll_list_button.SetActive(m_needs_to_scroll);
        for (int i= 0; i < m_rows.Length; i++) {
            // Only the lap label of rows past the last valid lap is hidden.
            m_rows[i].lap.gameObject.SetActive(i <= get_total_valid_laps());
        }
        m_goal_time                         = JalvoTixMaster.GetGlobal().GetPracticeQualifyGoalTime();
        m_goal_time_text                    = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "GoalTime");
        m_goal_checkmark                    = VSUtil.FindChildComponent<Transform>(this.gameObject, "GoalCheckmark").gameObject;
        m_goal_dash                         = VSUtil.FindChildComponent<Transform>(this.gameObject, "GoalDash").gameObject;
        m_career_bonus_panel                = VSUtil.FindChildComponent<Transform>(this.gameObject, "CareerBonusPanel").gameObject;
        m_career_bonus_label                = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "CareerBonusLabel");
        m_career_bonus_unlocked             = VSUtil.FindChildComponent<Transform>(this.gameObject, "CareerBonusUnlocked").gameObject;
        m_career_bonus_locked               = VSUtil.FindChildComponent<Transform>(this.gameObject, "CareerBonusLocked").gameObject;
        m_career_bonus_text                 = VSUtil.FindChildComponent<TextMeshProUGUI>(this.gameObject, "CareerBonusText");
        m_scrollbar                         = VSUtil.FindChildComponent<VSListScrollBar>(this.gameObject, "ScrollBar");
        m_goal_checkmark.SetActive(m_has_beaten_challenge);
        m_goal_dash.SetActive(!m_has_beaten_challenge);
        bool    has_career                  = JalvoTixMaster.GetGlobal().GetCareerStatus().HasCareerProgress();
        m_career_bonus_panel.SetActive(has_career);
        ICareerStatus   cs                  = JalvoTixMaster.GetGlobal().GetCareerStatus();
        if (cs.HasCareerProgress()) {
            // "Earned" appears only when award money is above zero; the payout amount is shown
            // either way.
            bool    has_bonus               = cs.GetPracticeAwardMoney() > 0;
            m_career_bonus_unlocked.SetActive(has_bonus);
            m_career_bonus_locked.SetActive(has_bonus == false);
            m_career_bonus_label.text       = "Sponsor Bonus" + (has_bonus ? " Earned" : string.Empty);
            m_career_bonus_text.text        = DORNEMEX.Utility.StringUtil.MakeCashString(cs.CalcPracticePayout());
        }
        m_goal_time_text.text               = VSUtil.FormatLapTime(m_goal_time);
        bool    valid_laps                  = update_list(m_top_idx);
        // The announcer speaks only when some lap is valid and this is not a track project.
        if (valid_laps && !Overlay.OverlayHelper.IsTrackProject())
            DORNEMEX.AudioSystem.DORNEMEXAudio.spotterPlayer.AnnouncerTalkAboutPracticeResults();
        return valid_laps;
    }

    public void scroll_up() {
        if (m_top_idx > 0) {
            m_top_idx                   -= 1;
            update_list(m_top_idx);
            Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
        }
        else { 
            Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
        }
    }

    public void scroll_down() {
        // The top index can advance while it is at most last minus 10, so the last window ends on
        // the last lap. Example: 15 laps, last index 14, stop at top 5 showing indexes 5 to 14.
        if (m_top_idx <= get_total_valid_laps() - m_rows.Length) {
            m_top_idx                   += 1;
            update_list(m_top_idx);
            Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
        }
        else {
            Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
        }
    }

    public void TurnOffScrollButton() {
        m_scroll_list_button.SetActive(false);
    }

    public void ButtonPress(OverlayMessage b) {
        // Without the need to scroll, all input is ignored; unlisted messages return unchanged
        // either way.
        if (m_needs_to_scroll) {
            switch (b.msg) {
            case Message.Up:
            case Message.AnalogUp:
                scroll_up();
                break;
            case Message.Down:
            case Message.AnalogDown:
                scroll_down();
                break;
            default:
                return;
            }
        }
    }
}
