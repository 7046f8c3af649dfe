/*
 * Controls a championship hub of two tabbed sub-screens, a season home and a season standings
 * view, and turns their choices into its own return value. load_child_screens builds the
 * sub-screen handlers and passes them to the screen. create_tabs then builds the tabs and sets
 * m_tabs_were_created. mach_update loops once per frame, routing input to the tab menu and polling
 * each sub-screen's return value. When cancel is pressed or a sub-screen picks race, options or
 * competition, the loop ends, the screen fades and its sub-screens unload; for race choices,
 * mach_transition_off also waits on a pre-race fader.
 */
namespace DORNEMEX.UI.Screens.Championship_TabRoot
{
    using Common_SeasonStandings;
    using Championship_MachSeasonHome;
    using System.Collections;
    using System.Collections.Generic;
    using UI.Elements;
    using UI.MachUI;
    using UI.Attach;
    using Types;
    using DORNEMEX.Utility;
    using DORNEMEX.GameState;

    public class Championship_TabRootHandler : AMachScreenHandler<Championship_TabRootReturn>
    {
        // Sub-screens.
        private readonly List<IMachScreenHandler> m_sub_screens = new List<IMachScreenHandler>();

        // Info our sub screens will need...
        private bool m_tabs_were_created;
        /// <summary>
        /// Used to read season info before a season progress exists.
        /// </summary>
        private SeasonId m_selected_season_id;

        public Championship_TabRootHandler(SeasonId season_id) : base(typeof(Championship_TabRoot).ToString(), HandlerAction.HA_PRESENT)
        {
            m_selected_season_id = season_id;
        }

        protected override bool has_child_screens()
        {
            return true;
        }

        protected override IEnumerator load_child_screens()
        {
            // Reads season info by the selected id, not from the game state's season progress;
            // only its leagueType is used here.
            var season_info = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(m_selected_season_id);
            m_sub_screens.Add(new Championship_MachSeasonHomeHandler());
            var current_event_index = SeasonProgressUtil.GetValidCurrentEventIndex(GSProxy.gameState.GetSeasonProgress());
            // Home is added before standings, so it is polled first in mach_update.
            m_sub_screens.Add(new Common_SeasonStandingsHandler(season_info.leagueType, false, current_event_index));

            yield return m_screen.DoAction("LoadSubScreens", m_sub_screens);
        }

        protected override void create_tabs()
        {
            m_screen.DoImmediateAction("CreateTabs");
            // Set between CreateTabs and ActivateCurrentSubscreen; until it is true, mach_update
            // never sends UpdateSubScreen.
            m_tabs_were_created = true;
            m_screen.DoImmediateAction("ActivateCurrentSubscreen");
        }

        protected override void mach_init()
        {
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
        }

        protected override IEnumerator mach_transition_off()
        {
            var m_fader = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();

            var ret = GetReturnValue();
            // Only RACE and COMPETITION fade; a cancel that returns NONE or END_SEASON does not.
            bool should_fade = Championship_TabRootReturn.IsRaceValue(ret.selection);

            if (should_fade)
            {
                m_fader.PushFader("PreRace_Fade");
            }

            yield return base.mach_transition_off();

            if (should_fade)
            {
                // The fader was pushed before the base transition so both run together; afterwards
                // this polls once per frame until IsFadedIn is true.
                while (!m_fader.IsFadedIn())
                {
                    yield return null;
                }
            }
        }

