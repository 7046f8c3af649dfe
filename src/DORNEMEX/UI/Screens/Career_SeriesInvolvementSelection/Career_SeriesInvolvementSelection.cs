/*
 * Presents a career screen with one Participate/Skip toggle for each of the truck, xfinity and cup
 * leagues, keyed by each league's short name, plus wallet and total-cost text. A handler drives
 * everything through named messages registered in mach_init. Immediate actions move the selection,
 * set an option to join or skip, disable, freeze or unfreeze it, and update the money text.
 * Requests read back whether each league is joined, or whether an option is disabled or frozen. An
 * option's state lives only in the toggle list controller, as two flags: enabled and selectable.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_SeriesInvolvementSelection
{
    public class Career_SeriesInvolvementSelection : AMachScreen
    {
        /// <summary>
        /// Holds all option state; the methods below address an option by the league short name
        /// used as its id.
        /// </summary>
        [SerializeField] private MachToggleVerticalListController m_series_selection_controller;
        [SerializeField] private Image m_truck_logo;
        [SerializeField] private Image m_xfinity_logo;
        [SerializeField] private Image m_cup_logo;
        [SerializeField] private TextMeshProUGUI m_wallet;
        [SerializeField] private TextMeshProUGUI m_total_cost;
        /// <summary>
        /// JOIN and SKIP are passed as both of the first two arguments of each sub-control node,
        /// and SetSubControlSelectedById selects a node by these strings.
        /// </summary>
        private const string JOIN = "Participate";
        private const string SKIP = "Skip";

        void select_up()
        {
            m_series_selection_controller.SelectUp();
        }

        void select_down()
        {
            m_series_selection_controller.SelectDown();
        }

        /// <summary>
        /// Left and right return coroutines so the caller can wait for the list controller's change
        /// to finish before reading the new state.
        /// </summary>
        IEnumerator select_left()
        {
            yield return m_series_selection_controller.SelectLeft();
        }

        IEnumerator select_right()
        {
            yield return m_series_selection_controller.SelectRight();
        }

        /// <summary>
        /// Disabled means both not enabled and not selectable, and the league's logo is greyed as
        /// well. Nothing here re-enables an option or restores its logo.
        /// </summary>
        private void disable_option(string option_id)
        {
            m_series_selection_controller.SetIsEnabledById(option_id, false);
            m_series_selection_controller.SetIsSelectableById(option_id, false);
            deactivate_series_logo(option_id);
        }

        /// <summary>
        /// Needs both flags off, so a frozen option (not enabled but still selectable) does not
        /// count as disabled.
        /// </summary>
        private bool option_is_disabled(string option_id)
        {
            return (!m_series_selection_controller.GetIsEnabledById(option_id) &&
                    !m_series_selection_controller.GetIsSelectableById(option_id));
        }

        private void set_option_to_skip(string option_id)
        {
            m_series_selection_controller.SetSubControlSelectedById(option_id, SKIP);
        }

        private void set_option_to_join(string option_id)
        {
            m_series_selection_controller.SetSubControlSelectedById(option_id, JOIN);
        }

        /// <summary>
        /// Frozen and disabled differ only in the selectable flag; a disabled option has selectable
        /// off and so returns false here.
        /// </summary>
        private bool option_is_frozen(string option_id)
        {
            return (!m_series_selection_controller.GetIsEnabledById(option_id) &&
                    m_series_selection_controller.GetIsSelectableById(option_id));
        }

        /// <summary>
        /// Clears only the enabled flag and leaves selectability untouched, which makes the option
        /// read as frozen rather than disabled.
        /// </summary>
        void set_option_frozen(string option_id)
        {
            m_series_selection_controller.SetIsEnabledById(option_id, false);
        }

        void set_option_unfrozen(string option_id)
        {
            m_series_selection_controller.SetIsEnabledById(option_id, true);
        }

        string get_selected_option()
        {
            return m_series_selection_controller.GetCurrentSelectedID();
        }

        /// <summary>
        /// Reads the bool payload of the sub-control currently chosen for this option. JOIN nodes
        /// are built with true and SKIP nodes with false, so true means the league is joined.
        /// </summary>
        private bool get_involvement(string id)
        {
            return m_series_selection_controller.GetPayloadById<bool>(id);
        }

        private bool get_truck_involvement()
        {
            // The truck league's short name is held in MIDGET_ID. Each call builds a fresh
            // constants object, so the id is looked up from the league manager every time.
            return get_involvement(new Career_SeriesInvolvementConstants().MIDGET_ID);
        }

        private bool get_xfinity_involvement()
        {
            return get_involvement(new Career_SeriesInvolvementConstants().SPRINT_305);
        }

        private bool get_cup_involvement()
        {
            return get_involvement(new Career_SeriesInvolvementConstants().SPRINT_410);
        }

        void deactivate_series_logo(string option_id)
        {
            // Matches the id against the three league short names; an id that matches none leaves
            // every logo as it is.
            var consts = new Career_SeriesInvolvementConstants();
            if (option_id == consts.MIDGET_ID)
                make_logo_greyscale(m_truck_logo);
            else if (option_id == consts.SPRINT_305)
                make_logo_greyscale(m_xfinity_logo);
            else if (option_id == consts.SPRINT_410)
                make_logo_greyscale(m_cup_logo);
        }

        /// <summary>
        /// Swaps in the shared greyscale material and lowers alpha to 0.4, keeping the RGB of the
        /// existing color.
        /// </summary>
        void make_logo_greyscale(Image logo)
        {
            logo.material = MachStyleSupplier.grayscaleUIMaterial;
            var new_color = logo.color;
            new_color.a = 0.4f;
            logo.color = new_color;
        }

        List<MachVListBasicControlNode> create_join_node()
        {
            return new List<MachVListBasicControlNode>()
            {
                new MachVListBasicControlNode(JOIN, JOIN, true)
            };
        }
    
        /// <summary>
        /// Each option gets its own pair of nodes, SKIP first and JOIN second. SKIP carries false
        /// and JOIN true, which get_involvement relies on.
        /// </summary>
        List<MachVListBasicControlNode> create_control_nodes()
        {
            return new List<MachVListBasicControlNode>
            {
                new MachVListBasicControlNode(SKIP, SKIP, false),
                new MachVListBasicControlNode(JOIN, JOIN, true)
            };
        }

        MachVListSubToggleDataElement make_data_element(string title, List<MachVListBasicControlNode> values, string selected_id)
        {
            var temp = new MachVListSubToggleDataElement(title, title, values, selected_id);
            return temp;
        }

        /// <summary>
        /// All three options start on SKIP with the truck option selected. The handler adjusts
        /// these during its own init, so this has to run before any registered message arrives.
        /// </summary>
        void init_settings_controller()
        {
            var data_elements = new List<MachVListSubToggleDataElement>();

            var consts = new Career_SeriesInvolvementConstants();
            data_elements.Add(make_data_element(consts.MIDGET_ID, create_control_nodes(), SKIP));
            data_elements.Add(make_data_element(consts.SPRINT_305, create_control_nodes(), SKIP));
            data_elements.Add(make_data_element(consts.SPRINT_410, create_control_nodes(), SKIP));
            
            m_series_selection_controller.Initialize( data_elements, consts.MIDGET_ID, m_anim_system );
        }

        private void set_selection(string option_id)
        {
            m_series_selection_controller.SetSelectedById(option_id);
        }

        private void set_wallet(int cash)
        {
            m_wallet.text = StringUtil.MakeCashString(cash);
        }

        /// <summary>
        /// Example: a total of 12000 with canAfford false shows the cash string in the warning
        /// color. Affordable totals use the alternate subtile color.
        /// </summary>
        private void set_cost(CostDisplay display_info)
        {
            m_total_cost.text = StringUtil.MakeCashString(display_info.total);
            m_total_cost.color = display_info.canAfford ? MachStyleSupplier.subtileAltTextColor : MachStyleSupplier.tileWarningTextColor;
        }

        protected override void mach_init()
        {
            init_settings_controller();
            // Immediate actions run at once. SelectLeft and SelectRight are registered as
            // coroutine actions so the caller can yield on them. Requests return values: some take
            // an option id, and the involvement requests take none.
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);

            m_msg_handler_registry.RegisterImmediateAction<string>("SetSelection", set_selection);
            m_msg_handler_registry.RegisterImmediateAction<string>("DisableOption", disable_option);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionToJoin", set_option_to_join);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionToSkip", set_option_to_skip);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionFrozen", set_option_frozen);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionUnfrozen", set_option_unfrozen);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetWallet", set_wallet);
            m_msg_handler_registry.RegisterImmediateAction<CostDisplay>("SetCost", set_cost);
            
            m_msg_handler_registry.RegisterRequest<string>("GetSelectedOption", get_selected_option);
            m_msg_handler_registry.RegisterRequest<string, bool>("IsOptionDisabled", option_is_disabled);
            m_msg_handler_registry.RegisterRequest<string, bool>("IsOptionFrozen", option_is_frozen);
            m_msg_handler_registry.RegisterRequest<bool>("GetTruckInvolvement", get_truck_involvement);
            m_msg_handler_registry.RegisterRequest<bool>("GetXfinityInvolvement", get_xfinity_involvement);
            m_msg_handler_registry.RegisterRequest<bool>("GetCupInvolvement", get_cup_involvement);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return m_series_selection_controller.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return m_series_selection_controller.TransitionOff();
        }
    }

    /// <summary>
    /// Maps each league to its short name at construction: MIDGET_ID from TRUCK, SPRINT_305 from
    /// XFINITY and SPRINT_410 from CUP. These strings serve as option ids and titles, so two
    /// leagues sharing a short name would share one id.
    /// </summary>
    class Career_SeriesInvolvementConstants
    {
        public string MIDGET_ID;
        public string SPRINT_305;
        public string SPRINT_410;

        public Career_SeriesInvolvementConstants()
        {
            MIDGET_ID = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(LeagueType.TRUCK).shortName;
            SPRINT_305 = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(LeagueType.XFINITY).shortName;
            SPRINT_410 = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(LeagueType.CUP).shortName;
        }
    }

    /// <summary>
    /// Carries the total cost and whether the player's money covers it, from the handler to
    /// set_cost.
    /// </summary>
    struct CostDisplay
    {
        public int total;
        public bool canAfford;

        public CostDisplay(int _total, bool can_afford)
        {
            total = _total;
            canAfford = can_afford;
        }
    }
}
