/*
 * Shows the multiplayer race settings as a vertical list. Each row has left and right
 * sub-controls: race length, tire wear and fuel, flags, stages and damage. Handlers drive it
 * through named messages registered in mach_init. InitializeButtons must be sent first because it
 * builds the rows that every other message addresses. Setters pick a row by its label text and
 * pick a value by a sub-control id that comes from the value's ToString. ShowMenu and HideMenu
 * play the animator transitions and record whether the closing transition is still needed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI;
using DORNEMEX.GameState;
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Popups.Multiplayer_AdjustSettings
{
    public class Multiplayer_AdjustSettings : AMachScreen
    {
        [SerializeField]
        private GameObject m_header_title;
        [SerializeField]
        private MachBasicVerticalListController m_settings_controller;

        /// <summary>
        /// Index 0 is the label for false and index 1 the label for true, which is how the bool
        /// setters index it.
        /// </summary>
        private string[] YESNO_LABELS = new string[] {"Disabled", "Enabled"};

        [SerializeField]
        private Animator m_anim;

        private bool m_allows_qualify_sessions;
        /// <summary>
        /// Set by show_menu and cleared by hide_menu, so a menu that is already hidden skips the
        /// base transition off.
        /// </summary>
        private bool m_needs_to_transition_out = true;

        // Private Methods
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

        private TrackSettingsConfig.RaceLengthType get_race_length(string id)
        {
            // Backs the GetRacePayloadById request. The requested type must match the payload
            // stored under that id.
            return m_settings_controller.GetPayloadById<TrackSettingsConfig.RaceLengthType>(id);
        }

        private TrackSettingsConfig.WearFactorType get_tire_wear(string id)
        {
            return m_settings_controller.GetPayloadById<TrackSettingsConfig.WearFactorType>(id);
        }

        private bool get_bool_option_by_id(string id)
        {
            return m_settings_controller.GetPayloadById<bool>(id);
        }

        /// <summary>
        /// Builds the rows in a fixed order, with each row's current value taken from the given
        /// settings, and selects the first row, Race Length.
        /// </summary>
        private void init_settings_controller(PartialTrackSettings trackSettings)
        {
            var data_elements = new List<MachVListSubDataElement>();

            var race_length_info = TrackSettingsConfig.GetAvailableRaceLengths();
            List<MachVListBasicControlNode> race_controls = new List<MachVListBasicControlNode>();
            // One node is made per available race length. Its id is the enum value's ToString, so
            // the node built below from the current length has an id matching one entry.
            for (int i = 0; i < race_length_info.Count; i++)
            {
                race_controls.Add(make_control_node(race_length_info[i]));
            }

            // This node is built only to get its id as the row's default selection; the same node
            // is reused for the wear row.
            MachVListBasicControlNode node = make_control_node(trackSettings.length);

            data_elements.Add(MachDataElementUtil.MakeVListSubDataElement("Race Length", race_controls, node.id));

            var wear_factor_info = TrackSettingsConfig.GetAvailableWearFactors();
            List<MachVListBasicControlNode> wear_controls = new List<MachVListBasicControlNode>();
            for (int i = 0; i < wear_factor_info.Count; i++)
            {
                wear_controls.Add(make_control_node(wear_factor_info[i]));
            }

            node = make_control_node(trackSettings.wear);

            data_elements.Add(MachDataElementUtil.MakeVListSubDataElement("Tire Wear / Fuel Consumption", wear_controls, node.id));

            // Any flag setting other than NO_FLAGS counts as enabled, and the default id is the
            // bool's ToString, "True" or "False".
            bool flags = (trackSettings.flag != TrackSettingsConfig.FlagSettingsType.NO_FLAGS);
            data_elements.Add(MachDataElementUtil.MakeVListSubDataElement("Flags Enabled", MachDataElementUtil.CreateBoolControlNodes(YESNO_LABELS), flags.ToString()));
            data_elements.Add(MachDataElementUtil.MakeVListSubDataElement("Stages Enabled", MachDataElementUtil.CreateBoolControlNodes(YESNO_LABELS), trackSettings.stage.ToString()));

            // The damage setting is reduced to a bool by MultiplayerUtil and shown with its own
            // labels instead of YESNO_LABELS.
            var damage = MultiplayerUtil.IsDamageEnabled(trackSettings.damage);
            data_elements.Add(MachDataElementUtil.MakeVListSubDataElement("Damage", MachDataElementUtil.CreateBoolControlNodes(MultiplayerUtil.DAMAGE_LABELS), damage.ToString()));

            string first_selection_id = data_elements[0].GetId();
            m_settings_controller.Initialize(data_elements, first_selection_id, m_anim_system);
        }

        // Setters
        private void set_tire_wear(TrackSettingsConfig.WearFactorType tire_wear)
        {
            // Builds a node from the value's info only to obtain its id. The row label must match
            // the one used in init_settings_controller exactly, or the wrong row, or none, is
            // addressed.
            MachVListBasicControlNode node = make_control_node(TrackSettingsConfig.GetWearFactorInfo(tire_wear));
            m_settings_controller.SetSubControlSelectedById("Tire Wear / Fuel Consumption", node.id);
        }

        private void set_race_length(TrackSettingsConfig.RaceLengthType race_length)
        {
            MachVListBasicControlNode node = make_control_node(TrackSettingsConfig.GetRaceLengthInfo(race_length));
            m_settings_controller.SetSubControlSelectedById("Race Length", node.id);
        }

        private void set_flag_option(bool is_enabled)
        {
            // Only the node's id is used, so the payload and label just need to produce the same
            // id as the row's bool nodes.
            MachVListBasicControlNode node = MachDataElementUtil.CreateControlNode(is_enabled, YESNO_LABELS[is_enabled ? 1 : 0]);
            m_settings_controller.SetSubControlSelectedById("Flags Enabled", node.id);
        }

        private void set_stage_option(bool is_enabled)
        {
            MachVListBasicControlNode node = MachDataElementUtil.CreateControlNode(is_enabled, YESNO_LABELS[is_enabled ? 1 : 0]);
            m_settings_controller.SetSubControlSelectedById("Stages Enabled", node.id);
        }

        private void set_damage_option(bool is_enabled)
        {
            MachVListBasicControlNode node = MachDataElementUtil.CreateControlNode(is_enabled, MultiplayerUtil.DAMAGE_LABELS[is_enabled ? 1 : 0]);
            m_settings_controller.SetSubControlSelectedById("Damage", node.id);
        }

        // Setters
        private void set_track_settings_header(string title)
        {
            m_settings_controller.SetTitle(title);
        }

        private void set_title_name(string title)
        {
            // Passing true also finds the text component on inactive children. The same title is
            // then given to the list header.
            m_header_title.GetComponentInChildren<TextMeshProUGUI>(true).text = title;
            set_track_settings_header(title);
        }

        private bool is_option_selectable(string id)
        {
            return m_settings_controller.GetIsSelectableById(id);
        }

        /// <summary>
        /// Disabling also makes the row unselectable so the selection cannot land on it.
        /// </summary>
        private void set_as_disabled(string id)
        {
            m_settings_controller.SetIsEnabledById(id, false);
            m_settings_controller.SetIsSelectableById(id, false);
        }

        private void set_as_enabled(string id)
        {
            m_settings_controller.SetIsEnabledById(id, true);
            m_settings_controller.SetIsSelectableById(id, true);
        }

        /// <summary>
        /// Making a row visible also re-enables it and makes it selectable, even if it had been
        /// disabled before it was hidden.
        /// </summary>
        private void set_as_visible(string id)
        {
            m_settings_controller.SetIsVisibleById(id, true);
            set_as_enabled(id);
        }

        private void set_as_hidden(string id)
        {
            // Hiding disables the row first, so a hidden row can never be selected.
            set_as_disabled(id);
            m_settings_controller.SetIsVisibleById(id, false);
        }

        protected override void mach_init()
        {
            // Register message actions
            m_msg_handler_registry.RegisterImmediateAction<PartialTrackSettings>("InitializeButtons", init_settings_controller);
            // The strings registered here are the message names that the driving handler sends;
            // the row ids those messages receive are the row labels.
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title_name);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("ShowMenu", show_menu);
            m_msg_handler_registry.RegisterAction("HideMenu", hide_menu);
            m_msg_handler_registry.RegisterImmediateAction<TrackSettingsConfig.WearFactorType>("SetTireWear", set_tire_wear);
            m_msg_handler_registry.RegisterImmediateAction<TrackSettingsConfig.RaceLengthType>("SetRaceLength", set_race_length);
            m_msg_handler_registry.RegisterImmediateAction<bool>("SetFlagOption", set_flag_option);
            m_msg_handler_registry.RegisterImmediateAction<bool>("SetStageOption", set_stage_option);
            m_msg_handler_registry.RegisterImmediateAction<bool>("SetDamageOption", set_damage_option);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsDisabled", set_as_disabled);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsEnabled", set_as_enabled);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsVisible", set_as_visible);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsHidden", set_as_hidden);
            m_msg_handler_registry.RegisterRequest<string, bool>("IsOptionSelectable", is_option_selectable);
            m_msg_handler_registry.RegisterRequest<string, TrackSettingsConfig.RaceLengthType>("GetRacePayloadById", get_race_length);
            m_msg_handler_registry.RegisterRequest<string, TrackSettingsConfig.WearFactorType>("GetWearPayloadById", get_tire_wear);
            m_msg_handler_registry.RegisterRequest<string, bool>("GetBoolPayloadById", get_bool_option_by_id);
        }

        private IEnumerator show_menu()
        {
            // Plays the animator's ScreenTransitionOn state, then the base transition on, and
            // marks that the screen will need to transition out.
            DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, "ScreenTransitionOn");
            yield return m_anim_system.PlayTransition(transition_off);
            yield return base.mach_transition_on();
            m_needs_to_transition_out = true;
        }

        private IEnumerator hide_menu()
        {
            // After the hide animation the base transition off is no longer needed, so
            // mach_transition_off will skip it.
            DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, "ScreenTransitionOff");
            yield return m_anim_system.PlayTransition(transition_off);
            m_needs_to_transition_out = false;
        }

        protected override IEnumerator mach_transition_off()
        {
            // When hide_menu has already played, closing the screen plays no animation.
            if (m_needs_to_transition_out)
            {
                yield return base.mach_transition_off();
            }
        }

        /// <summary>
        /// The node's id is the enum value's ToString, its label is the display text and its
        /// payload is the enum value. Ids therefore match for any two nodes built from the same
        /// value.
        /// </summary>
        public static MachVListBasicControlNode make_control_node<T>(TrackSettingsConfig.EnumStringPair<T> p)
        {
            var type = p.t;
            return new MachVListBasicControlNode(type.ToString(), p.displayText, p.t);
        }

        public static MachVListBasicControlNode make_control_node(TrackSettingsConfig.WearFactorType wear_factor)
        {
            // Looks up the info for a single wear value so a matching node id can be built from
            // just the enum.
            return make_control_node<TrackSettingsConfig.WearFactorType>(TrackSettingsConfig.GetWearFactorInfo(wear_factor));
        }

        public static MachVListBasicControlNode make_control_node(TrackSettingsConfig.RaceLengthType race_length)
        {
            return make_control_node<TrackSettingsConfig.RaceLengthType>(TrackSettingsConfig.GetRaceLengthInfo(race_length));
        }
    }

    /// <summary>
    /// Carries the accept flag and the lobby settings chosen on this screen back to whoever opened
    /// it.
    /// </summary>
    public class Multiplayer_AdjustSettingsReturn : HandlerReturn
    {
        public bool accept;
        public TrackSettingsConfig.WearFactorType lobbyWear;
        public TrackSettingsConfig.RaceLengthType lobbyLength;
        public TrackSettingsConfig.FlagSettingsType lobbyFlag;
        public TrackSettingsConfig.DamageSettings lobbyDamage;
        public bool lobbyStage;
        public Multiplayer_AdjustSettingsReturn(HandlerAction action_to_exit) : base(action_to_exit) { }
    }
}
