using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Options_DrivingSettings
{
    /// <summary>
    /// The driving settings tab: the driving aid preset and levels, the AI settings and the draft
    /// effect. The rows start from the player's settings; what the player changes stays on the
    /// rows until the options save it (cancel_changes(true)) or drop it (cancel_changes(false)).
    /// Up and down move between rows, left and right change a value; the aid levels can be changed
    /// only with the CUSTOM preset.
    /// </summary>
    public class Options_DrivingSettingsHandler : AMachScreenHandler<Options_DrivingSettingsReturn>
    {
        private const string TAB_NAME = "Driving";

        /// <summary>
        /// What the rows showed when they were last loaded or saved.
        /// </summary>
        private DrivingSettings m_shown;

        public Options_DrivingSettingsHandler() : base(typeof(Options_DrivingSettings).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override string get_tab_name()
        {
            return TAB_NAME;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("InitializeButtons");
            m_screen.DoImmediateAction("ShowAcceptButton", false);
            m_screen.DoImmediateAction("ShowBackButton", true);
            m_screen.DoImmediateAction("ShowDefaultButton", false);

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
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                }
                yield return null;
            }
        }

        public override Options_DrivingSettingsReturn GetExitValue()
        {
            return new Options_DrivingSettingsReturn(HandlerAction.HA_EXIT);
        }

        protected override bool changes_were_made()
        {
            return !is_same(get_shown(), m_shown);
        }

        /// <summary>
        /// save: the rows' values go into the settings (the aid levels only with the CUSTOM preset,
        /// as the CUSTOM levels). Otherwise the rows go back to what they showed.
        /// </summary>
        protected override IEnumerator cancel_changes(bool save)
        {
            if (save)
            {
                DrivingSettings now = get_shown();
                write_settings(now);
                m_shown = now;
            }
            else
            {
                m_screen.DoImmediateAction("SetDrivingSettings", make_restore_settings());
            }
            yield break;
        }

        private DrivingSettings get_shown()
        {
            return m_screen.GetValue<DrivingSettings>("GetDrivingSettings");
        }

        private static void write_settings(DrivingSettings ds)
        {
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            sd.drivingAidPreset = ds.drivingAidPreset;
            if (ds.drivingAidPreset == VSDrivingAids.Preset.CUSTOM)
            {
                ds.drivingAids.CopyTo(sd.customDrivingAids, 0);
            }
            sd.aiPackSpread = ds.aiPackSpread;
            sd.aiStability = ds.aiStability;
            sd.aiRecovery = ds.aiRecovery;
            sd.aiStartingGridSpread = ds.aiStartingGridSpread;
            sd.aiMechanicalFailures = ds.aiMechanicalFailures;
            sd.aiFuelConsumption = ds.aiFuelConsumption;
            sd.aiTireWear = ds.aiTireWear;
            sd.playerCollisionRecoveryAid = ds.aiImpactForces;
            sd.enableDraftBuddies = ds.aiDraftPartnersEnabled;
            sd.draftFactorSuperSpeedway = ds.draftSuperSpeedway;
            sd.draftFactorOther = ds.draftOther;
        }

        /// <summary>
        /// What the rows showed, with the saved CUSTOM levels when the preset shown is another
        /// one: the screen keeps the levels it is given for when CUSTOM is picked again.
        /// </summary>
        private DrivingSettings make_restore_settings()
        {
            var ds = new DrivingSettings();
            ds.drivingAidPreset = m_shown.drivingAidPreset;
            float[] levels = m_shown.drivingAidPreset == VSDrivingAids.Preset.CUSTOM ? m_shown.drivingAids : GSProxy.playerState.GetSettingsData().customDrivingAids;
            levels.CopyTo(ds.drivingAids, 0);
            ds.aiPackSpread = m_shown.aiPackSpread;
            ds.aiStability = m_shown.aiStability;
            ds.aiRecovery = m_shown.aiRecovery;
            ds.aiStartingGridSpread = m_shown.aiStartingGridSpread;
            ds.aiMechanicalFailures = m_shown.aiMechanicalFailures;
            ds.aiFuelConsumption = m_shown.aiFuelConsumption;
            ds.aiTireWear = m_shown.aiTireWear;
            ds.aiImpactForces = m_shown.aiImpactForces;
            ds.aiDraftPartnersEnabled = m_shown.aiDraftPartnersEnabled;
            ds.draftSuperSpeedway = m_shown.draftSuperSpeedway;
            ds.draftOther = m_shown.draftOther;
            return ds;
        }

        private static bool is_same(DrivingSettings a, DrivingSettings b)
        {
            for (int i = 0; i < a.drivingAids.Length; i++)
            {
                if (a.drivingAids[i] != b.drivingAids[i])
                {
                    return false;
                }
            }
            return a.drivingAidPreset == b.drivingAidPreset
                && a.aiPackSpread == b.aiPackSpread
                && a.aiStability == b.aiStability
                && a.aiRecovery == b.aiRecovery
                && a.aiStartingGridSpread == b.aiStartingGridSpread
                && a.aiMechanicalFailures == b.aiMechanicalFailures
                && a.aiFuelConsumption == b.aiFuelConsumption
                && a.aiTireWear == b.aiTireWear
                && a.aiImpactForces == b.aiImpactForces
                && a.aiDraftPartnersEnabled == b.aiDraftPartnersEnabled
                && a.draftSuperSpeedway == b.draftSuperSpeedway
                && a.draftOther == b.draftOther;
        }
    }
}
