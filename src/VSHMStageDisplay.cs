/*
 * Draws one panel of the heat-event flow, set up in the Inspector by stage type and sequence. On
 * enable it resets the text colour, finds the panel's stage index and hides itself if the sequence
 * goes past that type's stage count. It then colours the panel by whether it lies in the past, is
 * of the pending stage's type, or lies in the future. The background shows when a player takes
 * part in the stage, and, if configured, only when that stage is the pending one.
 */
using UnityEngine;
using UnityEngine.UI;
using Overlay;
using TMPro;


using DORNEMEX;


public class VSHMStageDisplay : MonoBehaviour
{
    [SerializeField]
    PhysType.HMStageType m_stageType;
    [SerializeField]
    int m_stageSequence;
    [SerializeField]
    bool m_useShortName;
    [SerializeField]
    bool m_onlyHighlightWhenThisIsTheActiveEvent;
    [SerializeField]
    TextMeshProUGUI m_text;
    [SerializeField]
    Image m_participatedImage;
    [SerializeField]
    GameObject m_background_container;

    /// <summary>
    /// Stage index resolved from m_stageType and m_stageSequence in OnEnable. The code treats a
    /// negative value as not found.
    /// </summary>
    int m_my_stage;

    static int find_stage(PhysType.HMStageType t, int seq)
    {
        return HeatHelper.FindStageByTypeAndSequence(t, seq);
    }

    /// <summary>
    /// True only when the pending stage comes after this panel's stage and has a different type. A
    /// finished qualify therefore does not count as past while another qualify is still pending.
    /// </summary>
    bool panel_is_in_the_past()
    {
        int activeStageIdx = PhysDLL.HMGetPendingStageIdx();
        if(activeStageIdx > m_my_stage)
        {
            PhysType.HMStageType activeStageType = PhysDLL.HMGetStageType(activeStageIdx);
            if(activeStageType != m_stageType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares stage types only, so every panel of the pending stage's type counts as current,
    /// whatever its sequence.
    /// </summary>
    bool panel_is_current()
    {
        int stageIdx = PhysDLL.HMGetPendingStageIdx();
        PhysType.HMStageType stageType = PhysDLL.HMGetStageType(stageIdx);
        if(stageType == m_stageType)
        {
            return true;
        }

        return false;
    }

    static Color get_text_color(bool selected)
    {
        return selected ? MachStyleSupplier.raceflowPanelTextSelected : MachStyleSupplier.raceflowPanelTextDeselected;
    }

    static Color get_past_text_color(bool selected)
    {
        return selected ? MachStyleSupplier.raceflowPanelTextPastSelected : MachStyleSupplier.raceflowPanelTextPastDeselected;
    }

    static Color get_future_text_color()
    {
        return MachStyleSupplier.raceflowPanelTextFuture;
    }

    void set_text_enabled(bool e)
    {
        OverlayHelper.SafeMonoBehaviourSetEnabled(m_text, e);
    }

    void set_image_enabled(bool e)
    {
        OverlayHelper.SafeGameObjectSetActive(m_background_container, e);
    }

    void set_image_color(Color c)
    {
        if(m_participatedImage != null)
        {
            m_participatedImage.color = c;
        }
    }

    void set_text_color(Color c)
    {
        if(m_text != null)
        {
            m_text.color = c;
        }
    }

    void set_all_enabled(bool e)
    {
        set_text_enabled(e);
        set_image_enabled(e);
    }

    /// <summary>
    /// Default look: deselected colour, text shown only when heats are enabled, background hidden.
    /// </summary>
    void init()
    {
        var mgm = JalvoTixMaster.GetGlobal();
        bool enabled = mgm.AreHeatsEnabled();

        set_text_color(get_text_color(false));

        set_text_enabled(enabled);

        set_image_enabled(false);
    }

    void OnEnable()
    {
        init();

        if (PhysDLL.HMHeatsAreActive())
        {
            m_my_stage = find_stage(m_stageType, m_stageSequence);
            int numStages = HeatHelper.GetNumberOfStagesByType(m_stageType);
            bool canShow = false;
            // A sequence past the number of stages of this type hides the whole panel.
            if(m_stageSequence < numStages)
            {
                canShow = true;
            }

            OverlayHelper.SafeGameObjectSetActive(gameObject, canShow);

            if(m_my_stage >= 0 && canShow)
            {
                set_text_enabled(true);

                set_image_color(panel_is_in_the_past() ? MachStyleSupplier.raceflowPanelPastSelected : MachStyleSupplier.raceflowPanelSelected);

                // am I able to highlight this panel at all to represent 'My Stage'?
                bool panel_is_my_heat = HeatHelper.IsAnyPlayerParticipatingInStage(m_my_stage);

                // With the flag set, a stage the player takes part in is highlighted only while it
                // is the pending one.
                if (panel_is_my_heat && m_onlyHighlightWhenThisIsTheActiveEvent)
                {   //check that myStage === activeStage
                    int activeStage = PhysDLL.HMGetPendingStageIdx();
                    panel_is_my_heat = (activeStage == m_my_stage);
                }

                if (panel_is_my_heat)
                {
                    set_image_enabled(true);
                }

                // Past panels use the past colours, panels of the pending type use the normal
                // colours, and any others use the future colour. The highlight flag picks the
                // selected or deselected shade.
                set_text_color(
                    panel_is_in_the_past() ? 
                        get_past_text_color(panel_is_my_heat) : 
                        panel_is_current() ?
                            get_text_color(panel_is_my_heat) :
                            get_future_text_color()
                    );

                // Only qualify and main panels get a stage name here. Other types keep their
                // authored text.
                if((m_stageType == PhysType.HMStageType.QUALIFY) || (m_stageType == PhysType.HMStageType.MAIN))
                {
                    if(m_useShortName)
                    {
                        m_text.text = HeatHelper.GetStageShortName(m_my_stage);
                    }
                    else
                    {
                        m_text.text = HeatHelper.GetStageName(m_my_stage);
                    }
                }
            }
        }
    }
}
