/*
 * Builds and runs a settings list with one driving-aid preset row, one percent row per driving
 * aid, two draft-effect rows and a block of AI rows, all driven by messages registered in
 * mach_init. "InitializeButtons" has to run first, because it creates m_id_to_aid, the rows and
 * help_dict, which later handlers address by id. The preset choice decides what happens to the aid
 * rows: under CUSTOM they are editable and their values are kept in m_backup_driving_aids, while
 * under any other preset they are locked and show that preset's table values. get_drivingsettings
 * reads the rows back into a DrivingSettings, and set_drivingsettings pushes one in.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Options_Common;
using UnityEngine;
using static DORNEMEX.GameState.Settings;
using static DORNEMEX.UI.Screens.Options_Common.Options_ScreenConsts;
using static DORNEMEX.UI.Screens.Options_DrivingSettings.Options_DrivingSettingsConstants;

#endregion

namespace DORNEMEX.UI.Screens.Options_DrivingSettings
{
    partial class Options_DrivingSettings
    {
        #region "Static Methods"

        /// <summary>
        /// When this is false, the "Mechanical Failures" row is hidden at init.
        /// </summary>
        static bool is_mechanical_failures_enabled()
        {
            return Policy.IsMechanicalFailuresPresentedAsUserFacingOption();
        }

        /// <summary>
        /// Aids for which this is true are hidden at init and skipped when
        /// update_driving_aids_enabled locks or unlocks rows.
        /// </summary>
        static bool is_driving_aid_disabled_by_policy(VSDrivingAids.DrivingAid d)
        {
            return VSDrivingAids.IsDrivingAidDisabledByPolicy(d);
        }

        /// <summary>
        /// The friendly name is used as the row id and as the key in both m_id_to_aid and
        /// help_dict, so those lookups have to agree with it.
        /// </summary>
        static string get_driving_aid_id(VSDrivingAids.DrivingAid d)
        {
            return VSDrivingAids.GetDrivingAidFriendlyName(d);
        }

        #endregion

        /// <summary>
        /// Moving up or down only changes which row is focused, not any value, so the help text is
        /// the only thing to refresh.
        /// </summary>
        private void select_up()
        {
            m_settings_controller.SelectUp();
            update_help_text();
        }

        private void select_down()
        {
            m_settings_controller.SelectDown();
            update_help_text();
        }

        /// <summary>
        /// Waits for the controller to finish the change, so the payload read afterwards is the new
        /// value.
        /// </summary>
        private IEnumerator select_left()
        {
            yield return m_settings_controller.SelectLeft();
            driving_aid_updates_and_backups();
        }

        private IEnumerator select_right()
        {
            yield return m_settings_controller.SelectRight();
            driving_aid_updates_and_backups();
        }

        /// <summary>
        /// Runs after every left or right change. If the row is "Preset", the aid rows are locked
        /// or unlocked again. If it is an aid row (only editable under CUSTOM), its new value is
        /// saved, so leaving CUSTOM and coming back restores it. Changes on other rows are ignored
        /// here.
        /// </summary>
        private void driving_aid_updates_and_backups()
        {
            var id = get_current_menu_selection();
            if (id == "Preset")
                update_driving_aids_enabled();
            else if (m_id_to_aid.ContainsKey(id))
            {
                // Don't update the values that belong to a Preset.
                //Preserve the selected values for the custom preset.
                var d = m_id_to_aid[id];
                // An aid row's payload is the float fraction that make_percent_control_node
                // stored, for example 0.35.
                m_backup_driving_aids[(int)d] = this.get_payload<float>(id);
            }
        }

        /// <summary>
        /// T is the type of payload the row's nodes were built with: float for aid rows and
        /// VSDrivingAids.Preset for "Preset".
        /// </summary>
        private T get_payload<T>(string id)      => m_settings_controller.GetPayloadById<T>(id);
        /// <summary>
        /// Serves the "GetPayloadById" request.
        /// </summary>
        private int get_int_payload_by_id(string id)
        {
            return m_settings_controller.GetPayloadById<int>(id);
        }
        /// <summary>
        /// Serves the "GetBoolPayloadById" request, which is used for bool rows such as "Draft
        /// Partners".
        /// </summary>
        private bool get_bool_payload_by_id(string id)
        {          
            return m_settings_controller.GetPayloadById<bool>(id);
        }

        /// <summary>
        /// Reads the current selection of every row into a new DrivingSettings, and serves the
        /// "GetDrivingSettings" request.
        /// </summary>
        private DrivingSettings get_drivingsettings()
        {
            DrivingSettings gs = new DrivingSettings();

            {
                Func<VSDrivingAids.DrivingAid, float> get_value;
                VSDrivingAids.Preset preset = this.get_payload<VSDrivingAids.Preset>("Preset");
                gs.drivingAidPreset = preset;

                // Under CUSTOM the values come from the aid rows. Otherwise they come from the
                // preset's table, so whatever the locked rows display is not read.
                if (preset == VSDrivingAids.Preset.CUSTOM)
                {
                    // Get scalars from their custom menu locations.
                    get_value = delegate (VSDrivingAids.DrivingAid d) {return this.get_payload<float>(get_driving_aid_id(d)); };
                }
                else
                {
                    // Get scalars from their preset values.
                    get_value = delegate(VSDrivingAids.DrivingAid d) {return VSDrivingAids.GetDrivingAid(preset, d); };
                }

                // Fills drivingAids by enum index, one entry per aid.
                VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d) { gs.drivingAids[(int)d] = get_value(d); });
            }

            // These ids have to match the ones given when init_settings_controller built the rows.
            gs.aiPackSpread      = this.get_payload<PhysType.AIPackSpread>("Skill Range");
            gs.aiStability       = this.get_payload<PhysType.AIStability>("Stability");
            gs.aiRecovery        = this.get_payload<PhysType.AIRecovery>("Recovery Skill");
            gs.aiStartingGridSpread = this.get_payload<PhysType.AIStartingGridSpread>("Starting Spread");
            gs.aiMechanicalFailures = this.get_payload<PhysType.AIMechanicalFailures>("Mechanical Failures");
            gs.aiFuelConsumption = this.get_payload<PhysType.AIFuelConsumption>("Fuel Consumption");
            gs.aiTireWear        = this.get_payload<PhysType.AITireWear>("Tire Wear Effect");
            gs.aiImpactForces    = this.get_payload<PhysType.PlayerCollisionRecoveryAid>("Impact Forces");
            gs.aiDraftPartnersEnabled = get_bool_payload_by_id("Draft Partners");
            gs.draftSuperSpeedway = this.get_payload<PhysType.DraftInfluenceFactor>("Super Speedways");
            gs.draftOther         = this.get_payload<PhysType.DraftInfluenceFactor>("Other Tracks");
            return gs;
        }

        /// <summary>
        /// Copies anchors, offsets, pivot, size and anchored position from src to dst, so dst takes
        /// src's layout. Rotation and scale are not copied.
        /// </summary>
        private static void copy_rect_xf(ref RectTransform dst, RectTransform src)
        {
            dst.anchoredPosition = src.anchoredPosition;
            dst.anchorMax = src.anchorMax;
            dst.anchorMin = src.anchorMin;
            dst.offsetMax = src.offsetMax;
            dst.offsetMin = src.offsetMin;
            dst.pivot = src.pivot;
            dst.sizeDelta = src.sizeDelta;
        }

        /// <summary>
        /// Makes the row both enabled and selectable, and leaves its visibility as it is.
        /// </summary>
        private void set_as_selectable(string id)
        {
            m_settings_controller.SetIsEnabledById(id, true);
            m_settings_controller.SetIsSelectableById(id, true);
        }

        private void set_as_not_selectable(string id)
        {
            m_settings_controller.SetIsEnabledById(id, false);
            m_settings_controller.SetIsSelectableById(id, false);
        }

        /// <summary>
        /// Syncs the aid rows with the selected preset. Switching to CUSTOM first restores every
        /// aid from the backup and then unlocks the rows. Switching to another preset locks each
        /// row and sets it to that preset's value for the aid. Aids disabled by policy are skipped
        /// by the lock loop, but the CUSTOM restore above still sets them.
        /// </summary>
        private void update_driving_aids_enabled()
        {
            var preset = this.get_payload<VSDrivingAids.Preset>("Preset");
            bool custom_preset = preset == VSDrivingAids.Preset.CUSTOM;

            if (custom_preset)
            {
                // Set all driving assists to what their values were when
                // custom was last selected.
                VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d)
                {
                    string id = get_driving_aid_id(d);
                    // Turns the stored fraction into the id of a percent node before selecting it.
                    m_settings_controller.SetSubControlSelectedById(id, DrivingSettings.ConvertPercentToPercentStep(m_backup_driving_aids[(int)d]));
                });
            }

            // Skip driving assists that are disabled by policy.
            for (VSDrivingAids.DrivingAid i = 0; i < VSDrivingAids.DrivingAid.Num; ++i)
            {
                // Rows disabled by policy are hidden at init, so they are left neither selectable
                // nor rewritten here.
                if (is_driving_aid_disabled_by_policy(i)) continue;
                string iname = get_driving_aid_id(i);

                if (custom_preset)
                {
                    // The level selectors are available if custom is selected.
                    set_as_selectable(iname);
                }
                else
                {
                    // Instead of just changing the selection in the data structure, change the menu text.
                    // This is a little less code than preserving selection ids for the latter case.

                    // The level selectors are displayed, but not selectable in non-custom cases
                    // because the set values are read only.

                    set_as_not_selectable(iname);
                    // Sets the display from the preset table rather than from the backup, so the
                    // user's CUSTOM values stay in the backup untouched.
                    m_settings_controller.SetSubControlSelectedById(iname, 
                        DrivingSettings.ConvertPercentToPercentStep(VSDrivingAids.GetDrivingAid(preset, i)));
                }
            }
        }

        /// <summary>
        /// Seeds the backup from the CUSTOM preset's table. Called at init, it sets the values
        /// shown the first time CUSTOM is chosen, unless set_drivingsettings replaces them.
        /// </summary>
        private void backup_custom_driver_aid_values()
        {
            VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d)
            {
                m_backup_driving_aids[(int)d] = VSDrivingAids.GetDrivingAid(VSDrivingAids.Preset.CUSTOM, d);
            });
        }

        /// <summary>
        /// Seeds the backup from given settings, whatever their preset.
        /// </summary>
        private void backup_custom_driver_aid_values(DrivingSettings gs)
        {
            VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d)
            {
                m_backup_driving_aids[(int)d] = gs.drivingAids[(int)d];
            });
        }

        /// <summary>
        /// Handles "InitializeButtons". It builds the aid map, then the rows in display order, then
        /// hands them to the controller, then locks, unlocks and hides rows, and then fills
        /// help_dict. Rows can only be addressed by id after Initialize, so that order is needed.
        /// </summary>
        private void init_settings_controller()
        {
            m_id_to_aid = new Dictionary<string, VSDrivingAids.DrivingAid>();
            VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d) { m_id_to_aid.Add(get_driving_aid_id(d), d); });

            var gs = GSProxy.playerState.GetSettingsData();

            String current_index = "";

            var vec = new List<MachVListSubDataElement>();

            #region "Driving Aids"

            // A category header, which has no help entry, so the help panel stays off on it.
            vec.Add((MachVListSubDataElement)MachDataElementUtil.MakeVListCategory("Driving Aids"));

            // Preset
            {
                var control_nodes = new List<MachVListBasicControlNode>();
                // One node per preset from 0 up to Num. Each node's id is the preset's friendly
                // name, so the initial selection here is given as the selected preset's friendly
                // name.
                for (int i = 0; i < (int)VSDrivingAids.Preset.Num; ++i) control_nodes.Add(make_driving_aid_preset_control_node((VSDrivingAids.Preset)i));
                vec.Add(MachDataElementUtil.MakeVListSubDataElement("Preset", control_nodes, VSDrivingAids.GetPresetFriendlyName(VSDrivingAids.GetSelectedPreset())));
            }

            // Driving Aids
            {
                // The 21 nodes cover 0.00 to 1.00 in steps of 0.05, with ids "0", "5" up to "100".
                // All aid rows created just below share this one list, and each starts at the
                // value from the currently selected preset's table.
                var driving_aid_control_nodes = new List<MachVListBasicControlNode>();
                //this is the potential choices that appear in the element. First, fill it with the avaliable percentage.
                for (int i = 0; i < 21; i++)
                    driving_aid_control_nodes.Add(make_percent_control_node(i * 0.05f));

                //Individual element now starts creation. This is for sliders like handling, 
                for (var t = VSDrivingAids.DrivingAid.DrivingAssist; t < VSDrivingAids.DrivingAid.Num; ++t)
                    vec.Add(MachDataElementUtil.MakeVListSubDataElement(get_driving_aid_id(t), driving_aid_control_nodes,
                        DrivingSettings.ConvertPercentToPercentStep(VSDrivingAids.GetDrivingAid(VSDrivingAids.GetSelectedPreset(), t))));

                // Fill the backup not assigned/used normally
                backup_custom_driver_aid_values();
            }
            #endregion

            // Draft Effect.
            vec.Add((MachVListSubDataElement)MachDataElementUtil.MakeVListCategory("Draft Effect"));
            // The initial selection is the setting's enum name from ToString, which is the same
            // form set_driving_aids uses later.
            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Super Speedways", MachDataElementUtil.CreateControlNodes(typeof(PhysType.DraftInfluenceFactor), DRAFT_EFFECT_LABELS), gs.draftFactorSuperSpeedway.ToString() ));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Other Tracks", MachDataElementUtil.CreateControlNodes(typeof(PhysType.DraftInfluenceFactor), DRAFT_EFFECT_LABELS), gs.draftFactorOther.ToString() ));

            #region "AI Settings"

            // AI.
            vec.Add((MachVListSubDataElement)MachDataElementUtil.MakeVListCategory("AI Settings"));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Skill Range",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIPackSpread), SKILL_RANGE_LABELS), gs.aiPackSpread.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Stability",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIStability), STABILITY_LABELS),
                gs.aiStability.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Recovery Skill",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIRecovery), RECOVERY_LABELS),
                gs.aiRecovery.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Starting Spread",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIStartingGridSpread), STARTING_GRID_SPREAD_LABELS),
                gs.aiStartingGridSpread.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Mechanical Failures",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIMechanicalFailures), MECHANICAL_FAILURES_LABELS),
                gs.aiMechanicalFailures.ToString()));
            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Tire Wear Effect",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AITireWear), WEAR_LABELS),
                gs.aiTireWear.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Fuel Consumption",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.AIFuelConsumption), FUEL_LABELS),
                gs.aiFuelConsumption.ToString()));

            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Impact Forces",
                MachDataElementUtil.CreateControlNodes(typeof(PhysType.PlayerCollisionRecoveryAid), IMPACT_FORCES_LABELS),
                gs.playerCollisionRecoveryAid.ToString()));

            // Bool rows are selected by the bool's ToString, "True" or "False".
            vec.Add(MachDataElementUtil.MakeVListSubDataElement("Draft Partners",
                MachDataElementUtil.CreateBoolControlNodes(ENABLED_LABELS, true),
                gs.enableDraftBuddies.ToString()));

            #endregion

            {
                // Initialize.
                //Save the V slot to select
                current_index = ((IMachMenuButtonDisplayable)vec[1]).GetId();
                // vec[0] is the "Driving Aids" header, so vec[1] (the "Preset" row) gets the
                // initial focus.
                m_settings_controller.Initialize(vec, current_index, m_anim_system);
                // Update Driving Aids.
                update_driving_aids_enabled();
                {
                    // Hide driving aids and the mechanical failures option if policy dictates.
                    for (var t = VSDrivingAids.DrivingAid.DrivingAssist; t < VSDrivingAids.DrivingAid.Num; ++t)
                    {
                        // Hidden rows are also disabled and not selectable, so navigation skips
                        // them.
                        if (is_driving_aid_disabled_by_policy(t))
                        {
                            string id = get_driving_aid_id(t);
                            set_as_hidden(id);
                        }
                    }
                    // This row is hidden only when the policy check fails.
                    if (!is_mechanical_failures_enabled())
                    {
                        set_as_hidden("Mechanical Failures");
                    }
                }
            }

            // The keys have to equal the row ids. A row with no entry, such as a category, turns
            // the help panel off.
            help_dict.Add("Preset", m_driving_aid_preset_help);

            help_dict.Add("Skill Range", m_skill_range_help);

            help_dict.Add("Stability", m_stability_help);
            help_dict.Add("Recovery Skill", m_recovery_help);
            help_dict.Add("Starting Spread", m_starting_grid_spread_help);
            help_dict.Add("Mechanical Failures", m_mechanical_failures_help);
            help_dict.Add("Tire Wear Effect", m_ai_tire_wear_help);
            help_dict.Add("Fuel Consumption", m_ai_fuel_consumption_help);

            help_dict.Add("Impact Forces", m_ai_impact_forces_help);
            help_dict.Add("Draft Partners", m_ai_draft_partners);
            help_dict.Add("Super Speedways", m_draft_factor_ss_help);
            help_dict.Add("Other Tracks", m_draft_factor_other_help);

            // Aid help is keyed by friendly name, the same id the aid rows use.
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.DrivingAssist), m_driving_assist_help);
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.StabilityHelp), m_stability_help_help);
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.SteeringHelp), m_steering_help_help);
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.OffThrottleOversteer), m_off_throttle_oversteer_help);
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.BrakeOversteer), m_brake_oversteer_help);
            help_dict.Add(get_driving_aid_id(VSDrivingAids.DrivingAid.WallAvoidance), m_wall_avoidance_help);

            // Shows the help for the "Preset" row, which has the initial focus.
            update_help_text();
        }

        /// <summary>
        /// Runs on "SetDrivingSettings"; the backup comes before the rows are set, since with CUSTOM
        /// the aid rows are set from it, and so CUSTOM later restores these incoming values.
        /// </summary>
        private void set_drivingsettings(DrivingSettings gs)
        {
            backup_custom_driver_aid_values(gs);

            // After the aid rows are set, the call at the end of set_driving_aids restores them
            // from the backup just filled, so the values stay the same.
            set_driving_aids(gs);
        }

        /// <summary>
        /// Sets every row from gs. Under a non-CUSTOM preset only "Preset" is set here, and the
        /// closing update_driving_aids_enabled writes that preset's values into the locked aid
        /// rows.
        /// </summary>
        private void set_driving_aids(DrivingSettings gs)
        {
            // The node is built only for its id, which is the preset's friendly name.
            var preset = make_driving_aid_preset_control_node(gs.drivingAidPreset);
            m_settings_controller.SetSubControlSelectedById("Preset", preset.id);
            if (gs.drivingAidPreset == VSDrivingAids.Preset.CUSTOM)
            {
                VSDrivingAids.ForEachDrivingAid(delegate(VSDrivingAids.DrivingAid d)
                {
                    string id = get_driving_aid_id(d);
                    // The node is built only for its id: for example 0.35 gives "35".
                    string value = make_percent_control_node(gs.drivingAids[(int)d]).id;
                    m_settings_controller.SetSubControlSelectedById(id, value);
                });
            }

            m_settings_controller.SetSubControlSelectedById("Skill Range", gs.aiPackSpread.ToString());

            m_settings_controller.SetSubControlSelectedById("Stability", gs.aiStability.ToString());
            m_settings_controller.SetSubControlSelectedById("Recovery Skill", gs.aiRecovery.ToString());
            m_settings_controller.SetSubControlSelectedById("Starting Spread", gs.aiStartingGridSpread.ToString());
            m_settings_controller.SetSubControlSelectedById("Mechanical Failures", gs.aiMechanicalFailures.ToString());
            m_settings_controller.SetSubControlSelectedById("Tire Wear Effect", gs.aiTireWear.ToString());
            m_settings_controller.SetSubControlSelectedById("Fuel Consumption", gs.aiFuelConsumption.ToString());

            m_settings_controller.SetSubControlSelectedById("Impact Forces", gs.aiImpactForces.ToString() );
            m_settings_controller.SetSubControlSelectedById("Draft Partners", gs.aiDraftPartnersEnabled.ToString() );
            m_settings_controller.SetSubControlSelectedById("Super Speedways", gs.draftSuperSpeedway.ToString() );
            m_settings_controller.SetSubControlSelectedById("Other Tracks", gs.draftOther.ToString() );

            // Locks or unlocks the aid rows to suit the new preset.
            update_driving_aids_enabled();
        }

        /// <summary>
        /// Serves the "IsOptionSelectable" request.
        /// </summary>
        private bool is_option_selectable(string id)
        {
            return m_settings_controller.GetIsSelectableById(id);
        }

        /// <summary>
        /// Does the same as set_as_not_selectable, and is exposed as "SetOptionAsDisabled".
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
        /// Makes the row visible first and then enabled and selectable. set_as_hidden does the
        /// reverse.
        /// </summary>
        private void set_as_visible(string id)
        {
            m_settings_controller.SetIsVisibleById(id, true);
            set_as_enabled(id);
        }

        private void set_as_hidden(string id)
        {
            set_as_disabled(id);
            m_settings_controller.SetIsVisibleById(id, false);
        }

        private string get_current_menu_selection()
        {
            return m_settings_controller.GetCurrentSelectedID();
        }

        #region Button Prompt Methods

        /// <summary>
        /// Of the three prompts, only the accept prompt is checked for null.
        /// </summary>
        private void show_accept_button(bool show)
        {
            if (m_accept_button != null)
            {
                m_accept_button.gameObject.SetActive(show);
            }
        }
        private void show_back_button(bool show)
        {
            m_back_button.gameObject.SetActive(show);
        }

        private void show_default_button(bool show)
        {
            m_default_button.gameObject.SetActive(show);
        }

        /// <summary>
        /// The prompt text is built from the Experience member's name: a member named X gives
        /// "Reset to X Preset Defaults". A value that is not a named member makes Enum.GetName
        /// return null, which leaves an empty gap in the text.
        /// </summary>
        private void set_defalut_button(Experience preset_selected)
        {
            //Get preset level
            string preset = Enum.GetName(typeof(Experience),preset_selected); 
            m_default_button.SetButtonPromptText("Reset to " + preset + " Preset Defaults");
        }
        #endregion

        /// <summary>
        /// The panel turns on only when the focused id has an entry. The "About" title with the id
        /// is used only when that entry is non-empty.
        /// </summary>
        private void update_help_text()
        {
            var id = get_current_menu_selection();

            string help;
            bool help_exists = help_dict.TryGetValue(id, out help);

            m_help_text.SetDisplay(help_exists,
                string.IsNullOrEmpty(help) ? string.Empty : "About <style=\"Accent\">" + id + "</style>",
                help, m_anim_system);
        }

        /// <summary>
        /// Immediate actions take plain methods. RegisterAction takes the IEnumerator methods,
        /// which run as coroutines. Requests return a value to the sender.
        /// </summary>
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction("InitializeButtons", init_settings_controller);

            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);
            
            m_msg_handler_registry.RegisterAction("ShowMenu", show_menu);
            m_msg_handler_registry.RegisterAction("HideMenu", hide_menu);

            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsDisabled", set_as_disabled);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsEnabled", set_as_enabled);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsVisible", set_as_visible);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsHidden", set_as_hidden);

            
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowAcceptButton", show_accept_button);      
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowBackButton", show_back_button);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowDefaultButton", show_default_button);
            m_msg_handler_registry.RegisterImmediateAction<Experience>("SetDefaultButton", set_defalut_button);

            m_msg_handler_registry.RegisterImmediateAction<DrivingSettings>("SetDrivingSettings", set_drivingsettings);

            // The delegate is bound to the controller instance assigned when mach_init runs.
            m_msg_handler_registry.RegisterImmediateAction("UpdateScrollWindow", m_settings_controller.ResetScrollWindow);
            m_msg_handler_registry.RegisterRequest<string, bool>("IsOptionSelectable", is_option_selectable);
            m_msg_handler_registry.RegisterRequest<string,int>("GetPayloadById", get_int_payload_by_id);
            m_msg_handler_registry.RegisterRequest<string, bool>("GetBoolPayloadById", get_bool_payload_by_id);
            m_msg_handler_registry.RegisterRequest<DrivingSettings>("GetDrivingSettings", get_drivingsettings);
        }

        /// <summary>
        /// Setting the flag after TransitionOn completes marks the list as needing a transition off
        /// again.
        /// </summary>
        private IEnumerator show_menu()
        {
            yield return mach_transition_on();
            m_needs_to_transition_out = true;
        }
        /// <summary>
        /// Clearing the flag stops a following mach_transition_off from running the list's
        /// TransitionOff a second time.
        /// </summary>
        private IEnumerator hide_menu()
        {
            yield return mach_transition_off();
            m_needs_to_transition_out = false;
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return m_settings_controller.TransitionOn();
        }

        /// <summary>
        /// Gathers the transitions that still need to run and yields each in turn. Each nested
        /// coroutine finishes before the next one starts.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            var vec = new List<IEnumerator>();
            if (m_needs_to_transition_out)
                vec.Add(m_settings_controller.TransitionOff());

            //Add more here if needed.
            //Add all to array so we can yield them all at once to make sure they all finish.
            var coroutine_array = vec.ToArray();

            foreach (var coroutine in coroutine_array)
            {
                yield return coroutine;
            }
            yield break;
        }

        /// <summary>
        /// The friendly name is both id and label, and the enum is the payload, so get_payload with
        /// VSDrivingAids.Preset on "Preset" returns it.
        /// </summary>
        public static MachVListBasicControlNode make_driving_aid_preset_control_node(VSDrivingAids.Preset preset)
        {
            string name = VSDrivingAids.GetPresetFriendlyName(preset);
            return new MachVListBasicControlNode(name, name, preset);
        }

        /// <summary>
        /// The payload keeps the raw fraction, and only the id is rounded: 0.15f gives the id "15".
        /// </summary>
        public static MachVListBasicControlNode make_percent_control_node(float percent)
        {
            // Rounded, since a value like 0.15f times 100 does not print as a whole number.
            String id = Mathf.RoundToInt(percent * 100f).ToString();
            return new MachVListBasicControlNode(id, id, percent);
        }
    }
}
