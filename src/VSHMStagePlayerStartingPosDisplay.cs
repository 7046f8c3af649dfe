/*
 * Shows player one's starting position in a heat stage when the object is enabled, taking either a
 * fixed stage or the participating stage found by the search below. The text stays disabled when
 * heats are off or no stage is found.
 */
using UnityEngine;
using Overlay;
using TMPro;
using UnityEngine.UI;


using DORNEMEX;
using DORNEMEX.Utility;


public class VSHMStagePlayerStartingPosDisplay : MonoBehaviour
{
    [SerializeField]
    PhysType.HMStageType m_stageType;
    [SerializeField]
    int m_stageSequence;
    [SerializeField]
    bool m_useNextStagePlayerIsParticipatingIn;
    [SerializeField]
    TextMeshProUGUI m_text;

    static int get_player_car()
    {
        return JalvoTixMaster.GetGlobal().GetPlayerCar(0);
    }

    void set_text_enabled(bool e)
    {
        OverlayHelper.SafeMonoBehaviourSetEnabled(m_text, e);
    }

    void set_text_string(string t)
    {
        if(m_text != null)
        {
            m_text.text = t;
        }
    }

    void init()
    {
        set_text_enabled(false);
    }

    void OnEnable()
    {
        init();

        var mgm = JalvoTixMaster.GetGlobal();
        bool heats_enabled = mgm.AreHeatsEnabled();

        if (heats_enabled)
        {
            int myStageIdx = -1;
            // The search runs from the last sequence down, so it picks the latest stage of this
            // type that a player takes part in, not the earliest.
            if(m_useNextStagePlayerIsParticipatingIn)
            {
                int numStages = HeatHelper.GetNumberOfStagesByType(m_stageType);
                for(int i = (numStages-1); i >= 0; i--)
                {
                    int seq = HeatHelper.FindStageByTypeAndSequence(m_stageType, i);
                    bool isParticipated = HeatHelper.IsAnyPlayerParticipatingInStage(seq);
                    if(isParticipated)
                    {
                        myStageIdx = seq;
                        break;
                    }
                }
            }
            else
            {
                myStageIdx = HeatHelper.FindStageByTypeAndSequence(m_stageType, m_stageSequence);
            }

            // Unlike the results display, this does not check that the stage has passed.
            if (myStageIdx >= 0)
            {
                set_text_enabled(true);

                // The starting position is shifted by one before the ordinal is made, so a
                // returned 0 reads as 1.
                int result = PhysDLL.HMGetStageStartingPositionForCar(myStageIdx, get_player_car()) + 1;

                set_text_string(StringUtil.MakeOrdinalString(result));
            }
        }
    }
}