        protected override IEnumerator mach_update()
        {
            // Check if any of our subscreens needs to exit *from before most recent update* (multiple ways to do this).
            {
                bool should_exit = false;

                // Each pass handles input in priority order: an open sub-screen popup takes all
                // input, then cancel, then the bumpers, and otherwise a normal sub-screen update
                // plus result polling.
                while (!should_exit)
                {
                    // While a popup is up, cancel and bumpers are not acted on here; the input
                    // goes to the sub-screen instead.
                    if (m_screen.GetValue<bool>("SubscreenPopupIsUp"))
                    {
                        if (m_tabs_were_created)
                        {
                            m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                        }
                    }
                    else if (m_input_state.CANCEL_BTN)
                    {
                        // Cleared so the same cancel press is not read again.
                        ClearInput();
                        ISeasonProgress season_progress = get_season_progress();
                        // Cancel exits with HA_CONFIRM, selecting END_SEASON if the season is over
                        // and NONE otherwise. exit_screen returns true, which ends the loop.
                        should_exit = exit_screen(HandlerAction.HA_CONFIRM, season_progress.IsSeasonFinished() ? Championship_TabRootReturn.ReturnValue.END_SEASON : Championship_TabRootReturn.ReturnValue.NONE);
                    }
                    else if (m_input_state.RIGHT_BUMPER)
                    {
                        m_screen.DoImmediateAction("RightBumper");
                    }
                    else if (m_input_state.LEFT_BUMPER)
                    {
                        m_screen.DoImmediateAction("LeftBumper");
                    }
                    else
                    {
                        if (m_tabs_were_created)
                        {
                            m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                        }

                        // Stuff won't have a return value until their m_trans_off_waits_for_next_screen value is false.
                        for (int i = 0; i < m_sub_screens.Count; ++i)
                        {
                            // Sub-screens whose handler type does not return
                            // Championship_TabRootReturn fail the cast and are skipped.
                            AMachScreenHandler<Championship_TabRootReturn> sub = m_sub_screens[i] as AMachScreenHandler<Championship_TabRootReturn>;
                            if (sub != null)
                            {
                                if (sub.GetReturnValue() != null)
                                {
                                    // NONE, plus the unlisted END_SEASON and SETTINGS, leaves the
                                    // loop running.
                                    switch (sub.GetReturnValue().selection)
                                    {
                                        case Championship_TabRootReturn.ReturnValue.NONE: break;
                                        case Championship_TabRootReturn.ReturnValue.RACE:
                                        case Championship_TabRootReturn.ReturnValue.OPTIONS:
                                        case Championship_TabRootReturn.ReturnValue.COMPETITION:

                                            var return_val = sub.GetReturnValue().selection;

                                            // The sub-screen's whole return object, including its
                                            // HandlerAction, becomes this handler's return.
                                            SetReturnValue(sub.GetReturnValue());

                                            // Don't unload screens if we're going to race.
                                            if (Championship_TabRootReturn.IsRaceValue(return_val))
                                            {
                                                // Only race values clear this flag; OPTIONS keeps
                                                // the inherited setting.
                                                m_trans_off_waits_for_next_screen = false;
                                            }

                                            should_exit = true;
                                            // This break leaves only the switch. The for loop goes
                                            // on, so a later sub-screen with a result in the same
                                            // frame overwrites the return value.
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // The button bar is refreshed on every pass, including the one that exits.
                    m_screen.DoImmediateAction("UpdateButtonBar");
                    yield return null;
                }
            }

            // Play fading to black BEFORE we unload the scene (so tabs get a chance to execute their teardown code, if needed).
            m_screen.DoImmediateAction("FadeScreenOut");

            // mach_update finishes only after the sub-screens have been unloaded.
            yield return m_screen.DoAction("UnloadScreens");
        }

        public override Championship_TabRootReturn GetExitValue()
        {
            return new Championship_TabRootReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Builds a return with the given action and selection, and returns true so the result can
        /// be assigned straight to the exit flag.
        /// </summary>
        private bool exit_screen(HandlerAction action_to_exit, Championship_TabRootReturn.ReturnValue return_value)
        {
            Championship_TabRootReturn ret = new Championship_TabRootReturn(action_to_exit);
            ret.selection = return_value;
            SetReturnValue(ret);
            return true;
        }

        private ISeasonProgress get_season_progress()
        {
            var season_progress = GSProxy.gameState.GetSeasonProgress();
            return season_progress;
        }
    }

    /// <summary>
    /// Carries the handler action plus the hub selection. selection defaults to NONE until it is
    /// set.
    /// </summary>
    public class Championship_TabRootReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            NONE,
            RACE,
            END_SEASON,
            SETTINGS,
            OPTIONS,
            COMPETITION
        }

        public ReturnValue selection;

        public Championship_TabRootReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }

        public static bool IsRaceValue(ReturnValue r)
        {
            // COMPETITION counts as a race: IsRaceValue(COMPETITION) is true, while OPTIONS gives
            // false.
            return r == ReturnValue.RACE || r == ReturnValue.COMPETITION;
        }
    }
}
