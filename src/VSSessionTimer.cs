/*
 * Shows the practice or qualifying time remaining; the panel root is visible only when the contest
 * is time-limited.
 */
using DORNEMEX;
using UnityEngine;
using TMPro;

public class VSSessionTimer : MonoBehaviour
{
    JalvoTixMaster m_gm;
    TextMeshProUGUI m_time_remaining;
    TextMeshProUGUI m_title;
    GameObject m_root;

    // ------------------------------------------------------------------
    void Awake()
    {
        m_gm = JalvoTixMaster.GetGlobal();
        m_time_remaining = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "TimeRemainingText");
        m_title = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "TitleText");
        m_root = VSUtil.FindChildComponent<Transform>(gameObject, "Root").gameObject;
    }

    // ------------------------------------------------------------------
    void update_title_text()
    {
        PhysType.RaceMode mode = PhysDLL.GetRaceMode();
        if(mode == PhysType.RaceMode.RM_PRACTICE)
        {
            m_title.text = "Practice Time";
        }
        else if(mode == PhysType.RaceMode.RM_QUALIFY)
        {
            PhysType.QualifyStatus qs;
            PhysDLL.QMGetQualifyStatus(out qs);

            // current_round counts from zero, so round 0 shows "Session 1 Time".
            int round = qs.current_round + 1;
            m_title.text = string.Format("Session {0} Time", round);
        }
        else
        {
            // Only practice and qualifying modes are expected here.
            DORNEMEXDebug.Assert(false);
        }
    }

    // ------------------------------------------------------------------
    void OnEnable()
    {
        bool is_time_limited = m_gm.IsContestTimeLimited();
        // The title is set once per enable, while Update rewrites the countdown every frame even
        // when the root is hidden.
        m_root.SetActive(is_time_limited);
        if(is_time_limited)
        {
            update_title_text();
        }
    }

    // ------------------------------------------------------------------
    void Update()
    {
        m_time_remaining.text = VSUtil.FormatTimeLimit(m_gm.GetTimeRemaining());
    }
 }
