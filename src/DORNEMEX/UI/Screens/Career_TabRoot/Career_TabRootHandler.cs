/*
 * Drives the career hub as a tabbed set of subscreens. On load it builds five child handlers in
 * tab order: event schedule, garage, standings, sponsor interest and about. It hands them to the
 * screen in one LoadSubScreens action, and create_tabs then builds the tabs and enables or hides
 * the garage. mach_update is the per-frame loop: it forwards input to the active subscreen,
 * handles cancel and bumper tab switching, and polls each child's return value to decide whether
 * to leave and with which result. Every exit goes through exit_screen, whose stored result
 * mach_transition_off reads to decide on a pre-race fade.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;

namespace DORNEMEX.UI.Screens.Career_TabRoot {

    public class Career_TabRootHandler : DORNEMEX.UI.MachUI.AMachScreenHandler<Career_TabRootReturn> {
        bool m_previous_ignore_screen_history_setting;
        /// <summary>
        /// Tab to open first; ABOUT is consumed once by adjust_subscreens_displayed and then reset
        /// to DEFAULT.
        /// </summary>
        CareerTabStartScreen m_start_screen;
        /// <summary>
        /// Set by create_tabs; until then input is not forwarded to subscreens, and cancel exits
        /// straight away instead of returning to the first tab.
        /// </summary>
        bool m_tabs_were_created;

        // Subscreens
        string m_event_screen_id;
        /// <summary>
        /// Screen ids captured in load_child_screens and passed to SelectSubScreen and
        /// EnableSubScreen; they are unset until loading has run.
        /// </summary>
        string m_garage_screen_id;
        string m_about_screen_id;
        /// <summary>
        /// Tab position of the standings handler, counted up as handlers are added: 0 after the
        /// event screen, 1 after the garage, 2 after standings. The bumper code compares the
        /// selected tab with it.
        /// </summary>
        int m_schedule_screen_idx;

        /// <summary>
        /// Child handlers in tab order; m_schedule_screen_idx counts against this order, so
        /// inserting a handler earlier shifts that index.
        /// </summary>
        List<DORNEMEX.UI.MachUI.IMachScreenHandler> m_sub_screens = new List<DORNEMEX.UI.MachUI.IMachScreenHandler>();


        /// <summary>
        /// The screen id comes from the Career_TabRoot type name; startScreen only decides which
        /// tab is shown first.
        /// </summary>
        public Career_TabRootHandler(CareerTabStartScreen startScreen) : base(typeof(Career_TabRoot).ToString(), DORNEMEX.UI.MachUI.HandlerAction.HA_PRESENT) {
            m_start_screen = startScreen;
        }

        protected override bool has_child_screens() {
            return true;
        }

        /// <summary>
        /// Builds the children and records their ids before a single LoadSubScreens call loads them
        /// all. The standings handler gets the league and a validated current event index as they
        /// are at load time.
        /// </summary>
        protected override IEnumerator load_child_screens() {
            // Event Schedule Screen
            {
                var handler = new DORNEMEX.UI.Screens.Career_Event.Career_EventHandler(DORNEMEX.UI.MachUI.HandlerAction.HA_PRESENT);
                m_event_screen_id = handler.GetScreenId();
                m_sub_screens.Add(handler);
                m_schedule_screen_idx = 0;
            }

            // Garage Screen
            {
                var handler = new DORNEMEX.UI.Screens.Career_Garage.Career_GarageHandler(DORNEMEX.UI.MachUI.HandlerAction.HA_PRESENT);
                m_garage_screen_id = handler.GetScreenId();
                m_sub_screens.Add(handler);
            }
            m_schedule_screen_idx++;

            // Standings
            var league_type = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            var career_progress = get_career_progress();
            var season_progress = career_progress.GetCurrentSeasonProgress();
            var current_event_index = SeasonProgressUtil.GetValidCurrentEventIndex(season_progress);
            m_sub_screens.Add(new DORNEMEX.UI.Screens.Common_SeasonStandings.Common_SeasonStandingsHandler(league_type, true, current_event_index));
            m_schedule_screen_idx++;

            // Sponsor Interest
            var sponsor_screen_handler = new DORNEMEX.UI.Screens.Career_SponsorInterest.Career_SponsorInterestHandler();
            m_sub_screens.Add(sponsor_screen_handler);

            // About Me
            var about_screen_handler = new DORNEMEX.UI.Screens.Career_AboutMe.Career_AboutMeHandler();
            m_about_screen_id = about_screen_handler.GetScreenId();
            m_sub_screens.Add(about_screen_handler);

            // Load all
            yield return m_screen.DoAction("LoadSubScreens", m_sub_screens);

            Globals.LoadingIndicator.PopAllLoad();
        }

        /// <summary>
        /// Tabs must exist before adjust_subscreens_displayed enables the garage or selects About,
        /// and ActivateCurrentSubscreen runs last so it activates whichever tab that call may have
        /// selected.
        /// </summary>
        protected override void create_tabs() {
            m_screen.DoImmediateAction("CreateTabs");
            m_tabs_were_created = true;
            adjust_subscreens_displayed();

            m_screen.DoImmediateAction("ActivateCurrentSubscreen");
        }

        /// <summary>
        /// Fills the status bar before the screen is shown; mach_update refreshes it whenever a
        /// subscreen reports changes.
        /// </summary>
        protected override void mach_init() {
            update_career_status();
        }    

        protected override IEnumerator mach_transition_on() {
            yield return base.mach_transition_on();

            yield break;
        }

        /// <summary>
        /// Only a RACE result fades. The fader is pushed before the base transition runs, and
        /// afterwards the coroutine holds each frame until the fader reports faded in.
        /// </summary>
        protected override IEnumerator mach_transition_off() {
            // Do we need to smoothly fade into the racing world?
            var m_fader = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
            var ret = GetReturnValue();
            bool should_fade = ret.selection == Career_TabRootReturn.ReturnValue.RACE;
            if (should_fade) {
                m_fader.PushFader("PreRace_Fade");

            }
            yield return base.mach_transition_off();
            // Hold screen on for a bit if needed
            if (should_fade)
            {
                while (!m_fader.IsFadedIn()) {
                    yield return null;
                }
            }

            yield break;
        }

        /// <summary>
        /// last_series remembers the league on entry, so a league change made inside a subscreen
        /// can be detected and the garage tab re-evaluated. The loop first waits out any running
        /// screen animations, then runs once per frame until a branch sets should_exit.
        /// </summary>
        protected override IEnumerator mach_update() {
            var last_series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            var should_exit = false;
            while (m_screen.GetValue<bool>("ScreensDoingAnimations")) {
                yield return null;
            }
            while (!should_exit) {
                // While a subscreen popup is open, all input goes to the subscreen and the
                // tab-level cancel and bumper handling is skipped.
                if (m_screen.GetValue<bool>("SubscreenPopupIsUp")) {
                    if (m_tabs_were_created) {
                        m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                    }
                } else {
                    // Check for input
                    if (m_input_state.CANCEL_BTN) {
                        // Input is cleared even when animations block the action, so a cancel
                        // pressed during an animation is dropped rather than handled later.
                        ClearInput();
                        // If we aren't doing animations, go back to the main screen
                        if (!m_screen.GetValue<bool>("ScreensDoingAnimations")) {
                            if (m_tabs_were_created) {
                                // Example: on the garage tab (1), cancel returns to the event tab;
                                // on tab 0, cancel exits with HA_BACK and EXIT.
                                int selected_tab = m_screen.GetValue<int>("GetSelectedTab");
                                // If we are not on the first tab, go back to it; otherwise leave
                                if (selected_tab > 0) {
                                    m_screen.DoImmediateAction("SelectSubScreen", m_event_screen_id);
                                } else {
                                    should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_BACK, Career_TabRootReturn.ReturnValue.EXIT);
                                }    
                            } else {
                                should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_BACK, Career_TabRootReturn.ReturnValue.EXIT);
                            }
                        }
                    } else if (m_input_state.RIGHT_BUMPER) {
                        if (!m_screen.GetValue<bool>("ScreensDoingAnimations")) {
                            // Going into Standings resets the current league
                            if (m_screen.GetValue<int>("GetSelectedTab") == m_schedule_screen_idx) {
                                yield return maybe_reset_league();
                            }
                            m_screen.DoImmediateAction("RightBumper");
                        }
                    } else if (m_input_state.LEFT_BUMPER) {
                        if (!m_screen.GetValue<bool>("ScreensDoingAnimations")) {
                            // Going into Standings resets the current league
                            if (m_screen.GetValue<int>("GetSelectedTab") == m_schedule_screen_idx) {
                                yield return maybe_reset_league();
                            }
                            m_screen.DoImmediateAction("LeftBumper");
                        }
                    } else {
                        if (m_tabs_were_created) {
                            m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);

                            // If changes were made, verify we have the correct series
                            if (m_screen.GetValue<bool>("ChangesWereMade")) {
                                // A change refreshes the status bar. The garage tab is
                                // re-evaluated only when the current league no longer matches
                                // last_series, which is then updated so the check fires once per
                                // switch.
                                update_career_status();
                                if (!InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches(last_series)) {
                                    last_series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                                    adjust_subscreens_displayed();
                                }
                                // Awaited inside the loop, so the return-value scan below waits
                                // for it.
                                yield return m_screen.DoAction("CancelChanges", false);
                            }

                            // Scans every child each frame, skipping any that is not a
                            // Career_TabRootReturn handler or has no return value yet. The scan
                            // does not stop at the first exit, so if several children report
                            // exiting results in one frame, the last one written by exit_screen is
                            // kept.
                            for (int i=0; i < m_sub_screens.Count; ++i) {
                                var screen = m_sub_screens[i] as DORNEMEX.UI.MachUI.AMachScreenHandler<Career_TabRootReturn>;
                                if (screen == null || screen.GetReturnValue() == null) {continue;}
                                switch (screen.GetReturnValue().selection) {
                                    case Career_TabRootReturn.ReturnValue.EXIT:
                                        break;
                                    case Career_TabRootReturn.ReturnValue.RACE:
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_CONFIRM, Career_TabRootReturn.ReturnValue.RACE);
                                        // RACE alone also clears this base-class flag.
                                        m_trans_off_waits_for_next_screen = false;
                                        break;
                                    case Career_TabRootReturn.ReturnValue.SIM_RACE:
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_CONFIRM, Career_TabRootReturn.ReturnValue.SIM_RACE);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.GARAGE:
                                        m_screen.DoImmediateAction("SelectSubScreen", m_garage_screen_id);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.TEAM_PICKS:
                                        // Do nothing
                                        break;
                                    case Career_TabRootReturn.ReturnValue.EVENT:
                                        m_screen.DoImmediateAction("SelectSubScreen", m_event_screen_id);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.POST_SEASON:
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_CONFIRM, Career_TabRootReturn.ReturnValue.POST_SEASON);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.CHARACTER_CREATOR:
                                        Globals.LoadingIndicator.PushLoad("CareerPaintkitOrCCLoad");
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_OPTION, Career_TabRootReturn.ReturnValue.CHARACTER_CREATOR);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.PAINTKIT:
                                        Globals.LoadingIndicator.PushLoad("CareerPaintkitOrCCLoad");
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_OPTION, Career_TabRootReturn.ReturnValue.PAINTKIT);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.OPTIONS:
                                        should_exit = exit_screen(DORNEMEX.UI.MachUI.HandlerAction.HA_OPTION, Career_TabRootReturn.ReturnValue.OPTIONS);
                                        break;
                                    case Career_TabRootReturn.ReturnValue.NONE:
                                        // Do nothing
                                        break;
                                }
                            }
                        }
                    }
                }
                // The button bar is refreshed every frame, including the frame in which an exit is
                // decided.
                m_screen.DoImmediateAction("UpdateButtonBar");
                yield return null;
            }
            // Exit out
            m_screen.DoImmediateAction("FadeScreenOut");
            yield return m_screen.DoAction("UnloadScreens");

            Globals.LoadingIndicator.PopAllLoad();

            yield break;
        }    


        /// <summary>
        /// Result carrying only HA_EXIT; the selection fields are left as the constructor sets
        /// them.
        /// </summary>
        public override Career_TabRootReturn GetExitValue() {
            return new Career_TabRootReturn(DORNEMEX.UI.MachUI.HandlerAction.HA_EXIT);
        }

        // Glue methods

        // One level of abstraction to ensure important programmer stuff
        // happens.
        protected bool exit_screen(DORNEMEX.UI.MachUI.HandlerAction action_to_exit, Career_TabRootReturn.ReturnValue return_value, int value=-1) {
            // Stores a fresh result as this handler's return value and always returns true, so
            // callers can assign the call straight to should_exit. value defaults to -1, and no
            // caller here passes another.
            Career_TabRootReturn return_object = new Career_TabRootReturn(action_to_exit);
            return_object.selection = return_value;
            return_object.selection_value = value;
            SetReturnValue(return_object);
            return true;
        }

        DORNEMEX.GameState.ICareerProgress get_career_progress() {
            var career_progress = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();
            return career_progress;
        }

        bool is_owner() {
            var career_progress = get_career_progress();
            var player_state = career_progress.GetCareerPlayerState();
            var team_league_type = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            // The player counts as owner only when they are in the current league and the team
            // joined there is player-owned; the && keeps GetJoinedTeamByLeague from being called
            // when they are not in that league.
            return player_state.PlayerIsInLeague(team_league_type) && player_state.GetJoinedTeamByLeague(team_league_type).isPlayerOwned;
        }

        bool is_hot_seat() {
            var player_state = get_career_progress().GetCareerPlayerState();
            var team_league_type = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            // True only when the player has a hot-seat league and it is the league currently set.
            return player_state.PlayerIsInHotSeatLeague() && player_state.GetHotSeatLeague() == team_league_type;
        }

        void update_career_status() {
            var career_progress = get_career_progress();
            var player_state = career_progress.GetCareerPlayerState();
            // When a race result is waiting to be displayed, fans and money start from that
            // result's starting values instead of the current totals.
            var last_result = career_progress.GetRaceResultDisplay();
            var status_display_info = new DORNEMEX.UI.Elements.Mach_CareerStatusDisplay.StatusBarDisplayInfo {
                fanCount = last_result != null ? last_result.fanStart : player_state.GetFans(),
                moneyCount = last_result != null ? last_result.moneyStart : player_state.GetMoney(),
                hasMomentum = player_state.JustGainedMomentum() ? false : player_state.HasMomentum(), // If we just gained momentum, lie temporarily.
                seasonCount = career_progress.GetCurrentSeasonCount(),
            };
            m_screen.DoImmediateAction("InitializeCareerStatusBar", status_display_info);
        }

        /// <summary>
        /// The garage tab is enabled only for a player-owned team outside hot seat; for example, an
        /// owner whose hot-seat league is the current one gets it disabled.
        /// </summary>
        void adjust_subscreens_displayed() {
            var is_owner_var = is_owner();
            var garage_info  = new SubscreenBasicInfo(m_garage_screen_id, !is_hot_seat () && is_owner_var);
            m_screen.DoImmediateAction("EnableSubScreen", garage_info);

            // If we should go to the about page, do so
            if (m_start_screen == CareerTabStartScreen.ABOUT) {
                m_screen.DoImmediateAction("SelectSubScreen", m_about_screen_id);
                // Reset so later calls, made after a league change, do not pull the player back to
                // About.
                m_start_screen = CareerTabStartScreen.DEFAULT;
            }
        }

        /// <summary>
        /// Switches the current league to the one holding today's events, and waits on
        /// SetCurrentLeague only when the two differ.
        /// </summary>
        IEnumerator maybe_reset_league() {
            var cp = get_career_progress();

            var today = cp.GetCurrentEventDay();
            if (!InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches(today.eventsLeague)) {
                yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(today.eventsLeague);
            }

            yield break;
        }

    }

}
