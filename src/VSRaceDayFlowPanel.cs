/*
 * Sets up one tab of the race-day progress strip each time it is enabled. get_cur_state compares
 * the panel's fixed type with the current race-day mode and classes the tab as past, current or
 * future. is_enabled uses the heats setting to decide whether the tab exists at all.
 * update_state_panel applies both results to the child objects: visibility, highlight, text colour
 * and detail rows. Several comparisons depend on the declared order of the race-day mode enum, so
 * reordering that enum changes which tabs read as past or future.
 */
using DORNEMEX;
using Overlay;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VSRaceDayFlowPanel : MonoBehaviour
{
    public enum PanelType : int
    {
        PRACTICE       = 0,
        QUALIFY        = 1,
        RACE           = 2,
        HEAT           = 3,
        QUALIFY_DASH   = 4,
        MAIN           = 5
    }

    [SerializeField] PanelType m_PanelType;

    enum PanelState : int
    {
        PAST        = 0,
        CURRENT     = 1,
        FUTURE      = 2
    }

    /// <summary>
    /// A mode below a tab's range makes the tab FUTURE, a mode inside it makes it CURRENT, and a
    /// mode above it makes it PAST. For example, a RACE tab seen during QUALIFY is FUTURE because
    /// QUALIFY orders below RACE. The PRACTICE tab is never FUTURE. The QUALIFY tab treats only
    /// PRACTICE as future and every other non-qualify mode as past, with no ordering comparison.
    /// </summary>
    PanelState get_cur_state()
    {
        RacedayRaceModeType rm = RacedayRaceModeHelper.GetCurrentRacedayMode();

        switch (m_PanelType)
        {
            case PanelType.PRACTICE:
                return (rm == RacedayRaceModeType.PRACTICE) ? PanelState.CURRENT : PanelState.PAST;

            case PanelType.QUALIFY:
                if      (rm == RacedayRaceModeType.PRACTICE)  { return PanelState.FUTURE; }
                else if (rm == RacedayRaceModeType.QUALIFY)   { return PanelState.CURRENT;}
                return PanelState.PAST;

            case PanelType.RACE:
                if      (rm == RacedayRaceModeType.RACE)              { return PanelState.CURRENT; }
                else if (rm < RacedayRaceModeType.RACE)               { return PanelState.FUTURE;  }
                return PanelState.PAST;

            case PanelType.HEAT:
                // The HEAT tab is current for raw mode values 3 through 8 inclusive, and future
                // only below HEAT_A.
                if      ((int)rm >= 3 && (int)rm <= 8)                { return PanelState.CURRENT; }
                else if (rm < RacedayRaceModeType.HEAT_A)             { return PanelState.FUTURE;  }
                return PanelState.PAST;

            case PanelType.QUALIFY_DASH:
                if      (rm == RacedayRaceModeType.QUALIFY_DASH)     { return PanelState.CURRENT; }
                else if (rm < RacedayRaceModeType.QUALIFY_DASH)      { return PanelState.FUTURE; }
                return PanelState.PAST;
            
            case PanelType.MAIN:
                // Any mode from MAIN_A through MAIN_F inclusive counts as current for the main
                // tab.
                if      (rm >= RacedayRaceModeType.MAIN_A && rm <= RacedayRaceModeType.MAIN_F) {
                    return PanelState.CURRENT;
                }
                else if (rm < RacedayRaceModeType.MAIN_A)
                {
                    return PanelState.FUTURE;
                }
                return PanelState.PAST;
        }

        // Reached only for a panel type outside the switch, which then shows as a future tab.
        return PanelState.FUTURE;
    }

    /// <summary>
    /// PRACTICE and QUALIFY tabs always exist. RACE exists only when heats are disabled, while
    /// HEAT, QUALIFY_DASH and MAIN exist only when heats are enabled, so enabling heats swaps one
    /// race tab for three.
    /// </summary>
    bool is_enabled()
    {
        // By default, we'll just have it enabled.
        if (m_PanelType == PanelType.RACE)
        {
            // For heats, if heats are enabled, then we don't count the main as its own event; it is the final heat.
            return !PhysDLL.HMHeatsAreEnabled();
        }

        if(m_PanelType == PanelType.HEAT)
        {
            // For heats, if heats are enabled, then we don't count the main as its own event; it is the final heat.
            return PhysDLL.HMHeatsAreEnabled();
        }
        if(m_PanelType == PanelType.QUALIFY_DASH)
        {
            return PhysDLL.HMHeatsAreEnabled();
        }

        if (m_PanelType == PanelType.MAIN) {
            // For heats, if heats are enabled, then we don't count the main as its own event; it is the final heat.
            return PhysDLL.HMHeatsAreEnabled();
        }

        return true;
    }

    /// <summary>
    /// The mode is read only at enable time, so the tab does not refresh while it stays enabled.
    /// </summary>
    void init()
    {
        update_state_panel(is_enabled(), get_cur_state());
    }

    void update_state_panel(bool enabled, PanelState state)
    {
        if (!enabled)
        {
            // Deactivating from inside OnEnable keeps the tab hidden until something re-enables
            // it, which reruns this check.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            // The selected background and the tab's backing image are shown only on the current
            // tab.
            Image panel_image = VSUtil.FindChildComponent<Image>(gameObject, "SelectedBG");
            OverlayHelper.SafeMonoBehaviourSetGameObjectActive(panel_image, (state == PanelState.CURRENT));

            LayoutElement tab_label = VSUtil.FindChildComponent<LayoutElement>(gameObject, "TabLabel");
            GameObject tab_image = VSUtil.FindChildComponent<Transform>(tab_label.gameObject, "BackgroundContainer").gameObject;
            OverlayHelper.SafeGameObjectSetActive(tab_image, (state == PanelState.CURRENT));
           
            TextMeshProUGUI tab_text = VSUtil.FindChildComponent<TextMeshProUGUI>(tab_label.gameObject, "LabelText");

            switch (state)
            {
                case PanelState.PAST:       OverlayHelper.SafeTMProSetColor(tab_text, MachStyleSupplier.raceflowPanelTextDeselected ); break;
                case PanelState.CURRENT:    OverlayHelper.SafeTMProSetColor(tab_text, MachStyleSupplier.raceflowPanelTextSelected); break;
                case PanelState.FUTURE:     OverlayHelper.SafeTMProSetColor(tab_text, MachStyleSupplier.raceflowPanelTextFuture); break;
            }

            // A future tab collapses to its label: its detailed contents and sub labels are
            // hidden.
            VerticalLayoutGroup contents = VSUtil.FindChildComponent<VerticalLayoutGroup>(gameObject, "DetailedContents");
            OverlayHelper.SafeMonoBehaviourSetGameObjectActive(contents, (state != PanelState.FUTURE));

            HorizontalLayoutGroup sub = VSUtil.FindChildComponent<HorizontalLayoutGroup>(gameObject, "SubLabels");
            OverlayHelper.SafeMonoBehaviourSetGameObjectActive(sub, (state != PanelState.FUTURE));

            // The main tab has two sub-label rows and shows at most one: the showcase row in
            // showcase mode, the normal row otherwise. Both are hidden while the tab is future.
            if(m_PanelType == PanelType.MAIN) {
                bool isShowcase = DORNEMEXOptionsHub.GetGlobal().GetIsShowcase();

                HorizontalLayoutGroup sub_showcase = VSUtil.FindChildComponent<HorizontalLayoutGroup>(gameObject, "SubLabelsShowcase");
                OverlayHelper.SafeMonoBehaviourSetGameObjectActive(sub_showcase, (isShowcase && state != PanelState.FUTURE));
                OverlayHelper.SafeMonoBehaviourSetGameObjectActive(sub, (!isShowcase && state != PanelState.FUTURE));
            }
        }

    }

    void OnEnable()
    {
        init();
    }
}
