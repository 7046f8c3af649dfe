using System.Collections;

using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Popups.Multiplayer_AdjustSettings
{
    /// <summary>
    /// Lets the lobby's host change its race settings. Up and down move between the rows, left
    /// and right change the selected one; accept hands back the new settings, cancel leaves them
    /// as they were. Flags need a race of at least the minimum length that allows them: below it
    /// the flags row is off and cannot be chosen. Flags and damage are edited as on and off; a
    /// setting left on keeps the kind it had, one turned on becomes all flags or full damage.
    /// </summary>
    public class Multiplayer_AdjustSettingsHandler : AMachScreenHandler<Multiplayer_AdjustSettingsReturn>
    {
        private const string RACE_LENGTH_ID = "Race Length";
        private const string TIRE_WEAR_ID = "Tire Wear / Fuel Consumption";
        private const string FLAGS_ID = "Flags Enabled";
        private const string STAGES_ID = "Stages Enabled";
        private const string DAMAGE_ID = "Damage";

        private readonly PartialTrackSettings m_settings;

        public Multiplayer_AdjustSettingsHandler(PartialTrackSettings settings) :
            base(typeof(Multiplayer_AdjustSettings).ToString(), HandlerAction.HA_PRESENT)
        {
            m_settings = settings;
        }

        /// <summary>
        /// A popup over the lobby; nothing to come back to.
        /// </summary>
        protected override bool m_uses_screen_history_system
        {
            get { return false; }
        }

        public static bool RaceLengthAllowsFlags(TrackSettingsConfig.RaceLengthType length)
        {
            return (int)length >= (int)TrackSettingsConfig.GetMinimumRaceLengthThatAllowsFlags();
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("InitializeButtons", m_settings);
            update_flags_row();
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
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("SelectLeft");
                    update_flags_row();
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                    update_flags_row();
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    SetReturnValue(make_return(HandlerAction.HA_ACCEPT, true));
                    yield break;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    SetReturnValue(make_return(HandlerAction.HA_BACK, false));
                    yield break;
                }
                yield return null;
            }
        }

        public override Multiplayer_AdjustSettingsReturn GetExitValue()
        {
            return make_return(HandlerAction.HA_EXIT, false);
        }

        private TrackSettingsConfig.RaceLengthType get_race_length()
        {
            return m_screen.GetValue<string, TrackSettingsConfig.RaceLengthType>("GetRacePayloadById", RACE_LENGTH_ID);
        }

        private void update_flags_row()
        {
            if (RaceLengthAllowsFlags(get_race_length()))
            {
                m_screen.DoImmediateAction("SetOptionAsEnabled", FLAGS_ID);
            }
            else
            {
                m_screen.DoImmediateAction("SetFlagOption", false);
                m_screen.DoImmediateAction("SetOptionAsDisabled", FLAGS_ID);
            }
        }

        /// <summary>
        /// Without accept, the settings come back as they were given.
        /// </summary>
        private Multiplayer_AdjustSettingsReturn make_return(HandlerAction action, bool accept)
        {
            Multiplayer_AdjustSettingsReturn ret = new Multiplayer_AdjustSettingsReturn(action);
            ret.accept = accept;
            ret.lobbyLength = m_settings.length;
            ret.lobbyWear = m_settings.wear;
            ret.lobbyFlag = m_settings.flag;
            ret.lobbyStage = m_settings.stage;
            ret.lobbyDamage = m_settings.damage;
            if (!accept)
            {
                return ret;
            }

            ret.lobbyLength = get_race_length();
            ret.lobbyWear = m_screen.GetValue<string, TrackSettingsConfig.WearFactorType>("GetWearPayloadById", TIRE_WEAR_ID);
            ret.lobbyStage = m_screen.GetValue<string, bool>("GetBoolPayloadById", STAGES_ID);

            bool flags = m_screen.GetValue<string, bool>("GetBoolPayloadById", FLAGS_ID);
            if (!flags)
            {
                ret.lobbyFlag = TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
            }
            else if (m_settings.flag == TrackSettingsConfig.FlagSettingsType.NO_FLAGS)
            {
                ret.lobbyFlag = TrackSettingsConfig.FlagSettingsType.ALL_FLAGS;
            }

            bool damage = m_screen.GetValue<string, bool>("GetBoolPayloadById", DAMAGE_ID);
            if (!damage)
            {
                ret.lobbyDamage = TrackSettingsConfig.DamageSettings.NO_DAMAGE;
            }
            else if (m_settings.damage == TrackSettingsConfig.DamageSettings.NO_DAMAGE)
            {
                ret.lobbyDamage = TrackSettingsConfig.DamageSettings.FULL_DAMAGE;
            }
            return ret;
        }
    }
}
