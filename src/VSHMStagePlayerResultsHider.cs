/*
 * Activates a results container only after the chosen heat stage has passed. The stage is either
 * the first of the configured type that a player takes part in, or a fixed sequence. The container
 * starts hidden on every enable, and stays hidden when heats are off or no stage is found.
 */
using UnityEngine;
using Overlay;
using TMPro;
using UnityEngine.UI;


using DORNEMEX;


public class VSHMStagePlayerResultsHider : MonoBehaviour
{
    [SerializeField]
    PhysType.HMStageType m_stageType;
    [SerializeField]
    int m_stageSequence;
    [SerializeField]
    bool m_useFirstStagePlayerParticipatedIn;
    [SerializeField]
    GameObject m_results_root;

    /// <summary>
    /// Not used by this component's shown logic.
    /// </summary>
    static int get_player_car()
    {
        return JalvoTixMaster.GetGlobal().GetPlayerCar(0);
    }
    void init()
    {
        OverlayHelper.SafeGameObjectSetActive(m_results_root, false);
    }

    void OnEnable()
    {
        init();

        var mgm = JalvoTixMaster.GetGlobal();
        bool heats_enabled = mgm.AreHeatsEnabled();

        if (heats_enabled)
        {
            int myStageIdx = -1;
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
                        break;
                    }
                }
            }
            else
            {
                myStageIdx = HeatHelper.FindStageByTypeAndSequence(m_stageType, m_stageSequence);
            }

            int stageIdx = PhysDLL.HMGetPendingStageIdx();
            // Uses the same finished test as the results display: the pending stage index must be
            // past the chosen stage.
            if (myStageIdx >= 0 && stageIdx > myStageIdx)
            {
                OverlayHelper.SafeGameObjectSetActive(m_results_root, true);
            }
        }
    }
}
