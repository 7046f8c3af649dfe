using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{
    /// <summary>
    /// The game settings tab. Its rows start from the player's settings and the current mode's
    /// track settings; what the player changes stays on the rows until the options save it
    /// (cancel_changes(true)) or drop it (cancel_changes(false)). Up and down move between rows,
    /// left and right change a value, the alternate button puts the race settings to the defaults
    /// of the chosen difficulty preset.
    /// </summary>
    public class Options_MachAdjustSettingsHandler : AMachScreenHandler<HandlerReturn>
    {
        private const string TAB_NAME = "Settings";

        private const string AI_FACTOR_ID = "AI Difficulty";
        private const string CUSTOM_AI_ID = "Custom Difficulty";

        private const string QUICK_RACE_QUALIFY_ID = "Quick Race Qualify Setting";
        private const string CHAMPIONSHIP_QUALIFY_ID = "Championship Mode Qualify Setting";
        private const string CAREER_QUALIFY_ID = "Career Mode Qualify Setting";

        private readonly ButtonInitializationSettings m_button_settings;
        private readonly SettingsScreenContext m_context;

        /// <summary>
        /// What the rows showed when they were last loaded or saved; only the values that differ
        /// from it are written, so a saved value the rows cannot show is kept.
        /// </summary>
        private GameSettings m_shown;

        public Options_MachAdjustSettingsHandler(ButtonInitializationSettings button_settings, SettingsScreenContext context)
            : base(typeof(Options_MachAdjustSettings).ToString(), HandlerAction.HA_PRESENT)
        {
            m_button_settings = button_settings;
            m_context = context;
        }

        protected override string get_tab_name()
        {
            return TAB_NAME;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("SetScreenContext", m_context);
            m_screen.DoImmediateAction("InitializeButtons", m_button_settings);
            m_screen.DoImmediateAction("SetGameSettings", read_settings());
            m_screen.DoImmediateAction("SetTitle", get_race_settings_title());

            // Inside a mode only that mode's qualify setting is shown, and the difficulty preset
            // (the player's own, for every mode) is left to the main menu's options.
            if (!m_button_settings.affectsAllModes)
            {
                m_screen.DoImmediateAction("RemovePresets");
                string mode_qualify_id = get_mode_qualify_id();
                foreach (string id in new[] { QUICK_RACE_QUALIFY_ID, CHAMPIONSHIP_QUALIFY_ID, CAREER_QUALIFY_ID })
                {
                    if (id != mode_qualify_id)
                    {
                        m_screen.DoImmediateAction("SetOptionAsHidden", id);
                    }
                }
                m_screen.DoImmediateAction("UpdateScrollWindow");
                if (!current_is_selectable())
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
            }

            m_screen.DoImmediateAction("ShowAcceptButton", false);
            m_screen.DoImmediateAction("ShowBackButton", true);
            m_screen.DoImmediateAction("ShowDefaultButton", m_button_settings.affectsAllModes);
            update_custom_ai_row();

            m_shown = get_shown();
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT || m_input_state.RIGHT)
                {
                    if (current_is_selectable())
                    {
                        yield return m_screen.DoAction(m_input_state.LEFT ? "SelectLeft" : "SelectRight");
                        m_screen.DoImmediateAction("SetDefaultButton", m_screen.GetValue<Settings.Experience>("GetDifficultyPreset"));
                        update_custom_ai_row();
                    }
                }
                else if (m_input_state.ALT1_BTN && m_button_settings.affectsAllModes)
                {
                    set_preset_defaults();
                }
                yield return null;
            }
        }

        public override HandlerReturn GetExitValue()
        {
            return new HandlerReturn(HandlerAction.HA_EXIT);
        }

        protected override bool changes_were_made()
        {
            return apply_changes(get_shown(), false);
        }

        /// <summary>
        /// save: the changed values go into the settings. Otherwise the rows go back to what they
        /// showed.
        /// </summary>
        protected override IEnumerator cancel_changes(bool save)
        {
            if (save)
            {
                GameSettings now = get_shown();
                apply_changes(now, true);
                m_shown = now;
            }
            else
            {
                m_screen.DoImmediateAction("SetGameSettings", m_shown);
                update_custom_ai_row();
            }
            yield break;
        }

        private GameSettings get_shown()
        {
            return m_screen.GetValue<GameSettings>("GetGameSettings");
        }

        private bool current_is_selectable()
        {
            string id = m_screen.GetValue<string>("CurrentSelection");
            return m_screen.GetValue<string, bool>("IsOptionSelectable", id);
        }

        /// <summary>
        /// The settings as saved: the player's (transmission and brakes are player 1's), the car
        /// shake of the settings addendum and the current mode's track settings.
        /// </summary>
        private static GameSettings read_settings()
        {
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            Settings.PerPlayerSettings ps = sd.perPlayerSettings[0];
            TrackSettings.Data ts = GSProxy.gameState.GetTrackSettingsData();

            var gs = new GameSettings();
            gs.experience = sd.experience;
            gs.racePQR = sd.racePracticeQualify;
            gs.championshipPQR = sd.championshipPracticeQualify;
            gs.careerPQR = sd.careerPracticeQualify;
            gs.carHats = sd.carHats;
            gs.automaticTransmission = ps.automaticTransmission;
            gs.absBraking = ps.absBraking;
            gs.shakeAmt = GSProxy.playerState.GetSettingsAddenda().GetSettingsAddendum1Data().shakeAmt;

            gs.damage = ts.damage;
            gs.raceLength = ts.raceLength;
            gs.wearFactor = ts.wearFactor;
            gs.playerTireWear = ts.playerTireWear;
            gs.playerGrip = ts.playerTireWearGripFalloff;
            gs.flagSettings = ts.flag;
            gs.stages = ts.enableStages;
            gs.aiFactor = ts.aiFactor;
            gs.customAI = ts.custom_ai;
            return gs;
        }

        /// <summary>
        /// Whether now differs from what the rows showed; with write, each value that differs is
        /// put into the settings.
        /// </summary>
        private bool apply_changes(GameSettings now, bool write)
        {
            GameSettings was = m_shown;
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            Settings.PerPlayerSettings ps = sd.perPlayerSettings[0];
            SettingsAddenda1.Patch1Data sa = GSProxy.playerState.GetSettingsAddenda().GetSettingsAddendum1Data();
            TrackSettings.Data ts = GSProxy.gameState.GetTrackSettingsData();
            bool changed = false;

            changed |= update(now.experience, was.experience, ref sd.experience, write);
            changed |= update(now.racePQR, was.racePQR, ref sd.racePracticeQualify, write);
            changed |= update(now.championshipPQR, was.championshipPQR, ref sd.championshipPracticeQualify, write);
            changed |= update(now.careerPQR, was.careerPQR, ref sd.careerPracticeQualify, write);
            changed |= update(now.carHats, was.carHats, ref sd.carHats, write);
            changed |= update(now.automaticTransmission, was.automaticTransmission, ref ps.automaticTransmission, write);
            changed |= update(now.absBraking, was.absBraking, ref ps.absBraking, write);
            changed |= update(now.shakeAmt, was.shakeAmt, ref sa.shakeAmt, write);

            changed |= update(now.damage, was.damage, ref ts.damage, write);
            changed |= update(now.raceLength, was.raceLength, ref ts.raceLength, write);
            changed |= update(now.wearFactor, was.wearFactor, ref ts.wearFactor, write);
            changed |= update(now.playerTireWear, was.playerTireWear, ref ts.playerTireWear, write);
            changed |= update(now.playerGrip, was.playerGrip, ref ts.playerTireWearGripFalloff, write);
            changed |= update(now.flagSettings, was.flagSettings, ref ts.flag, write);
            changed |= update(now.stages, was.stages, ref ts.enableStages, write);
            changed |= update(now.aiFactor, was.aiFactor, ref ts.aiFactor, write);
            changed |= update(now.customAI, was.customAI, ref ts.custom_ai, write);

            return changed;
        }

        /// <summary>
        /// True when now differs from was; with write, target takes now.
        /// </summary>
        private static bool update<T>(T now, T was, ref T target, bool write)
        {
            if (EqualityComparer<T>.Default.Equals(now, was))
            {
                return false;
            }
            if (write)
            {
                target = now;
            }
            return true;
        }

        /// <summary>
        /// The race settings rows take the defaults of the difficulty preset on its row.
        /// </summary>
        private void set_preset_defaults()
        {
            GameSettings gs = get_shown();
            TrackSettings.Data defaults = TrackSettingsDefaults.MakeDefaults(gs.experience);
            gs.damage = defaults.damage;
            gs.raceLength = defaults.raceLength;
            gs.wearFactor = defaults.wearFactor;
            gs.playerTireWear = defaults.playerTireWear;
            gs.playerGrip = defaults.playerTireWearGripFalloff;
            gs.flagSettings = defaults.flag;
            gs.stages = defaults.enableStages;
            gs.aiFactor = defaults.aiFactor;
            gs.customAI = defaults.custom_ai;
            m_screen.DoImmediateAction("SetGameSettings", gs);
            update_custom_ai_row();
        }

        /// <summary>
        /// The custom AI strength can be changed only while the AI difficulty is CUSTOM; career
        /// offers no custom difficulty, so there the row is hidden.
        /// </summary>
        private void update_custom_ai_row()
        {
            if (GSProxy.IsCareerMode())
            {
                m_screen.DoImmediateAction("SetOptionAsHidden", CUSTOM_AI_ID);
                return;
            }
            var factor = m_screen.GetValue<string, TrackSettingsConfig.AIFactorType>("GetAIFactor", AI_FACTOR_ID);
            m_screen.DoImmediateAction(factor == TrackSettingsConfig.AIFactorType.CUSTOM ? "SetOptionAsEnabled" : "SetOptionAsDisabled", CUSTOM_AI_ID);
        }

        private static string get_mode_qualify_id()
        {
            switch (GSProxy.GetCurrentGameMode())
            {
            case GSProxy.GameMode.CHAMPIONSHIP:
                return CHAMPIONSHIP_QUALIFY_ID;
            case GSProxy.GameMode.CAREER:
                return CAREER_QUALIFY_ID;
            default:
                return QUICK_RACE_QUALIFY_ID;
            }
        }

        private static string get_race_settings_title()
        {
            switch (GSProxy.GetCurrentGameMode())
            {
            case GSProxy.GameMode.CHAMPIONSHIP:
                return "CHAMPIONSHIP RACE SETTINGS";
            case GSProxy.GameMode.CAREER:
                return "CAREER RACE SETTINGS";
            default:
                return "QUICK RACE SETTINGS";
            }
        }
    }
}
