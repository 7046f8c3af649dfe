/*
 * Sets the visibility of a career goal-position readout in Awake. should_ever_display returns
 * false, so Awake takes the else branch and the "Root" child is hidden.
 */
using UnityEngine;
using DORNEMEX;
using Overlay;
using TMPro;

public class VSInGameGoalPosition : MonoBehaviour
{
    TextMeshProUGUI m_goal_pos;
    TextMeshProUGUI m_total;

    bool should_ever_display()
    {
        return false;
    }

    void Awake()
    {
        var root_obj = VSUtil.FindChildComponent<Transform>(gameObject, "Root").gameObject;
        if (should_ever_display())
        {
            m_goal_pos = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "Position");

            var career_st = JalvoTixMaster.GetGlobal().GetCareerStatus();
            root_obj.SetActive(career_st.HasCareerProgress());

            if (career_st.HasCareerProgress())
            {
                // With fewer than 10 racing cars the goal uses "d1" and shows as, say, "5". With
                // 10 or more it uses "d2", so the same goal shows as "05".
                string d2_fmt = "d1";
                if (OverlayHelper.GetActiveRacingCarCount() > 9)
                {
                    d2_fmt = "d2";
                }

                int goalPos = career_st.GetGoalPos();

                // A negative goal hides the root, but the text is still written below, as goalPos
                // + 1.
                if(goalPos < 0)
                {   //not in career
                    root_obj.SetActive(false);
                }

                m_goal_pos.text = (goalPos + 1).ToString(d2_fmt);
            }
        }
        else
        {
            root_obj.SetActive(false);
        }
    }
}
