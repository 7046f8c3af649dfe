/*
 * Lists the player's car parts for one department, lets the player install or sell a part, and
 * backs out on cancel. Career_InventoryHandler holds the logic. It reads career progress for the
 * current league and the player's bay, and turns it into a fixed number of CarPartPacket slots. It
 * drives Career_Inventory only through named messages such as "InitializeCarParts", "SelectUp" and
 * "GetSelectedPayload". The screen wraps those messages around its vertical menu and grays the
 * accept and alt prompts when the selected slot is empty or holds an installed part. Each install
 * or sale writes straight to career progress, after which the handler either exits or rebuilds the
 * list.
 */
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Career_Garage;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Input = UnityEngine.Input;
using KeyCode = UnityEngine.KeyCode;
using TMPro;
using DORNEMEX.UI.Elements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.Career_Inventory
{
    public class Career_Inventory : AMachScreen
    {
        [SerializeField] private CarPartVerticalMenuController m_vertical_menu = null;
        [SerializeField] private Transform m_button_attach_point = null;
        [SerializeField] private TextMeshProUGUI m_title_text = null;
        [SerializeField] MUI_ButtonPrompt m_accept_button = null;
        [SerializeField] MUI_ButtonPrompt m_alt1_button = null;

        [SerializeField] Animator m_screen_animator = null;
        /// <summary>
        /// Tracks whether the screen is currently shown, so AnimateOn and AnimateOff play their
        /// animation only when it would change this state; mach_transition_on sets it once the base
        /// transition has finished.
        /// </summary>
        bool m_is_displayed;

        const string ANIM_TRANSITION_ON = "ScreenTransitionOn";
        const string ANIM_TRANSITION_OFF = "ScreenTransitionOff";
        const bool IS_SKIPPABLE = false;
        const bool IS_LOOPING = false;

        #region MachScreen
        /// <summary>
        /// The message names registered here must match the strings the handler passes to
        /// DoImmediateAction, DoAction and GetValue, since the two sides are linked only by these
        /// names.
        /// </summary>
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<List<CarPartPacket>>("InitializeCarParts", initialize_car_parts);
            m_msg_handler_registry.RegisterRequest<CarPartPacket>("GetSelectedPayload", get_selected_payload);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitleText", set_title_text);

            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);

            m_msg_handler_registry.RegisterImmediateAction("UpdateButtonPrompts", update_button_prompts);

            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);

            m_msg_handler_registry.RegisterAction("AnimateOff", animate_off);
            m_msg_handler_registry.RegisterAction("AnimateOn", animate_on);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            m_is_displayed = true;
        }

        IEnumerator animate_off()
        {
            if (m_is_displayed)
            {
                yield return AnimationHelper.MaybePlayAnimation(m_anim_system, m_screen_animator, ANIM_TRANSITION_OFF);
                m_is_displayed = false;
            }
        }

        IEnumerator animate_on()
        {
            if (!m_is_displayed)
            {
                yield return AnimationHelper.MaybePlayAnimation(m_anim_system, m_screen_animator, ANIM_TRANSITION_ON);
                m_is_displayed = true;
            }
        }

        void show_alt1_button(bool show)
        {
            m_alt1_button.gameObject.SetActive(show);
        }

        void set_alt1_button_text(string text)
        {
            m_alt1_button.SetButtonPromptText(text);
        }

        /// <summary>
        /// Moves the selection first, then re-evaluates the prompts so their grayscale follows the
        /// newly selected slot.
        /// </summary>
        void select_up()
        {
            m_vertical_menu.SelectUp();
            update_button_prompts();
        }

        void select_down()
        {
            m_vertical_menu.SelectDown();
            update_button_prompts();
        }

        /// <summary>
        /// Grays both prompts when the selected slot has no part or its part is flagged
        /// workComplete, which the handler sets for parts found among the bay's installed parts;
        /// this matches the handler, which only accepts or sells a real part other than the
        /// installed one.
        /// </summary>
        void update_button_prompts()
        {
            var packet = get_selected_payload();
            var is_grayed = packet.carPart == null || packet.carPart.workComplete;
            m_alt1_button.setGrayscale(is_grayed);
            m_accept_button.setGrayscale(is_grayed);
        }

        IEnumerator on_interact()
        {
            yield return m_vertical_menu.Interact();
        }

        CarPartPacket get_selected_payload()
        {
            return m_vertical_menu.GetSelectedPayload<CarPartPacket>();
        }

        void set_title_text(string title)
        {
            // For example, a title of "X" becomes "X Inventory".
            m_title_text.text = string.Format("{0} Inventory", title);
        }

        /// <summary>
        /// Converts packets into menu data elements in the same order, attaching each packet as
        /// payload so GetSelectedPayload returns it unchanged. A packet without a part becomes an
        /// empty CarPartDisplay with repair cost -1 and all flags false except the last. A real
        /// part passes its repair cost and workComplete.
        /// </summary>
        void initialize_car_parts(List<CarPartPacket> car_part_packets)
        {
            var data_els = new List<CarPartDataElement>();
            for (int i = 0; i < car_part_packets.Count; ++i)
            {
                var packet = car_part_packets[i];
                CarPartDataElement partData;
                if (packet.carPart != null)
                {
                    partData = new CarPartDataElement(packet.carPart, packet.repairCost, packet.carPart.workComplete, true, true, true);
                }
                else
                {
                    var empty_part = new CarPartDisplay();
                    partData = new CarPartDataElement(empty_part, -1, false, false, false, true);
                }
                partData.SetPayload(packet);
                data_els.Add(partData);
            }

            // The first element is preselected, so the list must hold at least one packet.
            string selected_id = data_els[0].GetId();
            m_vertical_menu.Initialize(data_els, selected_id, m_anim_system);
        }

        DORNEMEX.GameState.ICareerProgress get_career_progress()
        {
            var cp = GSProxy.gameState.GetCareerProgress();
            return cp;
        }

        #endregion // MachScreen
    }

    public class Career_InventoryReturn : HandlerReturn
    {
        public Career_InventoryReturn(HandlerAction action_on_exit)
            : base(action_on_exit) { }
    }

    public class Career_InventoryHandler : AMachScreenHandler<Career_InventoryReturn>
    {
        /// <summary>
        /// Department whose parts are listed and whose installed part is replaced on accept or
        /// protected from sale.
        /// </summary>
        TeamDepartmentType m_car_part_type;
        bool m_update_career_bar;
        bool m_is_subscreen_popup_active;

        /// <summary>
        /// The screen is looked up by the full type name of Career_Inventory, which includes its
        /// namespace.
        /// </summary>
        public Career_InventoryHandler(TeamDepartmentType car_part_type, HandlerAction action_to_enter)
            : base(typeof(Career_Inventory).ToString(), action_to_enter)
        {
            m_car_part_type = car_part_type;
        }

        #region AMachScreenHandler
        /// <summary>
        /// Sets the title from the department of the player's bay before the first refresh, and
        /// runs the base initialisation last.
        /// </summary>
        protected override void mach_init()
        {
            var cp = get_career_progress();
            var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            int player_bay_idx = cp.GetPlayerBayIndex(league);

            DepartmentDisplay department = cp.GetDepartment(league, player_bay_idx, m_car_part_type);
            m_screen.DoImmediateAction("SetTitleText", department.name);

            refresh_screen();

            base.mach_init();
        }

        /// <summary>
        /// Rebuilds the list whenever this screen becomes active again after a child screen, so
        /// changes made there show up.
        /// </summary>
        protected override void child_screen_activated()
        {
            refresh_screen();
        }

        /// <summary>
        /// Builds one packet per slot from 0 to GetMaxPartCount() - 1. Slots inside the
        /// department's part array get the part, its repair cost (0 when the part is null) and its
        /// department. Slots past the array stay as blank packets, so with a maximum of 5 and 3
        /// parts, slots 3 and 4 are blank.
        /// </summary>
        void refresh_screen()
        {
            var cp = get_career_progress();

            var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            int player_bay_idx = cp.GetPlayerBayIndex(league);
            CarPartDisplay[] cplist = cp.GetCarPartsByType(league, player_bay_idx, m_car_part_type);
            List<CarPartDisplay> installed_cplist = new List<CarPartDisplay>(cp.GetInstalledCarParts(league, player_bay_idx));

            // Remove the null carParts
            for (int i = installed_cplist.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet visited. Dropping
                // nulls lets the FindIndex lambda below read p.id without a null check.
                if (installed_cplist[i] == null)
                {
                    installed_cplist.RemoveAt(i);
                }
            }

            List<CarPartPacket> packets = new List<CarPartPacket>();
            for (int i = 0; i < cp.GetMaxPartCount(); ++i)
            {
                CarPartPacket packet = new CarPartPacket();

                if (i < cplist.Length)
                {
                    CarPartDisplay part = cplist[i];
                    packet.carPart = part;
                    packet.repairCost = part != null ? cp.CalcRepairCost(league, player_bay_idx, part.id) : 0;

                    // An empty entry has no partType, so the slot index is cast to a department
                    // type instead; slot 2 asks for department (TeamDepartmentType)2.
                    TeamDepartmentType owning_dept = null != part ? part.partType : (TeamDepartmentType)i;
                    packet.department = cp.GetDepartment(league, player_bay_idx, owning_dept);
                    if (null != part)
                    {
                        // workComplete is overwritten here to mean the part is among the bay's
                        // installed parts, and the screen grays its prompts on this flag.
                        packet.carPart.workComplete = installed_cplist.FindIndex(p => p.id == part.id) >= 0;
                    }
                }

                packets.Add(packet);
            }

            // Prompts are updated after the list is rebuilt so they reflect the fresh selection.
            m_screen.DoImmediateAction("InitializeCarParts", packets);
            m_screen.DoImmediateAction("UpdateButtonPrompts");
        }

        protected override bool subscreen_popup_is_up()
        {
            return m_is_subscreen_popup_active;
        }

        /// <summary>
        /// Polls input once per frame until accept installs a part or cancel backs out. did_yield
        /// skips the trailing frame wait after branches that already waited or that end the loop.
        /// ACCEPT and ALT1 are tested independently, but CANCEL, UP and DOWN chain from the ALT1
        /// test, so they are examined only when ALT1 is not pressed.
        /// </summary>
        protected override IEnumerator mach_update()
        {
            var cp = get_career_progress();

            bool should_exit = false;
            while (!should_exit)
            {
                bool did_yield = false;
                if (m_input_state.ACCEPT_BTN)
                {
                    var packet = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");

                    var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                    int player_bay_idx = cp.GetPlayerBayIndex(league);

                    var installed_part = cp.GetInstalledCarPart(league, player_bay_idx, m_car_part_type);
                    // Only a real part that differs from the department's installed part can be
                    // installed; choosing an empty slot or the installed part plays the bonk sound
                    // instead.
                    if (packet.carPart != null && (installed_part == null || installed_part.id != packet.carPart.id))
                    {
                        // Any current part is uninstalled before the selected one is installed,
                        // and the screen then exits with HA_ACCEPT.
                        if (installed_part != null)
                            cp.UninstallCarPart(league, player_bay_idx, installed_part.id);
                        cp.InstallCarPart(league, player_bay_idx, packet.carPart.partType, packet.carPart.id);

                        SetReturnValue(new Career_InventoryReturn(HandlerAction.HA_ACCEPT));
                        should_exit = true;
                        did_yield = true;
                    }
                    else
                    {
                        DORNEMEXAudio.PlayUISound(UISound.Bonk);
                    }
                }

                if (m_input_state.ALT1_BTN)
                {
                    var packet = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");

                    var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                    int player_bay_idx = cp.GetPlayerBayIndex(league);

                    var installed_part = cp.GetInstalledCarPart(league, player_bay_idx, m_car_part_type);
                    if (packet.carPart != null && (installed_part == null || installed_part.id != packet.carPart.id))
                    {
                        // The screen animates off while the confirmation popup is up and animates
                        // back on after it closes, whether or not the sale went through.
                        yield return m_screen.DoAction("AnimateOff");

                        int sell_price = cp.CalculatePartSellPrice(league, player_bay_idx, packet.carPart.id);
                        // The {1:#,0} format prints a whole number with group separators, so 12500
                        // becomes "$12,500" in a culture that uses commas.
                        string msg = string.Format("Are you sure you want to sell {0} for ${1:#,0}", packet.carPart.name, sell_price);
                        var sell_confirm_popup = new MachPopupHandler(HandlerAction.HA_OPTION, "Sell Part?", msg, "Sell Part", "Cancel", true);

                        yield return MachUIWindowManager.DoScreen(sell_confirm_popup);
                        if (sell_confirm_popup.GetReturnValue().Accepted())
                        {
                            cp.SellCarPart(league, player_bay_idx, packet.carPart.id);
                            // The list is rebuilt while the screen is still off, so the sold part
                            // is already gone when the screen animates back on.
                            refresh_screen();
                        }

                        yield return m_screen.DoAction("AnimateOn");

                        did_yield = true;
                    }
                    else
                    {
                        DORNEMEXAudio.PlayUISound(UISound.Bonk);
                    }
                }

                else if (m_input_state.CANCEL_BTN)
                {
                    // Cancel exits with HA_BACK and leaves career progress untouched.
                    SetReturnValue(new Career_InventoryReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                    did_yield = true;
                }

                else if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }

                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }

                if (!did_yield)
                {
                    yield return null;
                }
            }
        }

        public override Career_InventoryReturn GetExitValue()
        {
            return new Career_InventoryReturn(HandlerAction.HA_EXIT);
        }

        protected override string get_tab_name()
        {
            return "Garage";
        }

        /// <summary>
        /// Reports m_update_career_bar, which cancel_changes clears without any other work.
        /// </summary>
        protected override bool changes_were_made()
        {
            return m_update_career_bar;
        }

        protected override IEnumerator cancel_changes(bool save)
        {
            m_update_career_bar = false;
            yield break;
        }

        DORNEMEX.GameState.ICareerProgress get_career_progress()
        {
            var cp = GSProxy.gameState.GetCareerProgress();
            return cp;
        }

        #endregion // AMachScreenHandler
    }
}
