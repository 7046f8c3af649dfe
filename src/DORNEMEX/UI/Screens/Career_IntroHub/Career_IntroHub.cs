/*
 * Career intro hub, where the player chooses how to begin a career. The handler builds three cards
 * (start, options and custom start), each with a ReturnValue payload, and sends them to the view
 * together with the chosen league through the InitializeButtons message. The view fills a grid and
 * shows "Full Career" when the league is LeagueType.MAX. For any other league it shows "Custom
 * Start" with that series' logo and short name. The handler then polls input every frame until
 * cancel or accept sets a Career_IntroHubReturn and ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Career_IntroHub
{
  using UnityEngine.UI;
  using TMPro;
  using MachUI;

  /// <summary>
  /// View half of the intro hub. Its behaviour is reached only through the message names registered
  /// in mach_init.
  /// </summary>
  public class Career_IntroHub : AMachScreen
  {
    [SerializeField]
    GridMenuController m_grid_controller;

    [SerializeField]
    private Image[] m_series_start_logos;

    [SerializeField]
    TextMeshProUGUI m_start_type_text;

    [SerializeField]
    GameObject m_starting_series_label;

    [SerializeField]
    TextMeshProUGUI m_starting_series_text;

    private void select_up()
    {
      m_grid_controller.SelectUp();
    }

    private void select_down()
    {
      m_grid_controller.SelectDown();
    }

    private void select_left()
    {
      m_grid_controller.SelectLeft();
    }

    private void select_right()
    {
      m_grid_controller.SelectRight();
    }

    /// <summary>
    /// Returns the ReturnValue payload that make_intro_card attached to the selected card.
    /// </summary>
    private Career_IntroHubReturn.ReturnValue get_selection()
    {
      return m_grid_controller.GetSelectedPayload<Career_IntroHubReturn.ReturnValue>();
    }

    /// <summary>
    /// Both transitions only wait on the grid controller's own animations.
    /// </summary>
    protected override IEnumerator mach_transition_on()
    {
      yield return m_grid_controller.TransitionOn();
    }

    protected override IEnumerator mach_transition_off()
    {
      yield return m_grid_controller.TransitionOff();
    }

    private IEnumerator on_interact()
    {
      yield return m_grid_controller.Interact();
    }

    private BasicTitleSubTitleDataElement make_intro_card(string label, string sublabel, Career_IntroHubReturn.ReturnValue payload)
    {
      BasicTitleSubTitleDataElement element;

      element = new BasicTitleSubTitleDataElement(label, sublabel);
      element.SetPayload(payload);

      return element;
    }

    /// <summary>
    /// LeagueType.MAX means no custom series was chosen. In that case every logo image is cleared,
    /// the text reads "Full Career" and the series label and text are hidden. Any other league
    /// shows "Custom Start" along with that league's logo and short name.
    /// </summary>
    private void init_buttons(IntroInitParams init_params)
    {
      Sprite series_logo;
      bool is_custom_start;

      series_logo = init_params.league != LeagueType.MAX ? LeagueManager.Instance.GetLeagueInfo(init_params.league).logo : null;

      // Every image in the array gets the same sprite, or null for a full career.
      foreach (Image image in m_series_start_logos)
      {
        image.sprite = series_logo;
      }

      is_custom_start = init_params.league != LeagueType.MAX;

      m_start_type_text.text = is_custom_start ? "Custom Start" : "Full Career";
      m_starting_series_label.SetActive(is_custom_start);
      m_starting_series_text.gameObject.SetActive(is_custom_start);
      m_starting_series_text.text = is_custom_start ? LeagueManager.Instance.GetLeagueInfo(init_params.league).shortName : string.Empty;

      List<BasicTitleSubTitleDataElement> button_list;

      button_list = new List<BasicTitleSubTitleDataElement>();

      for (int i = 0; i < init_params.introItems.Count; i++)
      {
        // Cards are created in the order the handler lists them, each carrying its ReturnValue as
        // payload.
        button_list.Add(make_intro_card(init_params.introItems[i].label, init_params.introItems[i].sublabel, init_params.introItems[i].payload));
      }

      // The grid always starts on the first card, so introItems must contain at least one entry.
      int start_index = 0;
      string start_id = button_list[start_index].GetId();
      m_grid_controller.Initialize(button_list, start_id, m_anim_system);
    }

    protected override void mach_init()
    {
      m_msg_handler_registry.RegisterImmediateAction<IntroInitParams>("InitializeButtons", init_buttons);
      m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
      m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
      m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
      m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
      // Registered as a coroutine action, unlike the immediate actions above, so a caller can wait
      // for the grid's interact animation.
      m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
      m_msg_handler_registry.RegisterRequest("GetSelection", get_selection);
    }
  }

  public struct IntroInitParams
  {
    public List<IntroItem> introItems;
    public LeagueType league;

    public IntroInitParams(List<IntroItem> intro_items, LeagueType l)
    {
      introItems = intro_items;
      league = l;
    }
  }

  public struct IntroItem
  {
    public Career_IntroHubReturn.ReturnValue payload;
    public string label;
    public string sublabel;

    public IntroItem(Career_IntroHubReturn.ReturnValue p, string _label, string _sublabel)
    {
      payload = p;
      label = _label;
      sublabel = _sublabel;
    }
  }

  /// <summary>
  /// selection defaults to START, the first enum member, unless the handler assigns it, so the
  /// value from GetExitValue carries START as well.
  /// </summary>
  public class Career_IntroHubReturn : HandlerReturn
  {
    public enum ReturnValue
    {
      START,
      OPTIONS,
      STARTING_SERIES,
      EXIT
    }

    public ReturnValue selection;
    public Career_IntroHubReturn(HandlerAction action_to_exit) : base(action_to_exit)
    {

    }
  }

  public class Career_IntroHubHandler : AMachScreenHandler<Career_IntroHubReturn>
  {
    private LeagueType m_league;

    /// <summary>
    /// Every instance is created with HA_PRESENT as its entering action; the league decides which
    /// start text the view shows.
    /// </summary>
    public Career_IntroHubHandler(LeagueType league) : base(typeof(Career_IntroHub).ToString(), HandlerAction.HA_PRESENT)
    {
      m_league = league;
    }

    /// <summary>
    /// Builds the three cards in display order; only the custom-start card has a sublabel.
    /// </summary>
    protected override void mach_init()
    {
      List<IntroItem> intro_items = new List<IntroItem>();
      intro_items.Add(new IntroItem(Career_IntroHubReturn.ReturnValue.START, "Start My Career", string.Empty));
      intro_items.Add(new IntroItem(Career_IntroHubReturn.ReturnValue.OPTIONS, "Career Options", string.Empty));
      intro_items.Add(new IntroItem(Career_IntroHubReturn.ReturnValue.STARTING_SERIES, "Custom Start", "Set a custom starting series"));

      var init_params = new IntroInitParams(intro_items, m_league);

      m_screen.DoImmediateAction("InitializeButtons", init_params);
    }

    /// <summary>
    /// Unlike the garage, each input is checked on its own rather than in an else-if chain. If
    /// cancel and accept arrive in the same frame, the accept result is set last and wins.
    /// </summary>
    protected override IEnumerator mach_update()
    {
      bool m_should_exit = false;

      while (!m_should_exit)
      {
        if (m_input_state.LEFT)
        {
          m_screen.DoImmediateAction("SelectLeft");
        }

        if (m_input_state.RIGHT)
        {
          m_screen.DoImmediateAction("SelectRight");
        }

        if (m_input_state.UP)
        {
          m_screen.DoImmediateAction("SelectUp");
        }

        if (m_input_state.DOWN)
        {
          m_screen.DoImmediateAction("SelectDown");
        }

        if (m_input_state.CANCEL_BTN)
        {
          Career_IntroHubReturn ret = new Career_IntroHubReturn(HandlerAction.HA_BACK);
          // Cancel always reports EXIT with HA_BACK, whichever card is selected.
          ret.selection = Career_IntroHubReturn.ReturnValue.EXIT;
          SetReturnValue(ret);
          m_should_exit = true;
        }

        if (m_input_state.ACCEPT_BTN)
        {
          Career_IntroHubReturn ret = new Career_IntroHubReturn(HandlerAction.HA_ACCEPT);
          // Accept reads the selected card's payload back through the GetSelection request.
          ret.selection = m_screen.GetValue<Career_IntroHubReturn.ReturnValue>("GetSelection");
          SetReturnValue(ret);
          m_should_exit = true;
        }

        // Yields even on the frame that sets the exit flag, so the loop ends when the coroutine
        // resumes on the next frame.
        yield return null;
      }
    }

    /// <summary>
    /// Gives HA_EXIT with the default START selection.
    /// </summary>
    public override Career_IntroHubReturn GetExitValue()
    {
      return new Career_IntroHubReturn(HandlerAction.HA_EXIT);
    }

    private ICareerProgress get_career_progress()
    {
      ICareerProgress career_progress = GSProxy.gameState.GetCareerProgress();
      return career_progress;
    }
  }
}
