/*
 * Runs the multiplayer tab root: it loads the home, e-sports and leaderboards handlers as
 * sub-screens, creates their tabs, and then decides each frame where input goes. Until the
 * sub-screens stop doing network communication the screen cannot be interrupted. After that the
 * loop announces found tournaments once on the home tab, reports net errors, routes input to a
 * sub-screen popup, the back button, the bumpers or the current sub-screen, and polls every
 * sub-screen's return value for a selection that ends this screen. On exit it fades out and yields
 * until the sub-screens unload.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_Home;
using DORNEMEX.UI.Screens.Multiplayer_ESports;

using DORNEMEX.UI.Screens.Multiplayer_Leaderboards;


using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Multiplayer_TabRoot
{
    /// <summary>
    /// Result passed out of this screen; sub-screens report their choice through the same type, and
    /// selection names the next destination.
    /// </summary>
    public class Multiplayer_TabRootReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            BACK = 0,
            DRIVER_SELECTION,
            LOBBY_SELECTION,
            LOBBY_SELECTION_FILTER_CUP_TOURNAMENT,
            LOBBY_SELECTION_FILTER_XFINITY_TOURNAMENT,
            LOBBY_SELECTION_FILTER_TRUCK_TOURNAMENT,
            LOBBY_SELECTION_FILTER_DIRT_TOURNAMENT,
            COMPETITON_STATS,
            LOBBY_VIEWER,
        }

        public ReturnValue selection;

        /// <summary>
        /// Set when a reported error bounces the user to the main menu.
        /// </summary>
        public bool drop_out = false;

        public Multiplayer_TabRootReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Multiplayer_TabRootHandler : AMachScreenHandler<Multiplayer_TabRootReturn>
    {
        #region MEMBERS
        private bool m_previous_ignore_screen_history_setting;

        /// <summary>
        /// Gates forwarding of input to sub-screens until CreateTabs has run.
        /// </summary>
        private bool m_tabs_were_created;
        /// <summary>
        /// Keeps the tournament announcement to a single call.
        /// </summary>
        private bool m_has_found_tournaments;

        List<IMachScreenHandler> m_sub_screens = new List<IMachScreenHandler>();

        Multiplayer_Home.Multiplayer_HomeHandler m_home_handler;
        Multiplayer_ESports.Multiplayer_ESportsHandler m_esports_handler;

        /// <summary>
        /// Used as the result only when an error bounces the user; its HA_ERROR action and drop_out
        /// flag are then what callers receive.
        /// </summary>
        Multiplayer_TabRootReturn m_return_value = new Multiplayer_TabRootReturn(HandlerAction.HA_ERROR);

        Settings.Experience setting_cur;
        bool m_should_exit;
        #endregion

        public Multiplayer_TabRootHandler() : base(typeof(Multiplayer_TabRoot).ToString(), HandlerAction.HA_PRESENT)
        {

        }

        /// <summary>
        /// True on PC platforms only.
        /// </summary>
        private bool should_show_input_selection_screen()
        {
            return PlatformProxy.platformFeatures.GetPlatformType().isPC;
        }

        /// <summary>
        /// False on PS4 and true on every other platform type.
        /// </summary>
        private bool should_enable_visual_options()
        {
            var platformType = PlatformProxy.platformFeatures.GetPlatformType().platform;
            if (platformType == PlatformType.Platform.PS4)
            {
                return false;
            }
            return true;
        }

        #region MACH_OVERRIDES
        protected override bool has_child_screens()
        {
            return true;
        }

        /// <summary>
        /// The home and e-sports handlers are also kept in fields because mach_update calls them
        /// directly; all three go to the screen in this list order, and the coroutine waits until
        /// LoadSubScreens finishes.
        /// </summary>
        protected override IEnumerator load_child_screens()
        {
            m_home_handler = new Multiplayer_HomeHandler();
            m_sub_screens.Add(m_home_handler);

            m_esports_handler = new Multiplayer_ESportsHandler();
            m_sub_screens.Add(m_esports_handler);

			m_sub_screens.Add(new Multiplayer_LeaderboardsHandler());

            yield return m_screen.DoAction("LoadSubScreens", m_sub_screens);
        }

        /// <summary>
        /// The flag is set before the current sub-screen is activated, so input forwarding is open
        /// from then on.
        /// </summary>
        protected override void create_tabs()
        {
            m_screen.DoImmediateAction("CreateTabs");
            m_tabs_were_created = true;
            m_screen.DoImmediateAction("ActivateCurrentSubscreen");
        }

        protected override void mach_init()
        {
            // Stays uninterruptible until mach_update sees the sub-screens finish their network
            // work.
            m_interruptible = false;
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
        }

        protected override IEnumerator mach_update()
        {
            // Reset on each entry, so a re-entered update loop does not end at once on a stale
            // flag.
            m_should_exit = false;

            while (m_screen.GetValue<bool>("ScreensDoingNetCommunications"))
            {
                yield return null;
            }

            // We're done setting up now things are interruptible/can quit out
            m_interruptible = true;

            while (!m_should_exit)
            {
                // TournamentCount is polled every frame until it first turns positive; the home
                // tab is told that count once and later changes are not passed on.
                if (!m_has_found_tournaments &&
                    m_esports_handler.TournamentCount() > 0)
                {
                    m_home_handler.ShowTournamentsAvailable(m_esports_handler.TournamentCount());
                    m_has_found_tournaments = true;
                }

                var ngm = GSProxy.gameState.GetNetGameModel();
                // Only a main-menu bounce ends the loop here; other errors are shown and the loop
                // carries on in the same frame.
                if (ngm != null && ngm.HasError())
                {
                    yield return handle_mp_errors(ngm);
                    if (m_should_exit)
                    {
                        break;
                    }
                }

                // While a sub-screen popup is up, all input goes to it and the back button and
                // bumpers are not handled here.
                if (m_screen.GetValue<bool>("SubscreenPopupIsUp"))
                {
                    if (m_tabs_were_created)
                    {
                        m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                    }
                }

                else if (m_input_state.CANCEL_BTN)
                {
                    // Back leaves this screen only if tabs do not exist yet, or if no sub-screen
                    // is doing network work and the current one allows quitting; otherwise the
                    // press goes to the sub-screen as normal input.
                    bool should_exit_screen = false;

                    // If subscreens have been created.
                    if (m_tabs_were_created)
                    {
                        // If the subscreens are not in the middle of doing network stuff and
                        // the selected sub screen says they can end the screen.
                        if (!m_screen.GetValue<bool>("ScreensDoingNetCommunications") &&
                            m_screen.GetValue<bool>("CurrentScreenCanQuit"))
                        {
                            should_exit_screen = true;
                        }

                    }
                    else
                    {
                        should_exit_screen = true;
                    }

                    // if we should exit then capture input because the dude may have hit B multiple times
                    if (should_exit_screen)
                    {
                        ClearInput();
                        m_should_exit = exit_screen(HandlerAction.HA_BACK, Multiplayer_TabRootReturn.ReturnValue.BACK);
                    }
                    else
                    {
                        m_should_exit = sub_screen_handle_input();
                    }
                }
                else if (m_input_state.RIGHT_BUMPER)
                {
                    // If were not currently doing any net calls.
                    if (!m_screen.GetValue<bool>("ScreensDoingNetCommunications"))
                    {
                        m_screen.DoImmediateAction("RightBumper");
                    }
                }
                else if (m_input_state.LEFT_BUMPER)
                {
                    // If were not currently doing any net calls.
                    if (!m_screen.GetValue<bool>("ScreensDoingNetCommunications"))
                    {
                        m_screen.DoImmediateAction("LeftBumper");
                    }
                }
                else
                {
                    m_should_exit = sub_screen_handle_input();
                }

                // The button bar is refreshed every frame after input has been routed.
                m_screen.DoImmediateAction("UpdateButtonBar");
                yield return null;
            }

            // The fade starts without waiting; the unload that follows is waited on.
            m_screen.DoImmediateAction("FadeScreenOut");

            yield return m_screen.DoAction("UnloadScreens");

            yield break;
        }

        /// <summary>
        /// Forwards the input to the current sub-screen, then reads each sub-screen's return value.
        /// Driver selection, competition stats, any lobby selection filter or lobby viewer ends
        /// this screen with HA_CONFIRM and that selection; BACK and anything else are ignored.
        /// Every match calls SetReturnValue, so if two sub-screens report selections in one frame,
        /// the later one in m_sub_screens becomes the result. Returns false while tabs do not
        /// exist.
        /// </summary>
        private bool sub_screen_handle_input()
        {
            bool ret = false;
            if (m_tabs_were_created)
            {
                m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);

                foreach (var screen in m_sub_screens)
                {
                    // Sub-screens whose handler has a different return type are skipped.
                    var castScreen = screen as AMachScreenHandler<Multiplayer_TabRootReturn>;

                    if (castScreen != null)
                    {
                        var tempValue = castScreen.GetReturnValue();
                        if (tempValue != null)
                        {
                            switch (tempValue.selection)
                            {
                                case Multiplayer_TabRootReturn.ReturnValue.DRIVER_SELECTION:
                                    {
                                        ret = exit_screen(HandlerAction.HA_CONFIRM, Multiplayer_TabRootReturn.ReturnValue.DRIVER_SELECTION);
                                        break;
                                    }
                                case Multiplayer_TabRootReturn.ReturnValue.COMPETITON_STATS:
                                    {
                                        ret = exit_screen(HandlerAction.HA_CONFIRM, Multiplayer_TabRootReturn.ReturnValue.COMPETITON_STATS);
                                        break;
                                    }
                                case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION:
                                case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_CUP_TOURNAMENT:
                                case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_XFINITY_TOURNAMENT:
                                case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_TRUCK_TOURNAMENT:
								case Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_DIRT_TOURNAMENT:
									{
										ret = exit_screen(HandlerAction.HA_CONFIRM, tempValue.selection);
										break;
									}
								case Multiplayer_TabRootReturn.ReturnValue.LOBBY_VIEWER:
									{
										ret = exit_screen(HandlerAction.HA_CONFIRM, Multiplayer_TabRootReturn.ReturnValue.LOBBY_VIEWER);
										break;
									}
								default:
									{
										break;
									}
                            }
                        }
                    }
                }
            }

            return ret;
        }

        public override Multiplayer_TabRootReturn GetExitValue()
        {
            return new Multiplayer_TabRootReturn(HandlerAction.HA_EXIT);
        }
        #endregion

        #region NON_OVERRIDES
        /// <summary>
        /// Always returns true so callers can assign the result straight to m_should_exit.
        /// </summary>
        private bool exit_screen(HandlerAction action_to_exit, Multiplayer_TabRootReturn.ReturnValue return_value)
        {
            Multiplayer_TabRootReturn ret = new Multiplayer_TabRootReturn(action_to_exit);
            ret.selection = return_value;
            SetReturnValue(ret);
            return true;
        }

        private IEnumerator handle_mp_errors(INetGameModel ngm)
        {
            // catch_bounce_error sees each error before its popup and marks drop_out when one asks
            // for the main menu.
            yield return MultiplayerErrorHelper.ReportErrors(ngm, catch_bounce_error);

            if (m_return_value.drop_out)
            {
                SetReturnValue(m_return_value);
                m_should_exit = true;
            }
        }

        private void catch_bounce_error(INetError e)
        {
            if (e.UserShouldGetBouncedToMainMenu())
            {
                m_return_value.drop_out = true;
            }
        }
        #endregion

    }

}
