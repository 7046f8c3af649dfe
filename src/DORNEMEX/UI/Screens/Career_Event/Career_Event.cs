/*
 * Drives the career event screen through named messages registered in mach_init. Handlers fill a
 * large display panel with track, status, incentive, car part and performance data, and animate
 * that panel on and off. Other handlers slide a vertical home menu in and out, pass input through
 * to it, and update a career status bar that belongs to the parent tab root. Two flags record
 * whether the panel and the menu are up, so each transition plays only when visibility actually
 * changes. mach_init builds the menu and finds the status bar before any handler is registered.
 */
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.Input;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Career_TabRoot;
using DORNEMEX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Screens.Career_Event
{
    /// <summary>
    /// Holds no event data of its own. Every panel is refilled from the message parameters each
    /// time it is shown.
    /// </summary>
    public class Career_Event : AMachScreen
    {
        // ---- FIELDS ----

        [SerializeField] private TrackInfoDisplay m_track_info;

        [SerializeField] private TextMeshProUGUI m_progress_track_name;
        [SerializeField] private Image m_progress_event_logo;

        [SerializeField] private Image m_series_logo;
        [SerializeField] private Image m_team_logo;

        [SerializeField] private TextMeshProUGUI m_season_title_text;
        [SerializeField] private TextMeshProUGUI m_races_completed_text;
        [SerializeField] private TextMeshProUGUI m_place_text;

        [SerializeField] private OrderedImageDisplay m_incentive_display;
        [SerializeField] private TextMeshProUGUI m_incentive_payout;

        [SerializeField] private TextMeshProUGUI m_total_performance_text;
        [SerializeField] private TextMeshProUGUI m_max_performance_text;

        [SerializeField] private GameObject m_car_condtion_display;
        [SerializeField] private PartConditionDisplay[] m_car_part_condition_displays;

        [SerializeField] private SeasonHomeVerticalMenuController m_season_home_controller;
        [SerializeField] private SeasonHomeMenuButton m_button_prefab;
        [SerializeField] private RectTransform m_attach_point;

        [SerializeField] private MUI_ButtonPrompt[] m_button_prompts;

        [SerializeField] private GameObject m_showcase_flag;

        [SerializeField] private Animator m_animator;

        /// <summary>
        /// Taken from the parent Career_TabRoot in init_career_status_display. It is shared with
        /// that parent, not created here.
        /// </summary>
        private Mach_CareerStatusDisplay m_career_status;

        /// <summary>
        /// Set true at the start of animate_display_on and false at the start of
        /// animate_display_off and mach_transition_on. show_big_display and mach_transition_off
        /// read it to skip redundant animations.
        /// </summary>
        private bool m_display_is_up;

        /// <summary>
        /// Assigned by show_button_pop_out_bar after its transition and cleared by
        /// mach_transition_on. mach_transition_off reads it to decide whether the menu needs
        /// sliding away.
        /// </summary>
        private bool m_home_buttons_are_up;

        /// <summary>
        /// Named flags passed to the animator and sequence constructors below, so those calls read
        /// as words instead of bare true/false.
        /// </summary>
        private const bool IS_NOT_LOOPING = false;
        private const bool DOES_BLOCK = true;
        private const bool ALLOWS_SKIPPING = true;
        private const bool MUTES_ON_SKIP = true;

        private const float SHORT_DELAY = 0.05f;

        /// <summary>
        /// State names handed to DORNEMEXAnimator together with m_animator for the main panel and
        /// the winner panel.
        /// </summary>
        private const String PRESENT_DISPLAY = "PresentDisplay";
        private const String UNPRESENT_DISPLAY = "UnpresentDisplay";

        private const String PRESENT_WINNER = "PresentWinner";
        private const String UNPRESENT_WINNER = "UnpresentWinner";

        private const String WORKPLAN_TITLE = "WORKPLAN";
        private const String CAR_SELECTION_TITLE = "SELECT CAR";
        private const String RACE_TITLE = "RACE";
        private const String OFFER_TITLE = "CHECK OFFER";
        private const String OFFER_SUCCESS_TITLE = "OFFER RECEIVED";
        private const String OFFER_FAIL_TITLE = "NO OFFER";
        private const String VIEW_RESULTS_TITLE = "RACE RESULTS";

        // ---- MACH INIT ----

        protected override void mach_init()
        {
            // Both setup steps come first because handlers registered below use m_career_status
            // and the menu controller's buttons.
            init_career_status_display();
            init_home_menu();

            // Immediate registrations bind plain methods. RegisterAction binds the coroutine
            // methods, whose yielded animations make up the handling of the message.
            m_msg_handler_registry.RegisterImmediateAction<CareerStatusDisplay>("SetCareerStatusDisplay",
                set_career_bar_display);

            m_msg_handler_registry.RegisterAction<long>("UpdateMoney", update_money_display);
            m_msg_handler_registry.RegisterAction<long>("UpdateFans", update_fans_display);
            m_msg_handler_registry.RegisterAction("AwardMomentum", award_momentum);

            m_msg_handler_registry.RegisterImmediateAction<ShowButtonPromptsParams>("ShowButtonPrompts",
                set_button_prompt_visibility);

            m_msg_handler_registry.RegisterImmediateAction<string>("SetAcceptButtonText",
                set_accept_button_text);

            m_msg_handler_registry.RegisterAction<BigDisplayParams>("ShowMainDisplay", show_big_display);

            m_msg_handler_registry.RegisterImmediateAction<List<CarPartScreenDisplay>>("SetCarPartDisplay",
                fill_in_car_part_conditions);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetTotalPerformance", update_total_performance);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetMaxPerformance", update_max_performance);

            m_msg_handler_registry.RegisterAction<bool>("ShowPopOutBar", show_button_pop_out_bar);

            // Menu navigation and the selected-id request go straight to the controller, with no
            // screen logic in between.
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_season_home_controller.SelectDown);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_season_home_controller.SelectUp);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);

            m_msg_handler_registry.RegisterRequest<String>("GetSelectedId", m_season_home_controller.GetCurrentSelectedID);

            m_msg_handler_registry.RegisterImmediateAction<bool>("SetShowcaseFlag", set_showcase_flag);
        }

        private void set_showcase_flag(bool is_showcase)
        {
            m_showcase_flag.SetActive(is_showcase);
        }

        /// <summary>
        /// Snaps the panel and the winner view to hidden and pulls the menu off, then resets both
        /// flags. This gives later ShowMainDisplay and ShowPopOutBar messages a known hidden
        /// starting state, so their full entry animations play.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            m_display_is_up = false;
            DORNEMEXAnimator display_off = new DORNEMEXAnimator(m_animator, UNPRESENT_DISPLAY, IS_NOT_LOOPING);
            yield return m_anim_system.PlayTransitionInstantly(display_off);

            m_home_buttons_are_up = false;
            yield return m_season_home_controller.TransitionOff();

            DORNEMEXAnimator hide_winner_display = new DORNEMEXAnimator(m_animator, UNPRESENT_WINNER, IS_NOT_LOOPING);
            yield return m_anim_system.PlayTransitionInstantly(hide_winner_display);
        }

        /// <summary>
        /// Only what is currently up is animated away. A panel or menu that is already hidden costs
        /// no animation time.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            if (m_display_is_up)
            {
                yield return animate_display_off();
            }

            if (m_home_buttons_are_up)
            {
                yield return m_season_home_controller.TransitionOff();
            }
        }

        // ---- PRIVATE METHODS ----

        // creates home menu buttons
        private void init_home_menu()
        {
            // The order of entries here sets the top-to-bottom order of the buttons.
            List<BasicTitleImageDataElement> data = new List<BasicTitleImageDataElement>();

            data.Add(new BasicTitleImageDataElement(
                "Start Next Event",
                MachStyleSupplier.StartRaceIcon
            ));

            data.Add(new BasicTitleImageDataElement(
                "Simulate Race",
                MachStyleSupplier.StartRaceIcon
            ));

            data.Add(new BasicTitleImageDataElement(
                "Career Settings",
                MachStyleSupplier.SettingsIcon
            ));


            // ---- instantiate home menu buttons ----

            List<SeasonHomeMenuButton> season_home_buttons = new List<SeasonHomeMenuButton>();

            // Each button sits half a button width to the right, stacked downward. For i = 0, 1, 2
            // the local positions are (295, -40), (295, -130) and (295, -220).
            const float buttonWidth = 590f;
            const float distanceBetweenButtons = 90;
            const float menuTopPadding = 40;

            for (int i = 0; i < data.Count; i++)
            {
                SeasonHomeMenuButton cg_button = Instantiate(m_button_prefab);
                // Passing false keeps local transform values, so the localPosition set next is
                // relative to m_attach_point.
                cg_button.transform.SetParent(m_attach_point, false);
                cg_button.transform.localPosition =
                    new Vector3(
                        buttonWidth / 2.0f, (-menuTopPadding - i * distanceBetweenButtons), 0);

                season_home_buttons.Add(
                    cg_button.GetComponent<SeasonHomeMenuButton>());
            }

            // The string passed here is the same title as the first data entry.
            m_season_home_controller.Initialize(data, season_home_buttons,
                "Start Next Event", m_anim_system);
        }

        /// <summary>
        /// Hides the panel when show is false and it is up; a false request while the panel is down
        /// does nothing. When show is true every sub-panel is refilled on each call, but the entry
        /// animation plays only if the panel was down. A repeated show therefore refreshes the
        /// content in place.
        /// </summary>
        private IEnumerator show_big_display(BigDisplayParams displayParams)
        {
            if (!displayParams.show && m_display_is_up)
            {
                yield return animate_display_off();
            }

            if (displayParams.show)
            {
                fill_in_progress_display(displayParams);
                fill_in_incentive_display(displayParams);
                fill_in_car_part_conditions(displayParams.installedCarParts);
                update_total_performance(displayParams.totalPerformance);
                update_max_performance(displayParams.maxPerformance);
                fill_in_status_display(displayParams.isHotSeat, displayParams.league, displayParams.team,
                    displayParams.eventInfo.id, displayParams.raceCount,
                    displayParams.totalRaceCount, displayParams.seasonCount, displayParams.currentWeekCount);

                if (!m_display_is_up)
                {
                    // The animator's object is activated before the present animation, so the
                    // animation is visible.
                    show_screen();
                    yield return animate_display_on();
                }
            }
        }

        /// <summary>
        /// Makes the display's object live, so its present animation is seen.
        /// </summary>
        private void show_screen()
        {
            m_animator.gameObject.SetActive(true);
        }

        private IEnumerator animate_display_off()
        {
            // Cleared before the animation yields, so a request arriving during playback already
            // sees the panel as down.
            m_display_is_up = false;

            // Plays the out sound, then hides the panel, then hides the winner view. Each block
            // blocks the next one.
            DORNEMEXAnimSequence transition_off = new DORNEMEXAnimSequence(new List<IAnimatableSequenceBlock>()
            {
                new DORNEMEXAnimSequenceSound(UISound.ScreenTransitionOut, DOES_BLOCK),
                new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_animator, UNPRESENT_DISPLAY, IS_NOT_LOOPING),
                    DOES_BLOCK),
                new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_animator, UNPRESENT_WINNER, IS_NOT_LOOPING),
                    DOES_BLOCK)
            }, false);

            yield return m_anim_system.PlayTransition(transition_off, MUTES_ON_SKIP);
        }

        private IEnumerator animate_display_on()
        {
            // Set before playback for the same reason as in animate_display_off.
            m_display_is_up = true;

            DORNEMEXAnimSequence transition_on = new DORNEMEXAnimSequence(new List<IAnimatableSequenceBlock>()
            {
                new DORNEMEXAnimSequenceSound(UISound.ScreenTransitionIn, DOES_BLOCK),
                new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_animator, PRESENT_DISPLAY, IS_NOT_LOOPING),
                    DOES_BLOCK)
            }, false);

            yield return m_anim_system.PlayTransition(transition_on, MUTES_ON_SKIP);
        }

        /// <summary>
        /// A request matching the current state falls through both branches with no animation. The
        /// flag is written only after any transition finishes.
        /// </summary>
        private IEnumerator show_button_pop_out_bar(bool show)
        {
            if (show && !m_home_buttons_are_up)
            {
                yield return m_season_home_controller.TransitionOn();
            }

            if (!show && m_home_buttons_are_up)
            {
                yield return m_season_home_controller.TransitionOff();
            }

            m_home_buttons_are_up = show;
        }

        private IEnumerator on_interact()
        {
            yield return m_season_home_controller.Interact();
        }

        private void fill_in_progress_display(BigDisplayParams bdp)
        {
            // The lap count comes from the race length chosen in the game's track settings,
            // applied to this event through GetLapCountForEvent. The aMain value of that result is
            // the one shown.
            LeagueType curr_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo()
                .leagueType;
            IEventInfo info = bdp.eventInfo;
            var length_data = TrackSettingsConfig.GetRaceLengthInfo(GSProxy.gameState.GetTrackSettingsData()
                .raceLength);
            int num_laps = length_data.GetLapCountForEvent(info).aMain;

            m_progress_track_name.text = bdp.eventInfo.track.trackName;
            m_progress_event_logo.sprite = info.track.logoTexture;
            m_track_info.SetData(info.track.trackMapData.GetSprite(), bdp.eventInfo.track.location,
                info.track.trackLength, num_laps, info.track.trackBankingType, info.winningsValue, info.timeOfDay,
                LeagueType.MAX, false);
        }

        private void fill_in_status_display(bool is_hot_seat, LeagueType series, ITeamDisplay team,
            EventId display_event_id, int race_count, int total_race_count, int season_count, int current_week_count)
        {
            m_series_logo.sprite =
                InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(series).logo;
            m_team_logo.sprite = team.teamLogo;
            set_season_title(season_count, current_week_count);
            m_races_completed_text.text = "Race " + race_count + " / " + total_race_count;

            // In hot seat mode the place text is not touched and keeps whatever it showed before.
            if (!is_hot_seat)
            {
                ISeasonProgressPlayerViewModel player = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
                ISeasonProgressViewModel season_progress = GSProxy.gameState.GetSeasonProgressViewModel();
                // The bracket position is zero-based, so 1 is added for display; position 0
                // becomes MakeOrdinalString(1). A negative position shows "--".
                int current_place_string = player.GetBracketPos();
                m_place_text.text = current_place_string < 0
                    ? "--"
                    : StringUtil.MakeOrdinalString(current_place_string + 1);
            }
        }

        private void set_season_title(int season_count, int week_count)
        {
            string season_text;

            // Any season count of 0 or less is labeled as the intro season. Season 2, week 5 gives
            // "Season 2, Week 5"; season 0, week 3 gives "Intro Season, Week 3".
            if (season_count > 0)
            {
                season_text = "Season " + season_count;
            }
            else
            {
                season_text = "Intro Season";
            }

            season_text += ", Week " + week_count;

            m_season_title_text.text = season_text;
        }

        // pushes display parameters into a PartConditionDisplay MonoBehaviour
        private void fill_in_car_part_conditions(List<CarPartScreenDisplay> car_parts)
        {
            // A null list hides the whole condition panel. Otherwise entry i fills display i, so
            // the list must not be longer than m_car_part_condition_displays.
            m_car_condtion_display.SetActive(car_parts != null);

            if (car_parts != null)
            {
                for (int i = 0; i < car_parts.Count; i++)
                {
                    if (car_parts[i].carPartInfo != null)
                    {
                        m_car_part_condition_displays[i].SetData(car_parts[i].carPartInfo, car_parts[i].departmentName);
                    }
                    else
                    {
                        // An empty slot still gets a display, built from a placeholder part with
                        // condition -1 and the wings type. The slot's department name is still
                        // shown.
                        GameState.CarPartDisplay null_car_part = new GameState.CarPartDisplay();
                        null_car_part.partType = TeamDepartmentType.TDT_WINGS;
                        null_car_part.condition = -1;

                        m_car_part_condition_displays[i].SetData(null_car_part, car_parts[i].departmentName);
                    }
                }
            }
        }

        private void fill_in_incentive_display(BigDisplayParams displayParams)
        {
            // The panel shows only when showIncentive is set and an incentive exists. Its content
            // is filled whenever an incentive exists, even if the panel stays hidden.
            m_incentive_display.gameObject.SetActive(displayParams.showIncentive && displayParams.incentive != null);

            if (displayParams.incentive != null)
            {
                IncentiveDisplay incentive = displayParams.incentive;

                // Only the first goal is read. A goal count of 3 with description "top 5 finishes"
                // and an incentive over 4 races gives "3 top 5 finishes within 4 race", followed
                // by PluralSuffix(4).
                string description = incentive.goals[0].numberOfRaces
                                     + " " + incentive.goals[0].goalDescription
                                     + " within " + incentive.numberOfRaces
                                     + " race" + StringUtil.PluralSuffix(incentive.numberOfRaces);

                m_incentive_display.SetData(description, incentive.numberOfRaces, incentive.numberOfRacesCompleted,
                    incentive.goals[0].performanceHistory);

                m_incentive_payout.text = StringUtil.MakeCashString(incentive.payout);
            }
        }

        // hides or shows buttons on the button prompt bar
        private void set_button_prompt_visibility(ShowButtonPromptsParams p)
        {
            foreach (MUI_ButtonPrompt button_prompt in m_button_prompts)
            {
                switch (button_prompt.buttonPromptButton)
                {
                    // Accept and any button not listed keep their current active state. Only
                    // cancel, alt1 and alt2 follow the parameters.
                    case CONTROLLER_BUTTONS.ACCEPT: // should always be active
                        break;
                    case CONTROLLER_BUTTONS.CANCEL:
                        button_prompt.gameObject.SetActive(p.showCancel);
                        break;
                    case CONTROLLER_BUTTONS.ALT1:
                        button_prompt.gameObject.SetActive(p.showAlt1);
                        break;
                    case CONTROLLER_BUTTONS.ALT2:
                        button_prompt.gameObject.SetActive(p.showAlt2);
                        break;
                    default:
                        break;
                }
            }
        }

        private void set_accept_button_text(string text)
        {
        }

        /// <summary>
        /// Returns the first prompt whose button matches, or null when none does.
        /// </summary>
        private MUI_ButtonPrompt find_button(CONTROLLER_BUTTONS button_type)
        {
            foreach (MUI_ButtonPrompt button_prompt in m_button_prompts)
            {
                if (button_prompt.buttonPromptButton == button_type)
                {
                    return button_prompt;
                }
            }

            return null;
        }

        private void init_career_status_display()
        {
            // Searches up the hierarchy, so this screen must sit under a Career_TabRoot for the
            // status bar to be found.
            m_career_status = gameObject.GetComponentInParent<DORNEMEX.UI.Screens.Career_TabRoot.Career_TabRoot>().GetCareerStatusDisplay();
        }

        private void set_career_bar_display(CareerStatusDisplay display_info)
        {
            // Pushes all four values at once, with no animation, unlike the money and fan updates
            // below.
            m_career_status.SetData(display_info.seasonCount, display_info.moneyCount, display_info.fanCount,
                display_info.hasMomentum);
        }

        private void update_total_performance(int total_performance)
        {
            // A positive total shows with a plus sign, such as "+12". Zero or less shows "--".
            m_total_performance_text.text = total_performance > 0 ? "+" + total_performance : "--";
        }

        private void update_max_performance(int max_performance)
        {
            // Always starts with " / ", so a max of 80 gives " / 80" and a max of 0 gives " / --".
            m_max_performance_text.text = " / " + (max_performance > 0 ? max_performance.ToString() : "--");
        }

        // UPDATE CALLS ON CAREER BAR

        private IEnumerator update_money_display(long new_money)
        {
            // The status bar's update is played through the animation system, so it can be skipped
            // and muted on skip.
            yield return m_anim_system.PlayTransition(m_career_status.UpdateMoney(new_money), MUTES_ON_SKIP);
        }

        private IEnumerator update_fans_display(long new_fans)
        {
            yield return m_anim_system.PlayTransition(m_career_status.UpdateFans(new_fans), MUTES_ON_SKIP);
        }

        private IEnumerator award_momentum()
        {
            // Yielded directly rather than through m_anim_system.PlayTransition, so the
            // mute-on-skip flag is not applied here.
            yield return m_career_status.Anim_GainedMomentum();
        }
    }
}
