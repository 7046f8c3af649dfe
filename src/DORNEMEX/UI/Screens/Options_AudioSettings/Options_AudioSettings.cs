/*
 * The screen side of the audio tab. It builds a vertical list of four volume rows from the
 * player's settings and offers named actions for the handler to call. InitializeButtons rebuilds
 * the rows from the settings, WriteVolumes copies the rows back into the settings, and the select
 * actions move through the list. A left or right press changes only the row, so the settings
 * follow it only once WriteVolumes is called.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Options_AudioSettings
{
    /// <summary>
    /// The audio settings: the music, race music, effects and spotter volumes, each 0 to 10.
    /// </summary>
    public class Options_AudioSettings : AMachScreen
    {
        /// <summary>
        /// Set in the Unity inspector; every action works on this list.
        /// </summary>
        [SerializeField]
        private MachBasicVerticalListController m_settings_controller;

        /// <summary>
        /// Row ids. Both init_settings_controller and write_volumes look up rows by these, so the
        /// two must use the same ids.
        /// </summary>
        private const string MUSIC_ID = "Music Volume";
        private const string RACE_MUSIC_ID = "Race Music Volume";
        private const string EFFECTS_ID = "Effects Volume";
        private const string SPOTTER_ID = "Spotter Volume";

        private void select_up()
        {
            m_settings_controller.SelectUp();
        }

        private void select_down()
        {
            m_settings_controller.SelectDown();
        }

        private IEnumerator select_left()
        {
            yield return m_settings_controller.SelectLeft();
        }

        private IEnumerator select_right()
        {
            yield return m_settings_controller.SelectRight();
        }

        private static MachVListSubDataElement make_volume_row(string id, int volume)
        {
            // Nodes run from 0 to 10 in steps of 1, eleven in all. The current volume is passed as
            // text for the row's starting value.
            return MachDataElementUtil.MakeVListSubDataElement(id, MachDataElementUtil.CreateControlNodes(0, 10, 1), volume.ToString());
        }

        /// <summary>
        /// The rows start from the volumes in the player's settings; the first row is selected.
        /// </summary>
        private void init_settings_controller()
        {
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            var rows = new List<MachVListSubDataElement>();
            rows.Add(make_volume_row(MUSIC_ID, sd.musicVolume));
            rows.Add(make_volume_row(RACE_MUSIC_ID, sd.raceMusicVolume));
            rows.Add(make_volume_row(EFFECTS_ID, sd.effectsVolume));
            rows.Add(make_volume_row(SPOTTER_ID, sd.spotterVolume));
            // The handler calls this again after putting back the kept volumes, so the rows are
            // rebuilt from the restored settings.
            m_settings_controller.Initialize(rows, MUSIC_ID, m_anim_system);
        }

        /// <summary>
        /// The rows' volumes into the player's settings.
        /// </summary>
        private void write_volumes()
        {
            Settings.Data sd = GSProxy.playerState.GetSettingsData();
            // Example: moving the music row from 7 to 8 makes musicVolume 8. Nothing is saved or
            // applied to the audio here.
            sd.musicVolume = m_settings_controller.GetPayloadById<int>(MUSIC_ID);
            sd.raceMusicVolume = m_settings_controller.GetPayloadById<int>(RACE_MUSIC_ID);
            sd.effectsVolume = m_settings_controller.GetPayloadById<int>(EFFECTS_ID);
            sd.spotterVolume = m_settings_controller.GetPayloadById<int>(SPOTTER_ID);
        }

        protected override void mach_init()
        {
            // Left and right are registered as coroutine actions that the handler waits on; the
            // other actions run at once.
            m_msg_handler_registry.RegisterImmediateAction("InitializeButtons", init_settings_controller);
            m_msg_handler_registry.RegisterImmediateAction("WriteVolumes", write_volumes);

            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return m_settings_controller.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return m_settings_controller.TransitionOff();
        }
    }
}
