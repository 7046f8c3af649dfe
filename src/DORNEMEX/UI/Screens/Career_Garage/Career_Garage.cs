/*
 * Garage tab of the career screens. Career_GarageHandler reads career progress for the current
 * league and the player's bay and builds one CarPartPacket per installed-part slot, with a null
 * part marking an empty slot. It passes the packets to the Career_Garage view through named
 * messages that the view registers in mach_init. The view turns the packets into a vertical menu,
 * a durability ring, a performance figure and a side panel for the selected part. Each frame the
 * handler's coroutine polls input. Accept opens the inventory, Alt1 repairs after a money check
 * and a confirmation, Alt2 opens the part catalog, and up or down moves the selection. After each
 * accepted change the whole screen is rebuilt, and the same department stays selected.
 */
using DORNEMEX.GameState;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Career_Inventory;
using DORNEMEX.UI.Screens.Career_PartCatalog;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.UI.Screens.Career_TabRoot;
using DORNEMEX.AudioSystem;
using TMPro;

namespace DORNEMEX.UI.Screens.Career_Garage
{
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// View half of the garage. None of its methods are public; it is driven only through the message
  /// names registered in mach_init, so those strings must match the ones the handler sends.
  /// </summary>
  public class Career_Garage : AMachScreen
  {
    [SerializeField]
    private CarPartVerticalMenuController m_vertical_menu;

    [SerializeField]
    private Transform m_button_attach_point;

    [SerializeField]
    private TextMeshProUGUI m_total_performance_text;

    [SerializeField]
    private FillBar m_overall_durability_fill_ring;

    [SerializeField]
    private Image m_part_type_icon;

    [SerializeField]
    private TextMeshProUGUI m_part_type_title;

    [SerializeField]
    private TextMeshProUGUI m_part_type_description;

    [SerializeField]
    private TextMeshProUGUI m_repair_prompt_text;

    [SerializeField]
    private Image m_repair_prompt_button_icon;

    [SerializeField]
    private MUI_ButtonPrompt m_alt1_button;

    private const string ANIM_TRANSITION_ON = "TransitionOn";
    private const string ANIM_TRANSITION_OFF = "TransitionOff";

    private const bool IS_SKIPPABLE = false;
    private const bool IS_LOOPING = false;

    /// <summary>
    /// Registers each view operation under a string key. The immediate actions run synchronously
    /// when the handler calls DoImmediateAction, and the request lets the handler read the selected
    /// packet through GetValue.
    /// </summary>
    protected override void mach_init()
    {
      m_msg_handler_registry.RegisterImmediateAction<CarPartScreenParams>("InitializeCarParts", initialize_car_parts);
      m_msg_handler_registry.RegisterImmediateAction<int>("UpdateTotalPerformance", update_total_performance);
      m_msg_handler_registry.RegisterRequest<CarPartPacket>("GetSelectedPayload", get_selected_payload);
      m_msg_handler_registry.RegisterImmediateAction("UpdateSidePanel", update_side_panel);
      m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
      m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);

      m_msg_handler_registry.RegisterImmediateAction<bool>("ShowAlt1Button", show_alt1_button);
      m_msg_handler_registry.RegisterImmediateAction<string>("SetAlt1ButtonText", set_alt1_button_text);
    }

    private void show_alt1_button(bool show)
    {
      m_alt1_button.gameObject.SetActive(show);
    }

    private void set_alt1_button_text(string text)
    {
      m_alt1_button.SetButtonPromptText(text);
    }

    private void enable_department_button(bool enable)
    {
      m_alt1_button.setGrayscale(!enable);
    }

    /// <summary>
    /// Moves the menu selection first and then redraws the side panel, so the panel always
    /// describes the newly selected row.
    /// </summary>
    private void select_up()
    {
      m_vertical_menu.SelectUp();
      update_side_panel();
    }

    /// <summary>
    /// Same order as select_up: move, then redraw.
    /// </summary>
    private void select_down()
    {
      m_vertical_menu.SelectDown();
      update_side_panel();
    }

    private CarPartPacket get_selected_payload()
    {
      return m_vertical_menu.GetSelectedPayload<CarPartPacket>();
    }

