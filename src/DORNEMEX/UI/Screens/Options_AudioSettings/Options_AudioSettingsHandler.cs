/*
 * Runs the audio tab. On init it has the screen build its rows, then keeps the starting volumes in
 * m_kept. Each left or right press moves a row, writes all four rows into the settings, and
 * applies them to the audio system. changes_were_made compares the settings against m_kept.
 * cancel_changes either makes the current volumes the new m_kept or writes m_kept back into the
 * settings, the rows and the audio.
 */
using System.Collections;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Options_AudioSettings
{
    /// <summary>
    /// The audio settings tab. A volume takes effect as soon as it is changed, so the player hears
    /// it; the options then keep it (cancel_changes(true)) or put the volumes back
    /// (cancel_changes(false)).
    /// </summary>
    public class Options_AudioSettingsHandler : AMachScreenHandler<HandlerReturn>
    {
        private const string TAB_NAME = "Audio";

        /// <summary>
        /// The volumes (music, race music, effects, spotter) when the tab was loaded or last saved.
        /// </summary>
        private int[] m_kept;

        public Options_AudioSettingsHandler() : base(typeof(Options_AudioSettings).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override string get_tab_name()
        {
            return TAB_NAME;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("InitializeButtons");
            // Read after the rows are built, from the same settings the rows were built from.
            m_kept = read_volumes();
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
                    yield return m_screen.DoAction(m_input_state.LEFT ? "SelectLeft" : "SelectRight");
                    // The order matters: the row moves, then the settings take the row values,
                    // then the audio applies the settings.
                    m_screen.DoImmediateAction("WriteVolumes");
                    DORNEMEXAudio.ApplyVolumeSettings();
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
            // Example: kept {7,7,5,5} and now {7,8,5,5} differ at index 1, so this returns true.
            int[] now = read_volumes();
            for (int i = 0; i < now.Length; i++)
            {
                if (now[i] != m_kept[i])
                {
                    return true;
                }
            }
            return false;
        }

        protected override IEnumerator cancel_changes(bool save)
        {
            if (save)
            {
                // Saving only moves the baseline that later changes are measured against.
                m_kept = read_volumes();
            }
            else
            {
                Settings.Data sd = GSProxy.playerState.GetSettingsData();
                // The indexes follow read_volumes: music, race music, effects, spotter.
                sd.musicVolume = m_kept[0];
                sd.raceMusicVolume = m_kept[1];
                sd.effectsVolume = m_kept[2];
                sd.spotterVolume = m_kept[3];
                // The rows are rebuilt from the restored settings, then applied, so the screen
                // matches what is heard.
                m_screen.DoImmediateAction("InitializeButtons");
                DORNEMEXAudio.ApplyVolumeSettings();
            }
            yield break;
        }

        private static int[] read_volumes()
        {
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            return new[] { sd.musicVolume, sd.raceMusicVolume, sd.effectsVolume, sd.spotterVolume };
        }
    }
}
