/*
 * Drives a settings list screen that lets the player choose difficulty, damage, race length, wear,
 * flags, stages, qualifying sessions and a car shake slider, each held as a row in one vertical
 * list controller under a fixed string id. mach_init must run first: it creates the slider helper
 * and registers the named messages that other screens send to build the list
 * ("InitializeButtons"), move the cursor, push values in, read values back and show or hide the
 * screen. init_settings_controller fills the rows from the saved player settings, the track
 * settings and the settings addendum, then fills the help text table keyed by the same ids.
 * Setters select an option by recomputing the node id the builders gave it, and get_gamesettings
 * reads every row's current payload back into one GameSettings value.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using static DORNEMEX.GameState.Settings;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using TMPro;

using TrackAIFactorType = DORNEMEX.TrackSettingsConfig.AIFactorType;
using TrackWearFactorType = DORNEMEX.TrackSettingsConfig.WearFactorType;
using TrackRaceLengthType = DORNEMEX.TrackSettingsConfig.RaceLengthType;
using TrackDamageType = DORNEMEX.TrackSettingsConfig.DamageSettings;
using TrackFlagType = DORNEMEX.TrackSettingsConfig.FlagSettingsType;
using TrackPlayerTireWear = PhysType.PlayerTireWear;
using TrackPlayerTireWearGripFalloff = PhysType.PlayerTireWearGripFalloff;
using TrackStageType = DORNEMEX.TrackSettingsConfig.EnableStagesType;

using Debug = UnityEngine.Debug;

namespace DORNEMEX.UI.Screens.Options_MachAdjustSettings
{

/// <summary>
/// Screen component that owns the settings list and answers the messages registered in mach_init;
/// every row is addressed by the same string id in building, setting, reading and help lookup, so
/// renaming an id means changing all of these places together.
/// </summary>
public class Options_MachAdjustSettings: AMachScreen
{

    #region Data_Members
    /// <summary>
    /// Holds every settings row; all reads and writes in this class go through it by row id.
    /// </summary>
    [SerializeField] MachBasicVerticalListController m_settings_controller;
    [SerializeField] GameObject m_button_prompt_controller;
    [SerializeField] MUI_ButtonPrompt m_accept_button;
    [SerializeField] MUI_ButtonPrompt m_back_button;
    [SerializeField] MUI_ButtonPrompt m_default_button;

    /// <summary>
    /// The m_standalone fields are used only when the screen is told it runs in standalone context,
    /// and each is null-checked there, so a scene may leave any of them unassigned.
    /// </summary>
    [SerializeField] RectTransform m_standalone_parent;
    [SerializeField] RectTransform m_standalone_rect_xf;
    [SerializeField] Image m_standalone_bg;
    [SerializeField] GameObject m_standalone_title_bar;
    [SerializeField] HelpText m_help_text;


    /// <summary>
    /// Help texts set in the inspector; init_settings_controller maps each one to its row id in
    /// help_dict, and the career variant of the AI text replaces the normal one in career mode.
    /// </summary>
    [SerializeField, TextArea] string m_ai_factor_help;
    [SerializeField, TextArea] string m_career_ai_factor_help;
    [SerializeField, TextArea] string m_ai_custom_help;
    [SerializeField, TextArea] string m_difficulty_preset_help;
    [SerializeField, TextArea] string m_damage_help;
    [SerializeField, TextArea] string m_tire_wear_help;
    [SerializeField, TextArea] string m_player_wear_help;
    [SerializeField, TextArea] string m_player_grip_help;
    [SerializeField, TextArea] string m_race_length_help;
    [SerializeField, TextArea] string m_flag_help;
    [SerializeField, TextArea] string m_transmission_help;
    [SerializeField, TextArea] string m_antilock_brakes_help;
    [SerializeField, TextArea] string m_split_screen_help;
    [SerializeField, TextArea] string m_championship_mode_help;
    [SerializeField, TextArea] string m_career_mode_help;
    [SerializeField, TextArea] string m_qualify_settings_help;
    [SerializeField, TextArea] string m_enable_stages_help;
    [SerializeField, TextArea] string m_carhat_help;
    [SerializeField, TextArea] string m_shake_amt_help;

    /// <summary>
    /// Row id and shown label of the AI factor row; get_gamesettings and set_ai_factor look the row
    /// up by this same string.
    /// </summary>
    private const string AI_FACTOR_LABEL = "AI Difficulty";
    private const string CAREER_AI_FACTOR_LABEL = "Career AI Difficulty";
    /// <summary>
    /// Shown label of the custom difficulty row only; the row id stays "Custom Difficulty".
    /// </summary>
    private const string AI_CUSTOM_LABEL = "    Custom Difficulty";

    private const string STANDALONE_TITLE = "SETTINGS";

    /// <summary>
    /// True after the screen has transitioned on and false after hide_menu has taken it off;
    /// mach_transition_off checks it so the list is not animated out a second time.
    /// </summary>
    private bool m_needs_to_transition_out = true;

    /// <summary>
    /// Null until mach_init creates it, so init_settings_controller, get_gamesettings and
    /// set_shake_amt only work after mach_init.
    /// </summary>
    private SliderHelper m_sh = null;

    /// <summary>
    /// Maps row ids to help text; rows without an entry get no help panel in update_help_text.
    /// </summary>
    LiteDictionary<string, string> help_dict = new LiteDictionary<string, string>();
    #endregion

    // Internal Functions
    #region Handlers
    void select_up()
    {
        // The cursor moves first so that update_help_text reads the newly selected row.
        m_settings_controller.SelectUp();
        update_help_text();
    }

    void select_down()
    {
        m_settings_controller.SelectDown();
        update_help_text();
    }

    IEnumerator select_left()
    {
        // Waits for the controller's left/right change to finish before refreshing help, so the
        // medal line from get_extra_text reflects the new Custom Difficulty value.
        yield return m_settings_controller.SelectLeft();
        update_help_text();
    }

    IEnumerator select_right()
    {
        yield return m_settings_controller.SelectRight();
        update_help_text();
    }
    #endregion

    /// <summary>
    /// Returns the payload of the option currently chosen in the row with this id, typed by the
    /// caller; the type must match what the row's nodes carry.
    /// </summary>
    T get_payload<T>( string id )
    {
        return (T)m_settings_controller.GetPayloadById<T>( id );
    }

    /// <summary>
    /// Backs the "GetPayloadById" request, which therefore only serves rows whose payloads are
    /// ints.
    /// </summary>
    int get_int_payload_by_id( string id )
    {
        return m_settings_controller.GetPayloadById<int>( id );
    }

    bool get_bool_payload_by_id(string id)
    {
        return m_settings_controller.GetPayloadById<bool>(id);
    }

    TrackRaceLengthType get_race_length( string id )
    {
        return (TrackRaceLengthType)m_settings_controller.GetPayloadById<TrackRaceLengthType>( id );
    }

    TrackWearFactorType get_tire_wear( string id )
    {
        return (TrackWearFactorType)m_settings_controller.GetPayloadById<TrackWearFactorType>( id );
    }

    TrackPlayerTireWear get_player_wear(string id)
    {
        return (TrackPlayerTireWear)m_settings_controller.GetPayloadById<TrackPlayerTireWear>(id);
    }
    TrackPlayerTireWearGripFalloff get_player_grip(string id)
    {
        return (TrackPlayerTireWearGripFalloff)m_settings_controller.GetPayloadById<TrackPlayerTireWearGripFalloff>(id);
    }

    TrackFlagType get_flags( string id )
    {
        return (TrackFlagType)m_settings_controller.GetPayloadById<TrackFlagType>( id );
    }

    TrackStageType get_enable_stages(string id)
    {
        return (TrackStageType)m_settings_controller.GetPayloadById<TrackStageType>(id);
    }

    /// <summary>
    /// Reads the value chosen in the custom difficulty row, used by get_extra_text for the medal
    /// level.
    /// </summary>
    int get_ai_custom()
    {

        return get_int_payload_by_id( "Custom Difficulty" );
    }

    Experience get_difficulty_preset()
    {
        return m_settings_controller.GetPayloadById<Experience>( "Difficulty Preset" );
    }

    TrackSettingsConfig.DamageSettings get_damage( string id )
    {
        return (TrackSettingsConfig.DamageSettings)m_settings_controller.GetPayloadById<TrackSettingsConfig.DamageSettings>( id );
    }

    TrackAIFactorType get_ai_factor( string id )
    {
        return (TrackAIFactorType)m_settings_controller.GetPayloadById<TrackAIFactorType>( id );
    }

    PQRSetting get_mode_setting(string id)
    {
        return (PQRSetting)m_settings_controller.GetPayloadById<PQRSetting>(id);
    }

    /// <summary>
    /// Builds a fresh GameSettings from the rows' current choices, one row per field; it answers
    /// the "GetGameSettings" request.
    /// </summary>
    GameSettings get_gamesettings()
    {
        GameSettings gs = new GameSettings();

        gs.experience =
            get_payload<Experience>( "Difficulty Preset" );
        gs.damage =
            get_payload<TrackSettingsConfig.DamageSettings>( "Damage" );
        gs.racePQR =
            get_payload<PQRSetting>( "Quick Race Qualify Setting" );
        gs.championshipPQR =
            get_payload<PQRSetting>( "Championship Mode Qualify Setting" );
        gs.careerPQR =
            get_payload<PQRSetting>("Career Mode Qualify Setting");
        gs.carHats =
            get_payload<CarHatSetting>("Car Identifiers");
        gs.automaticTransmission =
            get_payload<bool>( "Transmission" );
        gs.absBraking =
            get_payload<PhysType.ABSBraking>( "Brake Smoothing" );
        gs.raceLength =
            get_payload<TrackRaceLengthType>( "Race Length" );
        gs.wearFactor =
            get_payload<TrackWearFactorType>( "Tire Wear / Fuel Consumption" );
        gs.playerTireWear =
            get_payload<TrackPlayerTireWear>( "Player Tire Wear Rate" );
        gs.playerGrip =
            get_payload<TrackPlayerTireWearGripFalloff>( "Player Tire Grip Falloff" );
        gs.flagSettings =
            get_payload<TrackFlagType>( "Flags" );
        gs.stages =
            get_payload<TrackStageType>( "Stages" );
        gs.aiFactor =
            get_payload<TrackAIFactorType>( AI_FACTOR_LABEL );
        // The custom row's value counts only when the factor is CUSTOM; for any other factor the
        // fixed value from that factor's info is used, whatever the custom row shows.
        if (gs.aiFactor == TrackAIFactorType.CUSTOM)
        {
            gs.customAI =
                get_payload<int>( "Custom Difficulty" );
        }
        else
        {
            gs.customAI = TrackSettingsConfig.GetAIFactorInfo(gs.aiFactor).value;
        }

		// The shake slider is read through the helper, which knows how the slider row stores its
		// value.
		gs.shakeAmt =
			m_sh.GetValFromController (m_settings_controller, "Car Shake Effect");

        return gs;
    }
    
    #region Machine Handlers
    /// <summary>
    /// Copies the layout fields of a template RectTransform onto another; the caller reparents
    /// first, so the copied anchors and offsets are taken relative to the new parent.
    /// </summary>
    static void copy_rect_xf( ref RectTransform dst, RectTransform src )
    {
        dst.anchoredPosition = src.anchoredPosition;
        dst.anchorMax        = src.anchorMax;
        dst.anchorMin        = src.anchorMin;
        dst.offsetMax        = src.offsetMax;
        dst.offsetMin        = src.offsetMin;
        dst.pivot            = src.pivot;
        dst.sizeDelta        = src.sizeDelta;
    }

    /// <summary>
    /// Switches between standalone and tabbed presentation; only the standalone branch reparents
    /// the list, and the tabbed branch just hides the background and title bar.
    /// </summary>
    void set_screen_context( SettingsScreenContext ctxt )
    {
        switch( ctxt )
        {
        case SettingsScreenContext.STANDALONE:
            if( m_standalone_rect_xf != null )
            {
                var mym_rect_xf = m_settings_controller.GetComponent<RectTransform>();
                // Reparenting happens before the copy so the template's anchors apply inside the
                // standalone parent.
                mym_rect_xf.SetParent( m_standalone_parent );
                copy_rect_xf( ref mym_rect_xf, m_standalone_rect_xf );
            }
            if( m_standalone_bg != null )
            {
                m_standalone_bg.enabled = true;
            }
            if( m_standalone_title_bar != null )
            {
                m_standalone_title_bar.SetActive( true );
                // The title text is optional; if the title bar has no text child the bar is still
                // shown without a title.
                var t = m_standalone_title_bar.GetComponentInChildren<TextMeshProUGUI>();
                if( t != null )
                {
                    t.text = STANDALONE_TITLE;
                }
            }
            break;
        case SettingsScreenContext.TABBED_INTERFACE:
            if( m_standalone_bg != null )
            {
                m_standalone_bg.enabled = false;
            }
            if( m_standalone_title_bar != null )
            {
                m_standalone_title_bar.SetActive( false );
            }
            break;
        }
    }

    /// <summary>
    /// Maps a fraction in 0.05 steps to a whole percent string: 0.35 matches i = 7 and gives "35",
    /// 1.0 matches i = 20 and gives "100"; any value not within Mathf.Approximately of a step, such
    /// as 0.33, falls through to "0".
    /// </summary>
    private string convert_percent_to_percent_step( float percent )
    {
        for( int i = 0; i < 21; i++ )
        {
            if( Mathf.Approximately( i * 0.05f, percent ) )
            {
                return ( i * 5 ).ToString();
            }
        }
        return "0";
    }

    

    /// <summary>
    /// Builds every row in display order and hands them to the controller, using saved values as
    /// the initial selections; it runs when the "InitializeButtons" message arrives, after
    /// mach_init has created m_sh.
    /// </summary>
    void init_settings_controller( ButtonInitializationSettings buttonSettings )
    {
        var items = new List<MachVListSubDataElement>();
        // Player settings supply the preset, transmission, braking and qualifying rows; track
        // settings supply the race rows; the addendum supplies the shake amount.
        Settings.Data player_settings = GSProxy.playerState.GetSettingsData();
        TrackSettings.Data track_settings = GSProxy.gameState.GetTrackSettingsData();
        SettingsAddenda.Patch1Data sa = GSProxy.playerState.GetSettingsAddenda().GetSettingsAddendum1Data();

        // Row ids of enum rows are the enum member names, so the saved value's ToString is the id
        // of the option to preselect.
        items.Add( MachDataElementUtil.MakeVListSubDataElement( "Difficulty Preset", "Difficulty Preset", create_difficulty_nodes(), player_settings.experience.ToString() ) );
        // The default button text follows the saved preset from the start.
        set_defalut_button( player_settings.experience );

        items.Add( MachDataElementUtil.MakeVListCategory( "ALL MODES" ) );
        // Only the first per-player entry feeds the transmission and braking rows.
        PerPlayerSettings ps = player_settings.perPlayerSettings[0];

        items.Add( MachDataElementUtil.MakeVListSubDataElement( "Transmission",
            MachDataElementUtil.CreateBoolControlNodes( Options_MachAdjustSettingsConstants.TRANSMISSION_LABELS, true ),
            ps.automaticTransmission.ToString() ) );

        items.Add( MachDataElementUtil.MakeVListSubDataElement( "Brake Smoothing",
            MachDataElementUtil.CreateControlNodes( typeof( PhysType.ABSBraking ), Options_MachAdjustSettingsConstants.ANTILOCK_BRAKES_LABELS ),
            ps.absBraking.ToString() ) );

        // Car identifier nodes use the enum name as id, which set_carhats relies on when it
        // selects by carhats.ToString().
        List<MachVListBasicControlNode> carhat_nodes = new List<MachVListBasicControlNode>();
        carhat_nodes.Add(make_control_node(DORNEMEX.GameState.Settings.CarHatSetting.OFF, Options_MachAdjustSettingsConstants.CARHAT_LABEL_OFF));
        carhat_nodes.Add(make_control_node(DORNEMEX.GameState.Settings.CarHatSetting.SIMPLE, Options_MachAdjustSettingsConstants.CARHAT_LABEL_SIMPLE));

        items.Add(MachDataElementUtil.MakeVListSubDataElement("Car Identifiers", carhat_nodes, null));

        // The slider row is created empty here; its value is set after Initialize, once the
        // controller holds the row.
        items.Add( m_sh.MakeSlider( "Car Shake Effect" ) );

        items.Add( MachDataElementUtil.MakeVListCategory( "RACE SETTINGS" ) );

        // AI Factor
        {
            var ai_factor_nodes = new List<MachVListBasicControlNode>();

            var ai_factors = TrackSettingsConfig.GetAvailableAIFactors();
            for( int i = 0; i < ai_factors.Count; i++ )
            {
                bool add_node = true;
                // Career mode leaves CUSTOM out of the AI factor choices.
                if (GSProxy.IsCareerMode() && ai_factors[i].t == TrackSettingsConfig.AIFactorType.CUSTOM)
                {
                    add_node = false;
                }

                if (add_node)
                {
                    ai_factor_nodes.Add(make_control_node(ai_factors[i]));
                }
            }

            // A temporary node is built only to get the id of the saved factor's option.
            var ai_factor_node =
                make_control_node( track_settings.aiFactor );
            items.Add( MachDataElementUtil.MakeVListSubDataElement( AI_FACTOR_LABEL,
                AI_FACTOR_LABEL,
                ai_factor_nodes, ai_factor_node.id ) );
        }

        // AI Level
        {
            // The saved custom level's string form is used as the id of the option to preselect.
            string ai_level = track_settings.custom_ai.ToString();
            var ai_custom_nodes = MachDataElementUtil.CreateControlNodes<int>( Options_MachAdjustSettingsConstants.AI_CUSTOM_PAYLOADS );

            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Custom Difficulty", AI_CUSTOM_LABEL,
                ai_custom_nodes, ai_level ) );
        }
        

        // Damage
        {
            List<MachVListBasicControlNode> damage_nodes = MachDataElementUtil.CreateControlNodes(typeof(TrackDamageType),
                Options_MachAdjustSettingsConstants.DAMAGE_LABELS);

            // Career mode toggles no-damage
            if (GSProxy.IsCareerMode()) 
            {
                // Career mode removes the no-damage option from the list.
                int index_to_remove = damage_nodes.FindIndex(
                    p => (TrackDamageType)p.payload == TrackDamageType.NO_DAMAGE);
                damage_nodes.RemoveAt(index_to_remove);
            }

            // If the saved damage is not in the list, for example NO_DAMAGE in career mode,
            // FindIndex gives -1 and the clamp turns it into 0, so the first remaining option is
            // preselected instead.
            int damage_index = damage_nodes.FindIndex(
                p => (TrackDamageType)p.payload == track_settings.damage);
            damage_index = DORNEMEXMath.iMax(0, damage_index);
            items.Add(MachDataElementUtil.MakeVListSubDataElement("Damage", damage_nodes, damage_nodes[damage_index].id));
        }

        // Race Length
        {
            var race_lengths = TrackSettingsConfig.GetAvailableRaceLengths();
            var race_length_nodes = new List<MachVListBasicControlNode>();
            for (int i = 0; i < race_lengths.Count; i++)
            {
                // Skip all lengths less than 1 lap if career mode
                if( GSProxy.IsCareerMode() &&
                    race_lengths[i].t < TrackSettingsConfig.RaceLengthType.LENGTH_1 )
                {
                    continue;
                }

                race_length_nodes.Add(
                    make_control_node( race_lengths[i] ) );
            }

            var race_length_node =
                make_control_node( track_settings.raceLength );

            // If career mode and race length is less than 1 lap, set race length to the minimum setting
            if( GSProxy.IsCareerMode() &&
                track_settings.raceLength < TrackSettingsConfig.RaceLengthType.LENGTH_1 )
            {
                race_length_node = make_control_node( TrackSettingsConfig.RaceLengthType.LENGTH_2 );
            }

            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Race Length",
                race_length_nodes, race_length_node.id ) );
        }

        // Tire Wear
        {
            var wear_factors = TrackSettingsConfig.GetAvailableWearFactors();
            var wear_nodes = new List<MachVListBasicControlNode>();
            for (int i = 0; i < wear_factors.Count; i++)
            {
                wear_nodes.Add( make_control_node( wear_factors[i] ) );
            }

            var wear_node = make_control_node( track_settings.wearFactor );
            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Tire Wear / Fuel Consumption",
                wear_nodes, wear_node.id ) );
        }

        // Player Wear
        {
            var player_nodes = MachDataElementUtil.CreateControlNodes(typeof(TrackPlayerTireWear),
                Options_MachAdjustSettingsConstants.PLAYER_WEAR_LABELS);

            // Player wear and grip rows preselect by enum name, which matches the ids given by
            // their make_control_node overloads.
            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Player Tire Wear Rate",
                player_nodes,
                track_settings.playerTireWear.ToString() ));
        }

        // Player Grip
        {
            var player_nodes = MachDataElementUtil.CreateControlNodes(typeof(TrackPlayerTireWearGripFalloff),
                Options_MachAdjustSettingsConstants.PLAYER_GRIP_LABELS);

            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Player Tire Grip Falloff",
                player_nodes,
                track_settings.playerTireWearGripFalloff.ToString() ) );
        }

        // Flags
        {
            var flag_settings = TrackSettingsConfig.GetAvailableFlagSettings();
            var flag_nodes = new List<MachVListBasicControlNode>();
            for (int i = 0; i < flag_settings.Count; i++)
            {
                flag_nodes.Add( make_control_node( flag_settings[i] ) );
            }

            var flag_node = make_control_node( track_settings.flag );
            items.Add( MachDataElementUtil.MakeVListSubDataElement( "Flags",
                flag_nodes, flag_node.id ) );
        }

        // Enable/Disable Stages
        {
            var enable_stages = TrackSettingsConfig.GetAvailableEnableStages();
            var stages_nodes = new List<MachVListBasicControlNode>();
            for (int i = 0; i < enable_stages.Count; i++)
            {
                stages_nodes.Add(make_control_node(enable_stages[i]));
            }

            var enable_stages_node = make_control_node(track_settings.enableStages);
            items.Add(MachDataElementUtil.MakeVListSubDataElement("Stages", stages_nodes, enable_stages_node.id));
        }

        // With affectsAllModes false all three qualifying rows show the same "Qualify Setting"
        // label but keep distinct ids.
        items.Add(MachDataElementUtil.MakeVListSubDataElement("Quick Race Qualify Setting",
            buttonSettings.affectsAllModes ? "Quick Race Qualify Setting" : "Qualify Setting",
            create_session_nodes(),
            GameSettings.DetermineAppropriateSession(player_settings.racePracticeQualify)));

        items.Add(MachDataElementUtil.MakeVListSubDataElement("Championship Mode Qualify Setting",
            buttonSettings.affectsAllModes ? "Championship Mode Qualify Setting" : "Qualify Setting",
            create_session_nodes(),
            GameSettings.DetermineAppropriateSession(player_settings.championshipPracticeQualify)));

        items.Add(MachDataElementUtil.MakeVListSubDataElement("Career Mode Qualify Setting",
            buttonSettings.affectsAllModes ? "Career Mode Qualify Setting" : "Qualify Setting",
            create_session_nodes(),
            GameSettings.DetermineAppropriateSession(player_settings.careerPracticeQualify)));

        // The first row, the difficulty preset, becomes the initial selection.
        string initial_selection =
            ((IMachMenuButtonDisplayable)items[0]).GetId();

        m_settings_controller.Initialize( items, initial_selection, m_anim_system );

        // Must come after Initialize so the slider row exists in the controller.
        m_sh.SetValInController( m_settings_controller, "Car Shake Effect", sa.shakeAmt );

        // Options that policy keeps from the user are disabled, made unselectable and hidden, so
        // navigation skips them entirely.
        if (!Policy.IsTransmissionPresentedAsUserFacingOption())
        {
            m_settings_controller.SetIsEnabledById("Transmission", false);
            m_settings_controller.SetIsSelectableById("Transmission", false);
            m_settings_controller.SetIsVisibleById("Transmission", false);
        }

        if (!Policy.IsBrakeSmoothingPresentedAsUserFacingOption())
        {
            m_settings_controller.SetIsEnabledById("Brake Smoothing", false);
            m_settings_controller.SetIsSelectableById("Brake Smoothing", false);
            m_settings_controller.SetIsVisibleById("Brake Smoothing", false);
        }

        #region Hint_Texts
        // Help text is chosen once at build time, so the career variant depends on the mode when
        // the list is built.
        help_dict.Add( AI_FACTOR_LABEL, GSProxy.IsCareerMode() ? m_career_ai_factor_help : m_ai_factor_help );
        help_dict.Add( "Custom Difficulty", m_ai_custom_help );
        help_dict.Add( "Difficulty Preset", m_difficulty_preset_help );
        help_dict.Add( "Damage", m_damage_help );
        help_dict.Add( "Tire Wear / Fuel Consumption", m_tire_wear_help );
        help_dict.Add( "Player Tire Wear Rate", m_player_wear_help );
        help_dict.Add( "Player Tire Grip Falloff", m_player_grip_help );
        help_dict.Add( "Race Length", m_race_length_help );
        help_dict.Add( "Flags", m_flag_help );
        help_dict.Add( "Transmission", m_transmission_help );
        help_dict.Add( "Brake Smoothing", m_antilock_brakes_help );
        help_dict.Add( "Split Screen Sessions", m_split_screen_help );
        help_dict.Add( "Championship Mode Qualify Setting", m_championship_mode_help );
        help_dict.Add( "Career Mode Qualify Setting", m_career_mode_help );
        help_dict.Add( "Quick Race Qualify Setting", m_qualify_settings_help );
        help_dict.Add( "Stages", m_enable_stages_help );
        help_dict.Add("Car Identifiers", m_carhat_help);
		help_dict.Add( "Car Shake Effect", m_shake_amt_help );

        // Shows the help for the initially selected row as soon as the list is built.
        update_help_text();
        #endregion
    }

    /// <summary>
    /// Pushes a whole GameSettings into the rows, each field through its own setter; it answers
    /// "SetGameSettings" and is the counterpart of get_gamesettings.
    /// </summary>
    void set_gamesettings( GameSettings gs )
    {
        set_difficulty_preset( gs.experience );

        set_damage(gs.damage);
        set_race_mode( gs.racePQR );
        set_championship_mode( gs.championshipPQR );
        set_career_mode(gs.careerPQR);

        set_carhats(gs.carHats);

        set_transmission( gs.automaticTransmission );
        set_abs( gs.absBraking );
        // The custom level is written even when the factor is not CUSTOM, so the custom row keeps
        // the value from gs.customAI.
        set_ai_level( gs.customAI );
        set_race_length( gs.raceLength );
        set_tire_wear( gs.wearFactor );
        set_player_tire_wear( gs.playerTireWear );
        set_player_tire_grip( gs.playerGrip );
        set_flags( gs.flagSettings );
        set_enable_stages( gs.stages );
        set_ai_factor( gs.aiFactor );

		// Goes through the slider helper, which needs m_sh from mach_init.
		set_shake_amt( gs.shakeAmt );
    }

    /// <summary>
    /// Like most setters here, builds a throwaway node from the factor's info only to get the same
    /// id the list builder gave that option, then selects it.
    /// </summary>
    void set_ai_factor( TrackAIFactorType factor )
    {
        var ai_factor_node = make_control_node( TrackSettingsConfig.GetAIFactorInfo( factor ) );

        m_settings_controller.SetSubControlSelectedById( AI_FACTOR_LABEL, ai_factor_node.id );
    }

    /// <summary>
    /// The node is built from the level and its string form only to obtain the matching option id
    /// in the custom row.
    /// </summary>
    void set_ai_level( int ai_level )
    {
        var ai_setting_node =
            MachDataElementUtil.CreateControlNode( ai_level, ai_level.ToString() );

        m_settings_controller.SetSubControlSelectedById( "Custom Difficulty", ai_setting_node.id );
    }

    /// <summary>
    /// Keeps the default button's label in step with the chosen preset.
    /// </summary>
    void set_difficulty_preset( Experience experience )
    {
        m_settings_controller.SetSubControlSelectedById( "Difficulty Preset", experience.ToString() );
        set_defalut_button( experience );
    }

    void set_damage( TrackDamageType damage_setting )
    {
        // for career mode
        if (GSProxy.IsCareerMode() && damage_setting == TrackDamageType.NO_DAMAGE)
        {
            damage_setting = TrackDamageType.LIGHT_DAMAGE;
        }

        // DAMAGE_LABELS is indexed by the enum's numeric value, so the label array must follow the
        // enum's order.
        int index = ( int )damage_setting;
        var damage_settings_node =
            MachDataElementUtil.CreateControlNode( damage_setting, 
                Options_MachAdjustSettingsConstants.DAMAGE_LABELS[ index ] );

        m_settings_controller.SetSubControlSelectedById( "Damage", damage_settings_node.id );
    }

    void set_tire_wear( TrackWearFactorType tire_wear )
    {
        var wear_setting_node = make_control_node( TrackSettingsConfig.GetWearFactorInfo( tire_wear ) );

        m_settings_controller.SetSubControlSelectedById( "Tire Wear / Fuel Consumption", wear_setting_node.id );
    }

    void set_player_tire_wear( TrackPlayerTireWear player_tire_wear )
    {
        var player_setting_node =
            make_control_node( player_tire_wear );

        m_settings_controller.SetSubControlSelectedById( "Player Tire Wear Rate", player_setting_node.id );
    }

    void set_player_tire_grip( TrackPlayerTireWearGripFalloff player_tire_grip )
    {
        var player_grip_node =
            make_control_node( player_tire_grip );

        m_settings_controller.SetSubControlSelectedById( "Player Tire Grip Falloff", player_grip_node.id );
    }

    void set_race_length( TrackRaceLengthType race_length )
    {
        var race_length_node =
            make_control_node( TrackSettingsConfig.GetRaceLengthInfo( race_length ) );

        m_settings_controller.SetSubControlSelectedById( "Race Length", race_length_node.id );
    }

    void set_flags( TrackFlagType flag_setting )
    {
        var flag_settings_node =
            make_control_node( TrackSettingsConfig.GetFlagSettingsInfo( flag_setting ) );

        m_settings_controller.SetSubControlSelectedById( "Flags", flag_settings_node.id );
    }

    void set_enable_stages(TrackStageType t)
    {
        var taps_enabled_node = make_control_node(TrackSettingsConfig.GetEnableStagesInfo(t));

        m_settings_controller.SetSubControlSelectedById("Stages", taps_enabled_node.id);
    }

    void set_transmission( bool uses_automatic )
    {
        // Automatic selects index 0 of PHYSICS_LABELS and manual index 1.
        var physMode_node =
            MachDataElementUtil.CreateControlNode( uses_automatic, Options_MachAdjustSettingsConstants.PHYSICS_LABELS[ uses_automatic ? 0 : 1 ] );

        m_settings_controller.SetSubControlSelectedById( "Transmission", physMode_node.id );
    }

    void set_abs( PhysType.ABSBraking abs )
    {
        // Brake smoothing and car identifier options use enum names as ids, so the name alone
        // selects the option.
        m_settings_controller.SetSubControlSelectedById( "Brake Smoothing", abs.ToString() );
    }

    void set_carhats( CarHatSetting carhats )
    {
        m_settings_controller.SetSubControlSelectedById("Car Identifiers", carhats.ToString());
    }

    void set_race_mode( PQRSetting mode )
    {
        // SESSION_SETTINGS_LABELS is indexed by the enum's numeric value here but by declaration
        // position in create_session_nodes, so the two agree only while the enum values are 0, 1,
        // 2 and so on in order.
        var pqr_node =
            MachDataElementUtil.CreateControlNode( mode, Options_MachAdjustSettingsConstants.SESSION_SETTINGS_LABELS[(int)mode] );

        m_settings_controller.SetSubControlSelectedById( "Quick Race Qualify Setting", pqr_node.id );
    }

    void set_championship_mode( PQRSetting mode )
    {
        var pqr_node =
            MachDataElementUtil.CreateControlNode( mode, Options_MachAdjustSettingsConstants.SESSION_SETTINGS_LABELS[(int)mode] );

        m_settings_controller.SetSubControlSelectedById("Championship Mode Qualify Setting", pqr_node.id );
    }

    void set_career_mode( PQRSetting mode )
    {
        var pqr_node =
            MachDataElementUtil.CreateControlNode( mode, Options_MachAdjustSettingsConstants.SESSION_SETTINGS_LABELS[(int)mode] );

        m_settings_controller.SetSubControlSelectedById("Career Mode Qualify Setting", pqr_node.id );
    }

    void set_shake_amt( float shake )
    {
        m_sh.SetValInController( m_settings_controller, "Car Shake Effect", shake );
    }

    /// <summary>
    /// Replaces the "RACE SETTINGS" category element with one showing the given title; the element
    /// keeps its id, so later calls find it again.
    /// </summary>
    void set_title_name( string title )
    {
        var cat = MachDataElementUtil.MakeVListCategory( "RACE SETTINGS", title );
        m_settings_controller.UpdateDataElement( "RACE SETTINGS", cat ); 
    }

    bool is_option_selectable( string id )
    {
        return m_settings_controller.GetIsSelectableById( id );
    }
    /// <summary>
    /// Disabled rows stay visible but cannot be selected.
    /// </summary>
    void set_as_disabled( string id )
    {
        m_settings_controller.SetIsEnabledById( id, false );
        m_settings_controller.SetIsSelectableById( id, false );
    }

    void set_as_enabled( string id )
    {
        m_settings_controller.SetIsEnabledById( id, true );
        m_settings_controller.SetIsSelectableById( id, true );
    }

    /// <summary>
    /// Makes the row visible first and then enabled; set_as_hidden does the reverse order,
    /// disabling before hiding.
    /// </summary>
    void set_as_visible( string id )
    {
        m_settings_controller.SetIsVisibleById( id, true );
        set_as_enabled( id );
    }

    void set_as_hidden( string id )
    {
        set_as_disabled( id );
        m_settings_controller.SetIsVisibleById( id, false );
    }

    /// <summary>
    /// The accept prompt is optional in the scene, so it is null-checked.
    /// </summary>
    void show_accept_button( bool show )
    {
        if( m_accept_button != null )
        {
            m_accept_button.gameObject.SetActive( show );
        }
    }

    void show_back_button( bool show )
    {
        m_back_button.gameObject.SetActive( show );
    }

    void show_default_button( bool show )
    {
        m_default_button.gameObject.SetActive( show );
    }

    /// <summary>
    /// Enum.GetName gives the member name of the preset, which is placed into the prompt as "Reset
    /// to &lt;name&gt; Preset Defaults".
    /// </summary>
    void set_defalut_button(Experience preset_selected)
    {
        string preset = System.Enum.GetName(typeof(DORNEMEX.GameState.Settings.Experience), preset_selected);
        m_default_button.SetButtonPromptText("Reset to " + preset + " Preset Defaults");
    }

    /// <summary>
    /// Hides the preset row, then resets the scroll window since the list's visible layout changed.
    /// </summary>
    void remove_presets()
    {
        set_as_hidden( "Difficulty Preset" );
        m_settings_controller.ResetScrollWindow();
    }

    /// <summary>
    /// Only the custom difficulty row gets extra help: a line naming the medal level that
    /// GetTrophyDifficultyLevel gives for CUSTOM at the current value, lowercased and wrapped in
    /// the TMP "Accent" style.
    /// </summary>
    string get_extra_text()
    {
        if ( get_current_menu_selection() == "Custom Difficulty" )
        {
            return "\n\nCurrently eligible for a <style=\"Accent\">" +
                TrackSettingsConfig.GetTrophyDifficultyLevel( TrackAIFactorType.CUSTOM, get_ai_custom() ).ToString().ToLower() + " difficulty</style> medal.";
        }
        return string.Empty;
    }

    /// <summary>
    /// Looks up help by the selected row id; when there is no entry the panel is told not to
    /// display, and the heading is left empty when the text is empty.
    /// </summary>
    void update_help_text()
    {
        string cur_sel = get_current_menu_selection();
        string txt;
        bool show_help_text = help_dict.TryGetValue(cur_sel, out txt);

        m_help_text.SetDisplay(show_help_text, string.IsNullOrEmpty(txt) ? string.Empty : "About <style=\"Accent\">" + cur_sel + "</style>", txt + get_extra_text(), m_anim_system);
    }
    #endregion


    //MonoBehavior Functions
    #region Machine_Overriden_Functions
    protected override void mach_init()
    {
        // Creates the slider helper with one definition for the shake row, whose id must match the
        // one used in building, reading and setting that row.
        m_sh = new SliderHelper( new List<SliderHelper.SliderDef>
        {
            new SliderHelper.SliderDef( "Car Shake Effect", "Car Shake Effect", 0f, 1f, 0.1f ),
        } );

        // Immediate actions run synchronously; the RegisterAction entries below take coroutines,
        // used for steps that animate.
        m_msg_handler_registry.RegisterImmediateAction<SettingsScreenContext>(
            "SetScreenContext",
            set_screen_context
        );

        m_msg_handler_registry.RegisterImmediateAction<ButtonInitializationSettings>(
            "InitializeButtons",
            init_settings_controller
        );

        m_msg_handler_registry.RegisterImmediateAction<string>(
            "SetTitle",
            set_title_name
        );

        // Movement Commands
        m_msg_handler_registry.RegisterImmediateAction(
            "SelectUp",
            select_up
        );
        m_msg_handler_registry.RegisterImmediateAction(
            "SelectDown",
            select_down
        );
        // Left and right are coroutines so update_help_text runs only after the controller's
        // change completes.
        m_msg_handler_registry.RegisterAction(
            "SelectLeft",
            select_left
        );
        m_msg_handler_registry.RegisterAction(
            "SelectRight",
            select_right
        );

        // show_menu and hide_menu also maintain m_needs_to_transition_out.
        m_msg_handler_registry.RegisterAction(
            "ShowMenu",
            show_menu
        );

        m_msg_handler_registry.RegisterAction(
            "HideMenu",
            hide_menu
        );

        // Setters
        m_msg_handler_registry.RegisterImmediateAction<TrackAIFactorType>(
            "SetAIFactor",
            set_ai_factor
        );

        m_msg_handler_registry.RegisterImmediateAction<int>(
            "SetAILevel",
            set_ai_level
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackSettingsConfig.DamageSettings>(
            "SetDamage",
            set_damage
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackWearFactorType>(
            "SetTireWear",
            set_tire_wear
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackPlayerTireWear>(
            "SetPlayerWear",
            set_player_tire_wear
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackPlayerTireWearGripFalloff>(
            "SetPlayerGrip",
            set_player_tire_grip
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackRaceLengthType>(
            "SetRaceLength",
            set_race_length
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackFlagType>(
            "SetFlags",
            set_flags
        );

        m_msg_handler_registry.RegisterImmediateAction<TrackStageType>(
            "SetEnableStages",
            set_enable_stages
        );

        m_msg_handler_registry.RegisterImmediateAction<bool>(
            "SetTransmission",
            set_transmission
        );
        
        m_msg_handler_registry.RegisterImmediateAction<PQRSetting>(
            "SetRaceMode",
            set_race_mode
        );
        m_msg_handler_registry.RegisterImmediateAction<PQRSetting>(
            "SetChampionshipMode",
            set_championship_mode
        );
        m_msg_handler_registry.RegisterImmediateAction<PQRSetting>(
            "SetCareerMode",
            set_career_mode
        );

        // Disable button for option
        m_msg_handler_registry.RegisterImmediateAction<string>(
            "SetOptionAsDisabled",
            set_as_disabled
        );
        m_msg_handler_registry.RegisterImmediateAction<string>(
            "SetOptionAsEnabled",
            set_as_enabled
        );
        m_msg_handler_registry.RegisterImmediateAction<string>(
            "SetOptionAsVisible",
            set_as_visible
        );
        m_msg_handler_registry.RegisterImmediateAction<string>(
            "SetOptionAsHidden",
            set_as_hidden
        );

        // Accept Button
        m_msg_handler_registry.RegisterImmediateAction<bool>(
            "ShowAcceptButton",
            show_accept_button
        );
        m_msg_handler_registry.RegisterImmediateAction<bool>(
            "ShowBackButton",
            show_back_button
        );
        m_msg_handler_registry.RegisterImmediateAction<bool>(
            "ShowDefaultButton",
            show_default_button
        );
        m_msg_handler_registry.RegisterImmediateAction<Experience>(
            "SetDefaultButton",
            set_defalut_button
        );

        m_msg_handler_registry.RegisterImmediateAction(
            "RemovePresets",
            remove_presets
        );

        m_msg_handler_registry.RegisterImmediateAction<GameSettings>(
            "SetGameSettings",
            set_gamesettings
        );

        m_msg_handler_registry.RegisterImmediateAction<Experience>(
            "SetDifficultyPreset",
            set_difficulty_preset
        );

        // Binds the controller's method directly, so m_settings_controller must already be
        // assigned when mach_init runs.
        m_msg_handler_registry.RegisterImmediateAction(
            "UpdateScrollWindow",
            m_settings_controller.ResetScrollWindow
        );

        // Getter request
        m_msg_handler_registry.RegisterRequest<string, bool>(
            "IsOptionSelectable",
            is_option_selectable
        );
        m_msg_handler_registry.RegisterRequest<string, int>(
            "GetPayloadById",
            get_int_payload_by_id
        );
        m_msg_handler_registry.RegisterRequest<string, bool>(
            "GetBoolPayloadById",
            get_bool_payload_by_id
        );
        m_msg_handler_registry.RegisterRequest<Experience>(
            "GetDifficultyPreset",
            get_difficulty_preset
        );
        m_msg_handler_registry.RegisterRequest<string, TrackDamageType>(
            "GetDamagePayloadById",
            get_damage
        );
        m_msg_handler_registry.RegisterRequest<string, TrackRaceLengthType>(
            "GetRacePayloadById",
            get_race_length
        );
        m_msg_handler_registry.RegisterRequest<string, TrackWearFactorType>(
            "GetWearPayloadById",
            get_tire_wear
        );
        m_msg_handler_registry.RegisterRequest<string, TrackPlayerTireWear>(
            "GetPlayerWearPayloadById",
            get_player_wear
        );
        m_msg_handler_registry.RegisterRequest<string, TrackPlayerTireWearGripFalloff>(
            "GetPlayerGripPayloadById",
            get_player_grip
        );
        m_msg_handler_registry.RegisterRequest<string, TrackFlagType>(
            "GetFlagPayloadById",
            get_flags
        );
        m_msg_handler_registry.RegisterRequest<string, TrackStageType>(
            "GetEnableStages",
            get_enable_stages
        );
        m_msg_handler_registry.RegisterRequest<string, TrackAIFactorType>(
            "GetAIFactor",
            get_ai_factor
        );
                 
        m_msg_handler_registry.RegisterRequest<string, PQRSetting>(
            "GetModeSetting",
            get_mode_setting
        );

        m_msg_handler_registry.RegisterRequest<GameSettings>(
            "GetGameSettings",
            get_gamesettings
        );

        // Returns the id of the selected row, which is also the key used for help text.
        m_msg_handler_registry.RegisterRequest<string>(
			"CurrentSelection",
			get_current_menu_selection
		);
    }

    string get_current_menu_selection()
    {
        return m_settings_controller.GetCurrentSelectedID();
    }

    /// <summary>
    /// Marks that a later transition off must animate the list out.
    /// </summary>
    IEnumerator show_menu()
    {
        yield return mach_transition_on();
        m_needs_to_transition_out = true;
    }

    /// <summary>
    /// After hiding, the flag is cleared so a following mach_transition_off does nothing.
    /// </summary>
    IEnumerator hide_menu()
    {
        yield return mach_transition_off();
        m_needs_to_transition_out = false;
    }

    #region Machine_Transitions
    protected override IEnumerator mach_transition_on()
    {
        // Button prompts are turned on before the list animates in, and turned off before it
        // animates out.
        m_button_prompt_controller.SetActive(true);
        yield return m_settings_controller.TransitionOn();
    }

    protected override IEnumerator mach_transition_off()
    {
        // When the menu has already been hidden by hide_menu, the transition ends at once without
        // touching prompts or the list.
        if( m_needs_to_transition_out )
        {
            m_button_prompt_controller.SetActive(false);
            yield return m_settings_controller.TransitionOff();
        }
        else
        {
            yield break;
        }
    }
    #endregion

    #endregion

    #region Node_Make_Functions
    /// <summary>
    /// Builds a node whose id and label are the percent as text and whose payload is the fraction;
    /// 0.5 gives "50".
    /// </summary>
    static public MachVListBasicControlNode make_percent_control_node( float percent )
    {
        string idx_str = ( percent * 100 ).ToString();
        return new MachVListBasicControlNode( idx_str, idx_str, percent );
    }

    /// <summary>
    /// Both pair overloads take the id from GetId, the label from displayText and the enum value as
    /// payload; the enum-typed overloads below look up the info and come here, so builders and
    /// setters get matching ids.
    /// </summary>
    static public MachVListBasicControlNode make_control_node<T>( TrackSettingsConfig.EnumStringPair<T> p )
    {
        return new MachVListBasicControlNode( p.GetId(), p.displayText, p.t );
    }

    static public MachVListBasicControlNode make_control_node<T>( TrackSettingsConfig.EnumStringIntSet<T> p )
    {
        return new MachVListBasicControlNode( p.GetId(), p.displayText, p.t );
    }

    /// <summary>
    /// Id is the enum name, matching set_carhats.
    /// </summary>
    static public MachVListBasicControlNode make_control_node(CarHatSetting ch, string label)
    {
        return new MachVListBasicControlNode(ch.ToString(), label, ch);
    }

    static public MachVListBasicControlNode make_control_node( TrackAIFactorType ai_factor )
    {
        return make_control_node( TrackSettingsConfig.GetAIFactorInfo( ai_factor ) );
    }

    static public MachVListBasicControlNode make_control_node( TrackWearFactorType wear_factor )
    {
        return make_control_node( TrackSettingsConfig.GetWearFactorInfo( wear_factor ) );
    }

    /// <summary>
    /// Label is taken from PLAYER_WEAR_LABELS by the enum's numeric value, so a value past the end
    /// of the array throws; the id is the enum name used in init_settings_controller.
    /// </summary>
    static public MachVListBasicControlNode make_control_node( TrackPlayerTireWear player_wear )
    {
        string controlNodeName = "Unknown";
        controlNodeName = Options_MachAdjustSettingsConstants.PLAYER_WEAR_LABELS[(int)player_wear];

        return new MachVListBasicControlNode (player_wear.ToString(), controlNodeName, player_wear);
    }

    /// <summary>
    /// Same scheme as the wear overload, with PLAYER_GRIP_LABELS.
    /// </summary>
    static public MachVListBasicControlNode make_control_node( TrackPlayerTireWearGripFalloff player_grip )
    {
        string controlNodeName = "Unknown";
        controlNodeName = Options_MachAdjustSettingsConstants.PLAYER_GRIP_LABELS[(int)player_grip];
        
        return new MachVListBasicControlNode (player_grip.ToString(), controlNodeName, player_grip);
    }

    static public MachVListBasicControlNode make_control_node( TrackRaceLengthType race_length )
    {
        return make_control_node( TrackSettingsConfig.GetRaceLengthInfo( race_length ) );
    }

    static public MachVListBasicControlNode make_control_node( TrackFlagType flag_settings )
    {
        return make_control_node( TrackSettingsConfig.GetFlagSettingsInfo( flag_settings ) );
    }

    static public MachVListBasicControlNode make_control_node(TrackStageType t)
    {
        return make_control_node(TrackSettingsConfig.GetEnableStagesInfo(t));
    }

    /// <summary>
    /// Makes one node per Experience member, using the member name as both id and label; GetValues
    /// and GetNames both come back sorted by value, so names[index] stays aligned with v.
    /// </summary>
    List<MachVListBasicControlNode> create_difficulty_nodes()
    {
        System.Type enumType = typeof(Experience);

       
        var nodes = new List<MachVListBasicControlNode>();
        
        System.Array values = System.Enum.GetValues(enumType);
        
        string[] names = System.Enum.GetNames(enumType);
        int index = 0;
        // Unboxing each value to int requires the enum's underlying type to be int.
        foreach (int v in values)
        {
            Experience e = (Experience)v;

            nodes.Add(new MachVListBasicControlNode(names[index], names[index], e));
            ++index;
        }
        return nodes;
    }


    /// <summary>
    /// Offers only the OFF and PRACTICE_QUICK_QUALIFY members; index advances over every member,
    /// skipped ones too, so it stays equal to the position in GetNames.
    /// </summary>
    List<MachVListBasicControlNode> create_session_nodes()
    {

        System.Type enumType = typeof(PQRSetting);


        var nodes = new List<MachVListBasicControlNode>();

        System.Array values = System.Enum.GetValues(enumType);

        string[] names = System.Enum.GetNames(enumType);
        int index = 0;
        foreach (int v in values)
        {
            PQRSetting e = (PQRSetting)v;
            if (e == PQRSetting.OFF || e == PQRSetting.PRACTICE_QUICK_QUALIFY)
            {
                // The label is taken by declaration position, so SESSION_SETTINGS_LABELS must hold
                // one entry for every PQRSetting member in order, not just the two shown.
                nodes.Add(new MachVListBasicControlNode(names[index], Options_MachAdjustSettingsConstants.SESSION_SETTINGS_LABELS[index], e));
            }
            ++index;
        }
        return nodes;
    }
    #endregion
}

}