    /// <summary>
    /// Fills the side panel from the packet of the selected menu row. The packet's department must
    /// be set, because its name and description are read without a null check; only carPart may be
    /// null.
    /// </summary>
    private void update_side_panel()
    {
      CarPartPacket selected_packet;

      selected_packet = get_selected_payload();

      // Empty slots have no part, so the icon is cleared instead of reading from a null part.
      m_part_type_icon.sprite = selected_packet.carPart != null ? selected_packet.carPart.icon : null;
      m_part_type_title.text = selected_packet.department.name.ToUpper();
      m_part_type_description.text = selected_packet.department.description;

      // A cost of zero or less, which is what the handler gives every empty slot, grays out the
      // repair prompt. This matches the handler, which plays a Bonk sound on Alt1 when the cost is
      // not positive.
      if (selected_packet.repairCost <= 0)
      {
        m_repair_prompt_button_icon.material = MachStyleSupplier.grayscaleUIMaterial;
        m_repair_prompt_text.color = MachStyleSupplier.buttonPromptDisabledTextColor;
      }
      else
      {
        m_repair_prompt_button_icon.material = null;
        m_repair_prompt_text.color = MachStyleSupplier.buttonPromptTextColor;
      }
    }

    private void update_total_performance(int total_performance)
    {
      // Positive totals get a plus sign; for example 12 shows "+12", while 0 or any negative total
      // shows "--".
      m_total_performance_text.text = total_performance > 0 ? "+" + total_performance : "--";
    }

    private void update_overall_durability(int current_total, int max_durability)
    {
      m_overall_durability_fill_ring.SetFillBar(current_total, max_durability);
    }

    /// <summary>
    /// Builds one menu element per packet in packet order, so menu index i is packet i. It picks
    /// the starting row by department type and sums durability only over installed parts. The
    /// packet list must hold at least one entry, because element 0's id is read when no match is
    /// found.
    /// </summary>
    private void initialize_car_parts(CarPartScreenParams screen_params)
    {
      List<CarPartDataElement> data_elements;
      int start_index;
      int current_total_durability;
      int max_durability;
      CarPartDataElement element;

      data_elements = new List<CarPartDataElement>();
      start_index = 0;
      current_total_durability = 0;
      max_durability = 0;

      for (int i = 0; i < screen_params.carPartPackets.Count; i++)
      {
        CarPartPacket packet;

        packet = screen_params.carPartPackets[i];

        if (screen_params.carPartPackets[i].carPart != null)
        {
          element = new CarPartDataElement(packet.carPart, packet.repairCost, true, true, true);

          // Packets are matched by department type, not by reference, because refresh_screen
          // builds new packet objects each time. Only installed parts can match, so if an empty
          // slot was selected, or selectedPacket is null on the first build, the menu starts at
          // row 0.
          if (screen_params.selectedPacket != null && packet.department.departmentType == screen_params.selectedPacket.department.departmentType)
          {
            start_index = i;
          }

          // For example, parts at 40/100 and 70/100 with one empty slot fill the ring to 110 of
          // 200; empty slots add nothing to either total.
          current_total_durability += packet.carPart.durability;
          max_durability += packet.carPart.durabilityMax;
        }
        else
        {
          // Placeholder for an empty slot: its part type is the loop index cast to
          // TeamDepartmentType, which assumes the packets are ordered like that enum. The handler
          // builds them the same way.
          element = new CarPartDataElement(new CarPartDisplay() { partType = (TeamDepartmentType)i }, 0, false, false, true);
        }

        // The packet is attached as the payload, so GetSelectedPayload returns this exact object,
        // with its department and repair cost, for the selected row.
        element.SetPayload(packet);

        data_elements.Add(element);
      }

      string start_id = data_elements[start_index].GetId();

      m_vertical_menu.Initialize(data_elements, start_id, m_anim_system);
      update_overall_durability(current_total_durability, max_durability);
    }

