/*
 * Declares the parts of the driving settings screen that are assigned in the Inspector: the
 * vertical list controller that holds every settings row, the accept, back and default button
 * prompts, the help text panel, and one help string for each row. The runtime fields hold the maps
 * and the flag that the implementation half of this partial class fills in when the list is built
 * and reads as the selection changes. Options_DrivingSettingsReturn only passes its exit action on
 * to HandlerReturn.
 */
#region

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Options_Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace DORNEMEX.UI.Screens.Options_DrivingSettings
{
    public partial class Options_DrivingSettings : AMachScreen
    {
        #region "Editor Fields"

        /// <summary>
        /// Owns all the rows. Every read or write of a setting goes through it by row id, such as
        /// "Preset" or an aid's friendly name.
        /// </summary>
        [SerializeField] private MachBasicVerticalListController m_settings_controller;

        [SerializeField] private MUI_ButtonPrompt m_accept_button;
        [SerializeField] private MUI_ButtonPrompt m_back_button;

        [SerializeField] private MUI_ButtonPrompt m_default_button;

        [SerializeField] private RectTransform m_standalone_parent;
        [SerializeField] private RectTransform m_standalone_rect_xf;
        [SerializeField] private Image m_standalone_bg;

        [SerializeField] private HelpText m_help_text;
        /// <summary>
        /// These strings are keyed into help_dict by row id when the list is built. An empty one
        /// still turns the help panel on, but with no title.
        /// </summary>
        [SerializeField, TextArea] private string m_driving_aid_preset_help;

        [SerializeField, TextArea] private string m_skill_range_help;

        // AI Gameplay-related.
        [SerializeField, TextArea] private string m_stability_help;
        [SerializeField, TextArea] private string m_recovery_help;
        [SerializeField, TextArea] private string m_starting_grid_spread_help;
        [SerializeField, TextArea] private string m_mechanical_failures_help;
        [SerializeField, TextArea] private string m_ai_tire_wear_help;
        [SerializeField, TextArea] private string m_ai_fuel_consumption_help;

        // Driving Aids-related.
        [SerializeField, TextArea] private string m_driving_assist_help;
        [SerializeField, TextArea] private string m_stability_help_help;
        [SerializeField, TextArea] private string m_steering_help_help;
        [SerializeField, TextArea] private string m_off_throttle_oversteer_help;
        [SerializeField, TextArea] private string m_brake_oversteer_help;
        [SerializeField, TextArea] private string m_wall_avoidance_help;

        // AI Impact Forces-related.
        [SerializeField, TextArea] private string m_ai_impact_forces_help;
        /// <summary>
        /// Help text for the "Draft Partners" row.
        /// </summary>
        [SerializeField, TextArea] private string m_ai_draft_partners;
        [SerializeField, TextArea] private string m_draft_factor_ss_help;
        [SerializeField, TextArea] private string m_draft_factor_other_help;

        #endregion

        #region "Fields"

        /// <summary>
        /// Map from selectable control id / friendly name to DrivingAid.
        /// </summary>
        Dictionary<string, VSDrivingAids.DrivingAid> m_id_to_aid;

        /// <summary>
        /// Maps a row id to its help string. init_settings_controller fills it, and
        /// update_help_text reads it after each up or down move.
        /// </summary>
        LiteDictionary<string, string> help_dict = new LiteDictionary<string, string>();

        /// <summary>
        /// Stays true while the list is on screen. hide_menu clears it, so a later transition off
        /// skips the list's own TransitionOff.
        /// </summary>
        private bool m_needs_to_transition_out = true;

        //Used when custom is selected.
        readonly float[] m_backup_driving_aids = new float[(int)VSDrivingAids.DrivingAid.Num];

        #endregion
    }

    public class Options_DrivingSettingsReturn : HandlerReturn
    {
        public Options_DrivingSettingsReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
