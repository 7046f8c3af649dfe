using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Options_AgeVerification;
using DORNEMEX.UI.Screens.Options_AudioSettings;
using DORNEMEX.UI.Screens.Options_ControllerSettings;
using DORNEMEX.UI.Screens.Options_DrivingSettings;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.UI.Screens.Options_TabRoot
{
    /// <summary>
    /// The options, opened from the main menu or from inside a mode. Its tabs: the game settings,
    /// the driving settings, the controller, the audio and, where the platform has no age gate of
    /// its own, the age verification. The bumpers change tab; cancel leaves, asking first whether
    /// to save the changes made in the tabs (saved settings are written to the memory card).
    /// </summary>
    public class Options_TabRootHandler : AMachScreenHandler<HandlerReturn>
    {
        private readonly ScreenSource m_source;
        private readonly List<IMachScreenHandler> m_sub_screens = new List<IMachScreenHandler>();
        private bool m_tabs_were_created;
        private bool m_should_exit;

        /// <summary>
        /// The main menu has no race settings of its own; its options set the quick race's, and
        /// the mode is put back when they close.
        /// </summary>
        private bool m_restore_game_mode;
        private GSProxy.GameMode m_previous_game_mode;

        public Options_TabRootHandler(ScreenSource source) : base(typeof(Options_TabRoot).ToString(), HandlerAction.HA_PRESENT)
        {
            m_source = source;
        }

        protected override bool has_child_screens()
        {
            return true;
        }

        protected override void mach_init()
        {
            if (m_source == ScreenSource.OPTIONS)
            {
                m_previous_game_mode = GSProxy.GetCurrentGameMode();
                m_restore_game_mode = true;
                GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
            }
        }

        protected override IEnumerator load_child_screens()
        {
            // Only the main menu's options set every mode's qualify setting.
            var button_settings = new ButtonInitializationSettings(m_source == ScreenSource.OPTIONS);
            m_sub_screens.Add(new Options_MachAdjustSettingsHandler(button_settings, SettingsScreenContext.TABBED_INTERFACE));
            m_sub_screens.Add(new Options_DrivingSettingsHandler());
            m_sub_screens.Add(new Options_ControllerSettingsHandler());
            m_sub_screens.Add(new Options_AudioSettingsHandler());

            // A platform age gate decides the age by itself (see PlayerState.IsAgeVerified).
            if (!PlatformProxy.platformUserFeatures.GetAgeGate().PlatformHasAgeGate())
            {
                m_sub_screens.Add(new Options_AgeVerificationHandler());
            }

            yield return m_screen.DoAction("LoadSubScreens", m_sub_screens);
        }

        protected override void create_tabs()
        {
            m_screen.DoImmediateAction("CreateTabs");
            // Set before activation, so input is forwarded only once the tabs exist.
            m_tabs_were_created = true;
            m_screen.DoImmediateAction("ActivateCurrentSubscreen");
        }

        protected override IEnumerator mach_update()
        {
            m_should_exit = false;
            while (!m_should_exit)
            {
                // While a tab has a popup up, all input goes to that tab.
                if (m_screen.GetValue<bool>("SubscreenPopupIsUp"))
                {
                    m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    yield return leave();
                }
                else if (m_input_state.RIGHT_BUMPER)
                {
                    m_screen.DoImmediateAction("RightBumper");
                }
                else if (m_input_state.LEFT_BUMPER)
                {
                    m_screen.DoImmediateAction("LeftBumper");
                }
                else if (m_tabs_were_created)
                {
                    m_screen.DoImmediateAction("UpdateSubScreen", m_input_state);
                }

                m_screen.DoImmediateAction("UpdateButtonBar");
                yield return null;
            }

            SetReturnValue(new HandlerReturn(HandlerAction.HA_BACK));

            m_screen.DoImmediateAction("FadeScreenOut");
            yield return m_screen.DoAction("UnloadScreens");

            if (m_restore_game_mode)
            {
                GSProxy.SetCurrentGameMode(m_previous_game_mode);
            }
        }

        public override HandlerReturn GetExitValue()
        {
            return new HandlerReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Without changes the options close at once. Otherwise the player is asked: save (the
        /// tabs keep their changes and the game saves), don't save (the tabs drop them) or cancel
        /// (the options stay open).
        /// </summary>
        private IEnumerator leave()
        {
            if (!m_screen.GetValue<bool>("ChangesWereMade"))
            {
                m_should_exit = true;
                yield break;
            }

            var popup = new MachPopupHandler(HandlerAction.HA_ACCEPT);
            yield return MachUIWindowManager.DoScreen(popup);

            MachPopupReturn answer = popup.GetReturnValue();
            if (answer.Accepted())
            {
                yield return m_screen.DoAction("SaveChanges", true);
                yield return MemCardSystem.Save();
                m_should_exit = true;
            }
            else if (!answer.Canceled())
            {
                yield return m_screen.DoAction("CancelChanges", false);
                m_should_exit = true;
            }
        }
    }
}