    private ICareerProgress get_career_progress()
    {
      ICareerProgress career_progress = GSProxy.gameState.GetCareerProgress();
      return career_progress;
    }
  }

  /// <summary>
  /// One slot of the garage list. carPart is null for an empty slot, repairCost is 0 in that case,
  /// and department is filled for every slot by the handler.
  /// </summary>
  public class CarPartPacket
  {
    public CarPartDisplay carPart;
    public int repairCost;
    public DepartmentDisplay department;
  }

  /// <summary>
  /// selectedPacket is null on the first build and afterwards holds the packet that was selected
  /// before a rebuild.
  /// </summary>
  public class CarPartScreenParams
  {
    public List<CarPartPacket> carPartPackets;
    public CarPartPacket selectedPacket;

    public CarPartScreenParams(List<CarPartPacket> car_part_packets, CarPartPacket start_packet)
    {
      carPartPackets = car_part_packets;
      selectedPacket = start_packet;
    }
  }

  public class Career_GarageHandler : AMachScreenHandler<Career_TabRootReturn>
  {
    /// <summary>
    /// Set after any inventory visit, an accepted repair or an accepted catalog purchase. It is
    /// reported through changes_were_made and cleared only by cancel_changes.
    /// </summary>
    private bool m_update_career_bar;

    /// <summary>
    /// True only while the inventory or part catalog screen is open; the repair confirmation and
    /// money popups do not set it.
    /// </summary>
    private bool m_is_subscreen_popup_active;

    /// <summary>
    /// Stays false during the first refresh_screen, so no selection is requested from a menu that
    /// has not been filled yet.
    /// </summary>
    private bool m_screen_initialized;

    public Career_GarageHandler(HandlerAction action_to_enter) : base(typeof(Career_Garage).ToString(), action_to_enter)
    {

    }

    /// <summary>
    /// refresh_screen runs before the flag is set, so the first build passes a null selection and
    /// the menu starts at row 0.
    /// </summary>
    protected override void mach_init()
    {
      refresh_screen();
      m_screen_initialized = true;
      base.mach_init();
    }

    /// <summary>
    /// Rebuilds whenever this tab becomes active again, so part changes made elsewhere are shown.
    /// </summary>
    protected override void child_screen_activated()
    {
      refresh_screen();
    }

    /// <summary>
    /// Rebuilds the whole view from career progress. It reads the current league and the player's
    /// bay, makes one packet per installed-part slot, keeps the current selection when the screen
    /// has been built before, and then sends the initialize, performance and side-panel messages in
    /// that order.
    /// </summary>
    private void refresh_screen()
    {
      ICareerProgress career_progress;
      CarPartDisplay[] car_parts;
      List<CarPartPacket> car_part_packets;
      int player_bay_index;
      LeagueType current_league;
      CarPartPacket selected_payload;

      career_progress = get_career_progress();

      current_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
      player_bay_index = career_progress.GetPlayerBayIndex(current_league);
      car_parts = career_progress.GetInstalledCarParts(current_league, player_bay_index);
      car_part_packets = new List<CarPartPacket>();

      for (int i = 0; i < car_parts.Length; i++)
      {
        CarPartDisplay car_part;
        CarPartPacket part_packet;

        car_part = car_parts[i];
        part_packet = new CarPartPacket();
        part_packet.carPart = car_part;
        // Repair cost is looked up by part id only for installed parts; empty slots get 0, which
        // the view shows as a disabled repair prompt.
        part_packet.repairCost = car_part != null ? career_progress.CalcRepairCost(current_league, player_bay_index, car_part.id) : 0;

        TeamDepartmentType department_type;

        // An empty slot has no part type of its own, so the department comes from the slot index,
        // the same cast the view uses for its placeholder.
        department_type = car_part != null ? car_part.partType : (TeamDepartmentType)i;

        part_packet.department = career_progress.GetDepartment(current_league, player_bay_index, department_type);
        car_part_packets.Add(part_packet);
      }

      selected_payload = null;

      if(m_screen_initialized)
      {
        // Reads the old selection before InitializeCarParts replaces the menu, so the same
        // department can be selected again.
        selected_payload = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");
      }

      m_screen.DoImmediateAction("InitializeCarParts", new CarPartScreenParams(car_part_packets, selected_payload));
      m_screen.DoImmediateAction("UpdateTotalPerformance", career_progress.GetTotalPerformance(current_league, player_bay_index));
      // Sent last because the side panel reads the selection from the menu that InitializeCarParts
      // has just built.
      m_screen.DoImmediateAction("UpdateSidePanel");
    }

    protected override bool subscreen_popup_is_up()
    {
      return m_is_subscreen_popup_active;
    }

    /// <summary>
    /// Polls input once per frame. The else-if chain handles at most one input per frame, in the
    /// order accept, cancel, Alt1, Alt2, up, down. Branches that open another screen wait inside
    /// DoScreen until it closes. Nothing inside the loop sets should_exit to true.
    /// </summary>
    protected override IEnumerator mach_update()
    {
      ICareerProgress cp;
      bool should_exit;

      cp = get_career_progress();
      should_exit = false;

      while (!should_exit)
      {
        bool did_yield;

        did_yield = false;

        if (m_input_state.ACCEPT_BTN)
        {
          CarPartPacket car_part_packet;
          Career_InventoryHandler inventory_handler;

          car_part_packet = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");

          // Opens the inventory filtered to the selected department. Only an HA_ACCEPT exit
          // rebuilds the screen, but the change flag is set after every visit.
          inventory_handler = new Career_InventoryHandler(car_part_packet.department.departmentType, HandlerAction.HA_ACCEPT);
          m_is_subscreen_popup_active = true;
          yield return MachUIWindowManager.DoScreen(inventory_handler);
          m_is_subscreen_popup_active = false;

          if (inventory_handler.GetReturnValue().actionToExit == HandlerAction.HA_ACCEPT)
          {
            refresh_screen();
          }

          m_update_career_bar = true;
          // The DoScreen yield has already spent frames, so the extra yield at the end of the loop
          // is skipped.
          did_yield = true;
        }
        else if (m_input_state.CANCEL_BTN)
        {
        }
        else if (m_input_state.ALT1_BTN)
        {
          CarPartPacket car_part_packet;

          car_part_packet = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");

          // Repairs need a positive cost, so empty slots and undamaged parts give the Bonk sound
          // instead.
          if (car_part_packet.repairCost > 0)
          {
            // The comparison includes equality, so a cost of 500 with exactly 500 money is
            // allowed.
            if (car_part_packet.repairCost <= cp.GetCareerPlayerState().GetMoney())
            {
              string title = "Repair?";
              string description = string.Format("Are you sure you want to spend <style=\"Accent\">{0}</style> to fully repair {1}?",
                StringUtil.MakeCashString(car_part_packet.repairCost),
                car_part_packet.carPart.name);

              MachPopupHandler repair_confirmation = new MachPopupHandler(HandlerAction.HA_OPTION, title, description, "Repair", "Cancel", true);
              yield return MachUIWindowManager.DoScreen(repair_confirmation);

              if (repair_confirmation.retval.Accepted())
              {
                // League and bay are read again at the moment of repair, and the part is then
                // repaired by part type, not by id.
                LeagueType current_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
                int player_bay_index = cp.GetPlayerBayIndex(current_league);

                cp.RepairCarPart(current_league, player_bay_index, car_part_packet.carPart.partType);
                m_update_career_bar = true;
                // Rebuilds so the durability ring, repair cost and prompt state reflect the
                // repaired part.
                refresh_screen();
              }
            }
            else
            {
              MachPopupHandler cannot_repair = new MachPopupHandler(HandlerAction.HA_OPTION, "Not Enough Money", "You do not have enough money to repair this part.", "Accept", string.Empty, true);
              yield return MachUIWindowManager.DoScreen(cannot_repair);
            }
          }
          else
          {
            DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Bonk);
          }
        }
        else if (m_input_state.ALT2_BTN)
        {
          CarPartPacket car_part_packet;
          Career_PartCatalogHandler part_catalog_handler;

          car_part_packet = m_screen.GetValue<CarPartPacket>("GetSelectedPayload");

          // The catalog is opened for the selected department, and only an HA_ACCEPT exit counts
          // as a change and triggers a rebuild.
          part_catalog_handler = new Career_PartCatalogHandler(car_part_packet.department.departmentType, HandlerAction.HA_OPTION);
          m_is_subscreen_popup_active = true;
          yield return MachUIWindowManager.DoScreen(part_catalog_handler);
          m_is_subscreen_popup_active = false;

          if (part_catalog_handler.GetReturnValue().actionToExit == HandlerAction.HA_ACCEPT)
          {
            m_update_career_bar = true;
            refresh_screen();
          }
        }
        else if (m_input_state.UP)
        {
          m_screen.DoImmediateAction("SelectUp");
        }
        else if (m_input_state.DOWN)
        {
          m_screen.DoImmediateAction("SelectDown");
        }

        // Yields one frame unless the accept branch set did_yield.
        if (!did_yield)
        {
          yield return null;
        }
      }
    }

    /// <summary>
    /// Always reports HA_EXIT to the tab root, whatever happened on this tab.
    /// </summary>
    public override Career_TabRootReturn GetExitValue()
    {
      return new Career_TabRootReturn(HandlerAction.HA_EXIT);
    }

    protected override string get_tab_name()
    {
      return "Garage";
    }

    protected override bool changes_were_made()
    {
      return m_update_career_bar;
    }

    /// <summary>
    /// Only clears the change flag; the save argument is not read and no career data is rolled back
    /// here.
    /// </summary>
    protected override IEnumerator cancel_changes(bool save)
    {
      m_update_career_bar = false;

      yield break;
    }

    private ICareerProgress get_career_progress()
    {
      ICareerProgress career_progress = GSProxy.gameState.GetCareerProgress();
      return career_progress;
    }
  }
}
