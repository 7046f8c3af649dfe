/*
 * Shows player one's finishing place in a heat stage once that stage is behind the pending one.
 * The stage is chosen in one of three ways, tried in order: the first stage of the configured type
 * that a player takes part in, the last such stage that has results, or a fixed sequence. The
 * label and text stay disabled when heats are off or the stage has not yet passed.
 */
using UnityEngine;
using UnityEngine.UI;
using Overlay;
using TMPro;


using DORNEMEX;
using DORNEMEX.Utility;


public class VSHMStagePlayerResultsDisplay : MonoBehaviour
{
    [SerializeField]
    PhysType.HMStageType m_stageType;
    [SerializeField]
    int m_stageSequence;
    [SerializeField]
    bool m_useFirstStagePlayerParticipatedIn;
    [SerializeField]
    bool m_useLastStagePlayerParticipatedIn;
    [SerializeField]
    TextMeshProUGUI m_label;
    [SerializeField]
    TextMeshProUGUI m_text;

    /// <summary>
    /// Results and positions are always read for player 0's car.
    /// </summary>
    static int get_player_car()
    {
        return JalvoTixMaster.GetGlobal().GetPlayerCar(0);
    }

    void set_label_enabled(bool e)
    {
        OverlayHelper.SafeMonoBehaviourSetEnabled(m_label, e);
    }

    void set_text_enabled(bool e)
    {
        OverlayHelper.SafeMonoBehaviourSetEnabled(m_text, e);
    }

    void set_label_string(string t)
    {
        if(m_label != null)
        {
            m_label.text = t;
        }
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
        set_label_enabled(false);

        set_text_enabled(false);
    }

    void OnEnable()
    {
        init();

        var mgm = JalvoTixMaster.GetGlobal();
        bool heats_enabled = mgm.AreHeatsEnabled();

        if (heats_enabled)
        {
            // -1 means no stage was found. It fails the myStageIdx >= 0 test below, so nothing is
            // shown.
            int myStageIdx = -1;
            bool wasParticipated = false;
            // If both flags are set, the first-stage search wins.
            if(m_useFirstStagePlayerParticipatedIn)
            {
                int numStages = HeatHelper.GetNumberOfStagesByType(m_stageType);
                for(int i = 0; i < numStages; i++)
                {
                    int seq = HeatHelper.FindStageByTypeAndSequence(m_stageType, i);
                    bool isParticipated = HeatHelper.IsAnyPlayerParticipatingInStage(seq);
                    if(isParticipated)
                    {
                        myStageIdx = seq;
                        wasParticipated = true;
                        break;
                    }
                }
            }
            else if (m_useLastStagePlayerParticipatedIn)
            {
                int numStages = HeatHelper.GetNumberOfStagesByType(m_stageType);
                // Walks backward from the last stage of the type and also requires results, so a
                // stage that is set up but not yet run is skipped.
                for (int i = numStages - 1; i >= 0; i--)
                {
                    int seq = HeatHelper.FindStageByTypeAndSequence(m_stageType, i);
                    bool isParticipated = HeatHelper.IsAnyPlayerParticipatingInStage(seq);
                    bool hasResults = PhysDLL.HMStageHasResults(seq);
                    if (isParticipated && hasResults)
                    {
                        myStageIdx = seq;
                        wasParticipated = true;
                        break;
                    }
                }
            }
            else
            {
                myStageIdx = HeatHelper.FindStageByTypeAndSequence(m_stageType, m_stageSequence);
                wasParticipated = HeatHelper.IsAnyPlayerParticipatingInStage(myStageIdx);
            }


            int stageIdx = PhysDLL.HMGetPendingStageIdx();
            // A stage counts as finished only when the pending stage index has moved past it.
            if (myStageIdx >= 0 && stageIdx > myStageIdx)
            {
                set_label_enabled(true);

                if (wasParticipated)
                {
                    // Main stages get a "<stage name> Result" label. Every other type reads
                    // "Placed".
                    set_label_string((m_stageType == PhysType.HMStageType.MAIN) ?
                        string.Format("{0} Result", HeatHelper.GetStageName(myStageIdx)) : 
                        "Placed"
                        );
                    set_text_enabled(true);

                    // Adds one to the car's result before making the ordinal, so a returned 0 is
                    // shown as 1.
                    int stageResult = PhysDLL.HMGetStageResultForCar(myStageIdx, get_player_car()) + 1;

                    set_text_string(StringUtil.MakeOrdinalString(stageResult));
                }
                else
                {
                    set_label_string("Not Involved");
                }
            }
        }
    }
}
