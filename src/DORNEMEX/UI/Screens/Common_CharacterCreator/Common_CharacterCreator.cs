/*
 * Runs a character outfit creator screen. It builds a vertical menu of name, preset, style, colour
 * and decal rows, then exposes nearly all of its behaviour as named message handlers that another
 * component sends to move the selection, read row payloads, set values and open the colour and
 * decal pickers. Colour and decal rows are built from objects that two dictionaries also hold,
 * keyed by row id, and the pickers write into those objects. Decal choices are mirrored into an
 * outfit definition, which set_outfit_override applies back to the rows and, once the texture
 * builder is ready, uses to rebuild the live outfit texture. SetCareerMode should come before
 * GetScreenReady and the transition on, because both read the mode, and CleanupScreen restores the
 * skybox and shuts the paint kit down.
 */
using UnityEngine;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.Types;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.CharacterManager;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.UI.Screens.Common_PaintKit;
using DORNEMEX.UI.Elements;

namespace DORNEMEX.UI.Screens.Common_CharacterCreator
{
    /// <summary>
    /// Besides the three overrides (mach_init, mach_transition_on, mach_transition_off), every
    /// method is reached only through the handlers that mach_init registers, so a handler's message
    /// name is how callers find it.
    /// </summary>
    public class Common_CharacterCreator : AMachScreen
	{
        /// <summary>
        /// Every row is addressed by a string id. Decal rows are built with only a label, and every
        /// lookup for them uses that label as the id, two leading spaces included, so those spaces
        /// must be kept wherever the ids appear.
        /// </summary>
        [SerializeField]
        MachBasicVerticalListController m_menu_controller;
        [SerializeField]
        Animator m_screen_animator;
        [SerializeField]
        ColorPicker m_color_picker;
        [SerializeField]
        DecalPicker m_decal_picker;
        [SerializeField]
        GameObject m_b_button_prompt;
        [SerializeField]
        GameObject m_alt1_button_prompt;
        [SerializeField]
        MUI_ButtonPrompt m_a_mui_button_prompt;
        [SerializeField]
        Material m_skybox_material;
        Material m_skybox_material_was;
        [SerializeField]
        VL_TitleBarPages m_title_bar;
        Material m_body_material;
        /// <summary>
        /// Maps each colour row id to the colour object placed in that row. set_color_value and
        /// update_color change that object's fields in place rather than replacing it.
        /// </summary>
        Dictionary<string, DORNEMEXColorPickerColor> m_color_picker_controls;
        /// <summary>
        /// Maps each decal row id to the chooser data object placed in that row. Used to test
        /// whether the current row is a decal row and to reach its sfd and display name.
        /// </summary>
        Dictionary<string, PaintKitSpriteChooserData> m_sprite_picker_controls;
        /// <summary>
        /// Snapshot of the current slot's sfd and sprite, taken by modify_decal so that
        /// cancel_decal_select can restore the slot's sfd.
        /// </summary>
        PaintKitSpriteChooserData m_original_decal_selected;
        /// <summary>
        /// Fetched in mach_init from m_b_button_prompt; the decal accept and cancel paths set its
        /// text back to "Exit".
        /// </summary>
        MUI_ButtonPrompt m_b_mui_button_prompt;

            // Outfit Colors
            List<DORNEMEXColorPickerColor> m_facial_hair_color = new List<DORNEMEXColorPickerColor>(); // Not Used Currently
            List<DORNEMEXColorPickerColor> m_hair_color = new List<DORNEMEXColorPickerColor>(); // Not Used Currently
            List<DORNEMEXColorPickerColor> m_eyebrow_color = new List<DORNEMEXColorPickerColor>(); // Not Used Currently
            List<DORNEMEXColorPickerColor> m_eye_color = new List<DORNEMEXColorPickerColor>(); // Not Used Currently
            List<DORNEMEXColorPickerColor> m_skin_tone = new List<DORNEMEXColorPickerColor>(); // Not Used Currently
            /// <summary>
            /// init_settings_controller clears each of these lists and gives it exactly one default
            /// colour. Element 0 is the object passed to the menu row, and for the outfit and hat
            /// lists it is also the object stored in m_color_picker_controls.
            /// </summary>
            List<DORNEMEXColorPickerColor> m_outfit_color1 = new List<DORNEMEXColorPickerColor>(); // In Use
            List<DORNEMEXColorPickerColor> m_outfit_color2 = new List<DORNEMEXColorPickerColor>(); // In Use
            List<DORNEMEXColorPickerColor> m_outfit_color3 = new List<DORNEMEXColorPickerColor>(); // In Use
            List<DORNEMEXColorPickerColor> m_hat_color1 = new List<DORNEMEXColorPickerColor>(); // In Use
            List<DORNEMEXColorPickerColor> m_hat_color2 = new List<DORNEMEXColorPickerColor>(); // In Use
            List<DORNEMEXColorPickerColor> m_hat_color3 = new List<DORNEMEXColorPickerColor>(); // In Use


        // Decals
        List<PaintKitSpriteChooserData> m_decal_icon_1 = new List<PaintKitSpriteChooserData>(); // Chest
        /// <summary>
        /// Each decal list is cleared and given one empty chooser data in init_settings_controller;
        /// element 0 goes to the menu row and to m_sprite_picker_controls.
        /// </summary>
        List<PaintKitSpriteChooserData> m_decal_icon_2 = new List<PaintKitSpriteChooserData>(); // Right Shoulder
        List<PaintKitSpriteChooserData> m_decal_icon_3 = new List<PaintKitSpriteChooserData>(); // Left Shoulder
        List<PaintKitSpriteChooserData> m_decal_icon_4 = new List<PaintKitSpriteChooserData>(); // Back
        List<PaintKitSpriteChooserData> m_decal_hat = new List<PaintKitSpriteChooserData>(); // Helmet
        /// <summary>
        /// Holds the decal choices in slots 0 to 4, in the order get_decal_idx uses (chest, right
        /// shoulder, left shoulder, back, helmet). set_outfit_override fills in the colours and
        /// pinstripe indices just before each texture build.
        /// </summary>
        PaintKitCarTextureBuilder.OutfitDefinition m_outfit_def = new PaintKitCarTextureBuilder.OutfitDefinition();

        /// <summary>
        /// Set by SetCareerMode. Decides whether the name rows are shown, what the first title bar
        /// page lists, and which of the B and alt1 prompts appear.
        /// </summary>
        bool m_career_mode;

        /// <summary>
        /// Payload of the SetSliderMaxAndValue message. When the total is one or less, the row is
        /// hidden rather than updated.
        /// </summary>
        public class SliderValueSetter
        {
            public string m_menu_option;
            public int m_total_values;
            public int m_cur_value;

            public SliderValueSetter(string menu_option, int total_values, int cur_value)
            {
                m_menu_option = menu_option;
                m_total_values = total_values;
                m_cur_value = cur_value;
            }
        }

        /// <summary>
        /// Payload of the UpdateSwitchOptions message. m_labels must have at least m_total_values
        /// entries, because labels are read by index for every value from 0 up to that count.
        /// </summary>
        public class SwitchOptionsSetter
        {
            public string m_menu_option_id;
            public string m_menu_option_label;
            public int m_total_values;
            public int m_cur_value;
            public CC_LabelMapPair[] m_labels;

            public SwitchOptionsSetter(string menu_option_id, string menu_option_label, int total_values, int cur_value, CC_LabelMapPair[] labels)
            {
                m_menu_option_id = menu_option_id;
                m_menu_option_label = menu_option_label;
                m_total_values = total_values;
                m_cur_value = cur_value;
                m_labels = labels;
            }
        }

        /// <summary>
        /// Payload of the SetValue message; the integer is turned into its string form to pick the
        /// row's sub-control by id.
        /// </summary>
        public class SwitchValueSetter
        {
            public string m_menu_option;
            public int m_cur_value;

            public SwitchValueSetter(string menu_option, int cur_value)
            {
                m_menu_option = menu_option;
                m_cur_value = cur_value;
            }
        }

        /// <summary>
        /// Payload of the SetColorValue message; only colour_idx, shading_idx and rainbow_color are
        /// copied from m_cur_value.
        /// </summary>
        public class ColorValueSetter
        {
            public string m_menu_option;
            public DORNEMEXColorPickerColor m_cur_value;

            public ColorValueSetter(string menu_option, DORNEMEXColorPickerColor cur_value)
            {
                m_menu_option = menu_option;
                m_cur_value = cur_value;
            }
        }

        /// <summary>
        /// Payload of the SetSFDById message; it is passed on to the two-argument
        /// set_decal_sprite_data.
        /// </summary>
        public class SFDValueSetter
        {
            public string m_menu_option;
            public PaintKitCarTextureBuilder.SpriteFinderData m_cur_value;

            public SFDValueSetter(string menu_option, PaintKitCarTextureBuilder.SpriteFinderData cur_value)
            {
                m_menu_option = menu_option;
                m_cur_value = cur_value;
            }
        }

        /// <summary>
        /// Created in mach_init from m_screen_animator using the CharacterCreator_TransitionOn and
        /// CharacterCreator_TransitionOff states.
        /// </summary>
        DORNEMEXAnimator character_creator_transition_on;
        DORNEMEXAnimator character_creator_transition_off;

        /// <summary>
        /// Hands the whole outfit definition to the builder's save routine. Because it yields that
        /// routine, the SaveOutfitTextures message does not finish until the save does.
        /// </summary>
        IEnumerator save_outfit_textures()
        {
            yield return BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SaveOutfitCamTargetTexture(m_outfit_def);
        }

        void select_up()
        {
            m_menu_controller.SelectUp();
        }

        void select_down()
        {
            m_menu_controller.SelectDown();
        }

        /// <summary>
        /// Left and right are coroutines, unlike up and down, so the sender waits until the
        /// controller's sideways change finishes.
        /// </summary>
        IEnumerator select_left()
        {
            yield return m_menu_controller.SelectLeft();
        }

        IEnumerator select_right()
        {
            yield return m_menu_controller.SelectRight();
        }

        /// <summary>
        /// Only meaningful for rows whose payload is an int, such as Preset, Outfit Style or Hat
        /// Pinstripe.
        /// </summary>
        int get_payload_by_id(string id)
        {
            return m_menu_controller.GetPayloadById<int>(id);
        }

        /// <summary>
        /// A null or empty text hides the A prompt instead of showing an empty label.
        /// </summary>
        void set_a_button_text(string text)
        {
            if (text != null && text != string.Empty)
            {
                m_a_mui_button_prompt.SetButtonPromptText(text);
                m_a_mui_button_prompt.gameObject.SetActive(true);
            }
            else
            {
                m_a_mui_button_prompt.gameObject.SetActive(false);
            }
        }
        
        DORNEMEXColorPickerColor get_color_by_id(string id)
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>(id);
        }

        /// <summary>
        /// Returns the sfd held by the row's chooser data payload, so the id must name a decal row.
        /// </summary>
        PaintKitCarTextureBuilder.SpriteFinderData get_sfd_by_id(string id)
        {
            return m_menu_controller.GetPayloadById<PaintKitSpriteChooserData>(id).sfd;
        }

        string get_string_by_id(string id)
        {
            return m_menu_controller.GetPayloadById<string>(id);
        }

        string get_current_menu_selection()
        {
            return m_menu_controller.GetCurrentSelectedID();
        }

        /// <summary>
        /// Builds 100 nodes with values 0 to 99, labelled "Option 0" to "Option 99". These fill the
        /// Hat Pinstripe row until UpdateSwitchOptions replaces it with labelled options.
        /// </summary>
        static List<MachVListBasicControlNode> init_switch_control_nodes()
        {
            int total_values = 100;
            int[] switch_values = new int[total_values];
            string[] switch_labels = new string[total_values];

            for (int idx = 0; idx < total_values; ++idx)
            {
                switch_values[idx] = idx;
                switch_labels[idx] = "Option " + idx;
            }

            return MachDataElementUtil.CreateControlNodes<int>(switch_values, switch_labels);
        }

        /// <summary>
        /// Resets every colour list to one default colour (the same two index values with a palette
        /// type) and every decal list to one empty chooser. It then builds the rows in display
        /// order, pads the end with blank rows, registers the shared objects in the two
        /// dictionaries, and hands everything to the controller. The First Name and Last Name rows
        /// both start with the same single text node.
        /// </summary>
        void init_settings_controller()
        {
            List<MachVListSubDataElement> vlist_elements = new List<MachVListSubDataElement>();
            // Outfit Colors
            m_original_decal_selected = new PaintKitSpriteChooserData();
            m_facial_hair_color.Clear();
            m_facial_hair_color.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Hair));
            m_hair_color.Clear();
            m_hair_color.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Hair));
            m_eyebrow_color.Clear();
            m_eyebrow_color.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Hair));
            m_eye_color.Clear();
            m_eye_color.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Eye));
            m_skin_tone.Clear();
            m_skin_tone.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Skin));
            m_outfit_color1.Clear();
            m_outfit_color1.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));
            m_outfit_color2.Clear();
            m_outfit_color2.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));
            m_outfit_color3.Clear();
            m_outfit_color3.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));
            m_hat_color1.Clear();
            m_hat_color1.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));
            m_hat_color2.Clear();
            m_hat_color2.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));
            m_hat_color3.Clear();
            m_hat_color3.Add(new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit));

            // Decals
            m_decal_icon_1.Clear();
            m_decal_icon_1.Add(new PaintKitSpriteChooserData());
            m_decal_icon_2.Clear();
            m_decal_icon_2.Add(new PaintKitSpriteChooserData());
            m_decal_icon_3.Clear();
            m_decal_icon_3.Add(new PaintKitSpriteChooserData());
            m_decal_icon_4.Clear();
            m_decal_icon_4.Add(new PaintKitSpriteChooserData());
            m_decal_hat.Clear();
            m_decal_hat.Add(new PaintKitSpriteChooserData());


            // First Name
            string[] name = new string[] { "Test Name" };
            // A name row holds one node whose value is also its initial selection; set_name later
            // replaces the row to show the entered text.
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "FirstName"
                    , "First Name"
                    , MachDataElementUtil.CreateControlNodes(name)
                    , name[0]
                )
            );

            // Last Name
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "LastName"
                    , "Last Name"
                    , MachDataElementUtil.CreateControlNodes(name)
                    , name[0]
                )
            );

            // Preset
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Preset"
                    , "  Preset"
                    , MachDataElementUtil.CreateControlNodes(0, 100, 1)
                    , "0"
                )
            );
            // Outfit Style
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Outfit Style"
                    , "  Style"
                    , MachDataElementUtil.CreateControlNodes(0, 100, 1)
                    , "0"
                )
            );

            //Outfit Color 1
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Outfit Color 1"
                    , "  Primary"
                    , MachDataElementUtil.CreateControlNodes(m_outfit_color1.ToArray())
                    , m_outfit_color1[0].ToString()
                )
            );

            //Outfit Color 2
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Outfit Color 2"
                    , "  Secondary"
                    , MachDataElementUtil.CreateControlNodes(m_outfit_color2.ToArray())
                    , m_outfit_color2[0].ToString()
                )
            );
            //Outfit Color 3
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Outfit Color 3"
                    , "  Accent"
                    , MachDataElementUtil.CreateControlNodes(m_outfit_color3.ToArray())
                    , m_outfit_color3[0].ToString()
                )
            );

            // Chest Decal
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "  Chest"
                    , MachDataElementUtil.CreateControlNodes(m_decal_icon_1.ToArray())
                    , m_decal_icon_1[0].ToString()
                )
            );
            // Right Shoulder Decal
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "  Right Shoulder"
                    , MachDataElementUtil.CreateControlNodes(m_decal_icon_2.ToArray())
                    , m_decal_icon_2[0].ToString()
                )
            );
            // Left Shoulder Decal
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "  Left Shoulder"
                    , MachDataElementUtil.CreateControlNodes(m_decal_icon_3.ToArray())
                    , m_decal_icon_3[0].ToString()
                )
            );

            // Back Decal
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "  Back"
                    , MachDataElementUtil.CreateControlNodes(m_decal_icon_4.ToArray())
                    , m_decal_icon_4[0].ToString()
                )
            );
           
            // Hat Style
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Hat Pinstripe"
                    , "  Style"
                    , init_switch_control_nodes()
                    , "0"
                )
            );
            //Hat Color 1
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Hat Color 1"
                    , "  Primary"
                    , MachDataElementUtil.CreateControlNodes(m_hat_color1.ToArray())
                    , m_hat_color1[0].ToString()
                )
            );
            //Hat Color 2
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Hat Color 2"
                    , "  Secondary"
                    , MachDataElementUtil.CreateControlNodes(m_hat_color2.ToArray())
                    , m_hat_color2[0].ToString()
                )
            );
            //Hat Color 3
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "Hat Color 3"
                    , "  Accent"
                    , MachDataElementUtil.CreateControlNodes(m_hat_color3.ToArray())
                    , m_hat_color3[0].ToString()
                )
            );
            
            // Hat Decal
            vlist_elements.Add(
                MachDataElementUtil.MakeVListSubDataElement(
                    "  Helmet Decal"
                    , MachDataElementUtil.CreateControlNodes(m_decal_hat.ToArray())
                    , m_decal_hat[0].ToString()
                )
            );

            // Blank spaces at the bottom to allow last item to appear in the center.
            for (int index = 0; index < 11; ++index)
                vlist_elements.Add(MachDataElementUtil.MakeVListBlankLine());

            // Index 0 is FirstName and index 1 is LastName, so the Last Name row's id becomes the
            // default selection.
            IMachMenuButtonDisplayable select_element = vlist_elements[1];
            string default_selected = select_element.GetId();

            // Keys must equal the ids the rows were built with, because lookups use
            // GetCurrentSelectedID. Both dictionaries are created anew on each call, so repeated
            // initialisation does not hit duplicate-key errors from Add.
            m_color_picker_controls = new Dictionary<string, DORNEMEXColorPickerColor>();
            m_color_picker_controls.Add("Outfit Color 1", m_outfit_color1[0]);
            m_color_picker_controls.Add("Outfit Color 2", m_outfit_color2[0]);
            m_color_picker_controls.Add("Outfit Color 3", m_outfit_color3[0]);
            m_color_picker_controls.Add("Hat Color 1", m_hat_color1[0]);
            m_color_picker_controls.Add("Hat Color 2", m_hat_color2[0]);
            m_color_picker_controls.Add("Hat Color 3", m_hat_color3[0]);

            // The decal keys keep their two leading spaces, matching both the row labels and the
            // strings in get_decal_idx and get_decal_group.
            m_sprite_picker_controls = new Dictionary<string, PaintKitSpriteChooserData>();
            m_sprite_picker_controls.Add("  Chest", m_decal_icon_1[0]);
            m_sprite_picker_controls.Add("  Right Shoulder", m_decal_icon_2[0]);
            m_sprite_picker_controls.Add("  Left Shoulder", m_decal_icon_3[0]);
            m_sprite_picker_controls.Add("  Back", m_decal_icon_4[0]);
            m_sprite_picker_controls.Add("  Helmet Decal", m_decal_hat[0]);

            // The controller receives the rows, the id to select first, and the screen's animation
            // system.
            m_menu_controller.Initialize(vlist_elements, default_selected, m_anim_system);
        }

        /// <summary>
        /// Only stores the flag. get_screen_ready and mach_transition_on read it, so it must be set
        /// before either runs to affect the pages, the name rows and the prompts.
        /// </summary>
        void set_career_mode(bool is_career_mode)
        {
            m_career_mode = is_career_mode;
        }

        /// <summary>
        /// Sets up three title bar pages that list row ids. In career mode the first page shows the
        /// names and Preset; otherwise it shows Preset alone. The paint kit is then enabled in
        /// outfit builder mode for all car models, and this waits for it before creating the live
        /// outfit texture and applying the outfit. set_outfit_override builds only if the builder
        /// reports it is ready.
        /// </summary>
        IEnumerator get_screen_ready()
        {
            m_title_bar.Init(m_anim_system, m_menu_controller);
            if (m_career_mode)
                m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(true, "Primary Options", new string[] { "FirstName", "LastName", "Preset" }, new string[0]));
            else
                m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(true, "Primary Options", new string[] { "Preset" }, new string[0]));
            // The helmet page lists Hat Pinstripe, the first two hat colours and the helmet decal;
            // the outfit page lists style, the first two outfit colours and the four body decals.
            m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(true, "Helmet Coloring", new string[] { "Hat Pinstripe", "Hat Color 1", "Hat Color 2", "  Helmet Decal" }, new string[0]));
            m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(true, "Outfit Coloring", new string[] { "Outfit Style", "Outfit Color 1", "Outfit Color 2", "  Chest", "  Right Shoulder", "  Left Shoulder", "  Back" }, new string[0]));
            PaintKitCarTextureBuilder pkb = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance;
            yield return BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.EnablePaintKit(LeagueType.MAX, pkb.AllCarModels(), PaintKitCarTextureBuilder.PaintkitMode.OutfitBuilder);

            // The live texture is created after the paint kit is enabled and before
            // set_outfit_override, which copies the render texture into it.
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.CreateLiveOutfitTexture();
            set_outfit_override();

            // The B prompt is shown only outside career mode, and the alt1 prompt only in career
            // mode.
            show_cancel_button(!m_career_mode);
            show_alt1_button(m_career_mode);
        }

        /// <summary>
        /// Starts the title bar, shows or hides the name rows for the current mode, saves and
        /// replaces the skybox, and reapplies the outfit, all before the on animation plays.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            m_title_bar.StartMenu();
            show_name_entry(m_career_mode);
            m_skybox_material_was = RenderSettings.skybox;
            RenderSettings.skybox = m_skybox_material;
            set_outfit_override();

            yield return m_anim_system.PlayTransition(character_creator_transition_on, false);
        }

        /// <summary>
        /// Only plays the off animation. The skybox and the paint kit are restored separately by
        /// the CleanupScreen message.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            yield return m_anim_system.PlayTransition(character_creator_transition_off, false);
        }

        /// <summary>
        /// Releases the live outfit texture before disabling the paint kit, then restores the
        /// skybox that mach_transition_on saved.
        /// </summary>
        IEnumerator cleanup_screen()
        {
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.CleanupLiveOutfitTexture();
            yield return BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.DisablePaintKit();
            RenderSettings.skybox = m_skybox_material_was;
        }

        /// <summary>
        /// The row is enabled and shown, but the cursor cannot land on it.
        /// </summary>
        void set_as_visible_but_not_selectable(string id)
        {
            m_menu_controller.SetIsEnabledById(id, true);
            m_menu_controller.SetIsSelectableById(id, false);
            m_menu_controller.SetIsVisibleById(id, true);
        }

        /// <summary>
        /// Turns on all three flags, so the row is enabled, selectable and shown.
        /// </summary>
        void set_as_visible(string id)
        {
            m_menu_controller.SetIsEnabledById(id, true);
            m_menu_controller.SetIsSelectableById(id, true);
            m_menu_controller.SetIsVisibleById(id, true);
        }

        /// <summary>
        /// Turns off all three flags, so the row is disabled, unselectable and not shown.
        /// </summary>
        void set_as_hidden(string id)
        {
            m_menu_controller.SetIsEnabledById(id, false);
            m_menu_controller.SetIsSelectableById(id, false);
            m_menu_controller.SetIsVisibleById(id, false);
        }

        /// <summary>
        /// Hides both accent rows, then resets the scroll window so the list is laid out without
        /// them.
        /// </summary>
        void hide_third_color_options()
        {
            set_as_hidden("Outfit Color 3");
            set_as_hidden("Hat Color 3");
            m_menu_controller.ResetScrollWindow();
        }

        /// <summary>
        /// Removes the Preset row and resets the scroll window to match.
        /// </summary>
        void hide_preset_options()
        {
            set_as_hidden("Preset");
            m_menu_controller.ResetScrollWindow();
        }

        /// <summary>
        /// Makes Preset selectable and shown again, then resets the scroll window.
        /// </summary>
        void show_preset_options()
        {
            set_as_visible("Preset");
            m_menu_controller.ResetScrollWindow();
        }

        /// <summary>
        /// The snapshot taken here is what have_made_changes compares the list against.
        /// </summary>
        void mark_list_savepoint()
        {
            m_menu_controller.SaveSnapshot();
        }

        bool have_made_changes()
        {
            return m_menu_controller.ChangedFromSnapshot();
        }

        /// <summary>
        /// With more than one value, the row's choice count is set and its current value is
        /// selected by string; for example, a total of 5 with a current value of 2 selects "2". A
        /// row is made selectable again only if it is already visible, so a row hidden earlier
        /// stays hidden. With one value or none, the row is hidden. The scroll window is reset in
        /// both cases.
        /// </summary>
        void set_slider_value(SliderValueSetter val_setter)
        {
            if (val_setter.m_total_values > 1)
            {
                if (m_menu_controller.IsVisible(val_setter.m_menu_option))
                    set_as_visible(val_setter.m_menu_option);
                m_menu_controller.SetSubControlNumberOfChoices(val_setter.m_menu_option, val_setter.m_total_values);
                m_menu_controller.SetSubControlSelectedById(val_setter.m_menu_option, val_setter.m_cur_value.ToString());
            }
            else
                set_as_hidden(val_setter.m_menu_option);
            m_menu_controller.ResetScrollWindow();
        }

        /// <summary>
        /// Builds values 0 to n-1, labelled from m_labels, and replaces the row that has the same
        /// id. For example, n = 3 gives values 0, 1, 2 with the first three labels, and the row
        /// selects the string form of m_cur_value. The choice count is set after the row has been
        /// replaced.
        /// </summary>
        void update_switch_options(SwitchOptionsSetter opt_setter)
        {
            List<int> control_values = new List<int>();
            List<string> control_labels = new List<string>();

            for (int idx = 0; idx < opt_setter.m_total_values; ++idx)
            {
                control_values.Add(idx);
                control_labels.Add(opt_setter.m_labels[idx].label);
            }

            m_menu_controller.UpdateDataElement(opt_setter.m_menu_option_id, 
                MachDataElementUtil.MakeVListSubDataElement(
                        opt_setter.m_menu_option_id
                        , opt_setter.m_menu_option_label
                        , MachDataElementUtil.CreateControlNodes(control_values.ToArray(), control_labels.ToArray())
                        , opt_setter.m_cur_value.ToString()
                    )
            );
            m_menu_controller.SetSubControlNumberOfChoices(opt_setter.m_menu_option_id, opt_setter.m_total_values);
        }

        /// <summary>
        /// Selects the sub-control whose id is the integer's string form, for example 4 becomes
        /// "4".
        /// </summary>
        void set_value(SwitchValueSetter val_setter)
        {
            m_menu_controller.SetSubControlSelectedById(val_setter.m_menu_option, val_setter.m_cur_value.ToString());
        }

        /// <summary>
        /// The current row must be a decal row; otherwise the dictionary indexer throws. The picker
        /// opens at that row's on-screen height.
        /// </summary>
        IEnumerator popup_decal_picker()
        {
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];

            yield return m_decal_picker.Show(our_sprite_picker, m_menu_controller.GetSelectVisualPosition().y);
        }

        /// <summary>
        /// Redraws the picker with the builder's current decal set, for the current decal row and
        /// at its height.
        /// </summary>
        void switch_decal_sets()
        {
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];
            m_decal_picker.ChangeDecalSets(our_sprite_picker, m_menu_controller.GetSelectVisualPosition().y, m_anim_system);
        }

        /// <summary>
        /// Takes a snapshot of the slot for cancelling. The starting set is the slot's own set when
        /// it has an sfd whose set is 0 or above; otherwise it is the builder's current set. That
        /// set is written back to the builder before the picker opens.
        /// </summary>
        IEnumerator modify_decal()
        {
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];
            m_original_decal_selected.sfd = our_sprite_picker.sfd;
            m_original_decal_selected.sprite = our_sprite_picker.sprite;

            int starting_set;
            if (our_sprite_picker.sfd != null && our_sprite_picker.sfd.set >= 0)
                starting_set = our_sprite_picker.sfd.set;
            else
                starting_set = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.GetCurrentDecalSet();

            // Just in case it hasn't been set correctly by someone else.
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetCurrentDecalSet(starting_set);

            yield return popup_decal_picker();
        }

        /// <summary>
        /// Puts the snapshot sfd back on the chooser data, in m_outfit_def, and in the builder
        /// preview, and refreshes the row's display name. The picker is then hidden with false and
        /// the B prompt goes back to "Exit".
        /// </summary>
        IEnumerator cancel_decal_select()
        {
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];

            if (our_sprite_picker != null)
            {
                our_sprite_picker.sfd = m_original_decal_selected.sfd;
                int idx = get_decal_idx(m_menu_controller.GetCurrentSelectedID());
                m_outfit_def.decals[idx] = m_original_decal_selected.sfd;
                BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), m_original_decal_selected.sfd);
                set_decal_sprite_data(m_menu_controller.GetCurrentSelectedID(), m_original_decal_selected.sfd);
            }

            yield return m_decal_picker.HideDecals(false);
            m_b_mui_button_prompt.SetButtonPromptText("Exit");
        }

        /// <summary>
        /// m_outfit_def already holds whatever save_decal_slot last wrote for this slot. After the
        /// picker hides, that value is applied to the row's chooser data and sent to the builder
        /// again.
        /// </summary>
        IEnumerator accept_decal_select()
        {
            int decal_slot_idx = get_decal_idx(m_menu_controller.GetCurrentSelectedID());
            yield return m_decal_picker.HideDecals(true);
            m_b_mui_button_prompt.SetButtonPromptText("Exit");
            set_decal_sprite_data(m_menu_controller.GetCurrentSelectedID(), m_outfit_def.decals[decal_slot_idx]);
            // Make sure we send our update to the serializer.
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), m_outfit_def.decals[decal_slot_idx]);
        }
        /// <summary>
        /// Maps decal row ids to slots 0 to 4, in the same order as m_outfit_def.decals and the
        /// decals copied in set_character_state. Any other id gives -1, so callers that index the
        /// decal array must pass a decal row id.
        /// </summary>
        int get_decal_idx(string control_name)
        {
            int result = -1;
            if (control_name == "  Chest")
                result = 0;
            else if (control_name == "  Right Shoulder")
                result = 1;
            else if (control_name == "  Left Shoulder")
                result = 2;
            else if (control_name == "  Back")
                result = 3;
            else if (control_name == "  Helmet Decal")
                result = 4;
            return result;
        }

        /// <summary>
        /// Maps decal row ids to the builder's outfit graphic groups; any other id gives MAX.
        /// </summary>
        PaintKitCarTextureBuilder.DecalOutfitGraphicGroups get_decal_group(string control_name)
        {
            if (control_name == "  Chest")
                return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.CHEST;
            else if (control_name == "  Right Shoulder")
                return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.R_SHOULDER;
            else if (control_name == "  Left Shoulder")
                return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.L_SHOULDER;
            else if (control_name == "  Back")
                return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.BACK;
            else if (control_name == "  Helmet Decal")
                return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.HAT;
            return PaintKitCarTextureBuilder.DecalOutfitGraphicGroups.MAX;
        }

        /// <summary>
        /// Takes the picker's highlighted element, uses its label as the slot's display name, and
        /// stores its sfd in m_outfit_def and in the builder preview. The chooser data's own sfd is
        /// not changed here; accept_decal_select sets it through set_decal_sprite_data.
        /// </summary>
        void save_decal_slot()
        {
            // Get the current selection and modify the payload
            string selected = m_menu_controller.GetCurrentSelectedID();
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[selected];
            if (our_sprite_picker != null)
            {
                MachDecalListDataElement selected_data = m_decal_picker.GetSelectedPayload();
                our_sprite_picker.name = selected_data.GetLabel();
                int idx = get_decal_idx(selected);
                m_outfit_def.decals[idx] = selected_data.decal.sfd;
                BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), selected_data.decal.sfd);
            }
        }

        /// <summary>
        /// The builder moves to the next set, the picker redraws for it, and then the newly
        /// highlighted decal is saved to the slot.
        /// </summary>
        void next_decal_set()
        {
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.NextDecalSet();
            switch_decal_sets();
            save_decal_slot();
        }
        /// <summary>
        /// Same sequence as next_decal_set, moving to the previous set instead.
        /// </summary>
        void prev_decal_set()
        {
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.PrevDecalSet();
            switch_decal_sets();
            save_decal_slot();
        }

        /// <summary>
        /// True only when the current row id is one of the five decal keys.
        /// </summary>
        bool get_payload_has_sprite_picker()
        {
            return m_sprite_picker_controls.ContainsKey(m_menu_controller.GetCurrentSelectedID());
        }

        /// <summary>
        /// True only when the current row id is one of the six outfit and hat colour keys.
        /// </summary>
        bool get_payload_has_color_swatch()
        {
            return m_color_picker_controls.ContainsKey(m_menu_controller.GetCurrentSelectedID());
        }

        /// <summary>
        /// Returns the same fixed label every time.
        /// </summary>
        string change_color_text()
        {
            string result = "Change Color";
            return result;
        }
        /// <summary>
        /// Copies the three colour fields into the existing shared object rather than replacing it,
        /// so the row and the dictionary keep referring to one object. An id with no entry makes
        /// the indexer throw.
        /// </summary>
        void set_color_value(ColorValueSetter set_val)
        {
            DORNEMEXColorPickerColor dict_color = m_color_picker_controls[set_val.m_menu_option];
            if (dict_color != null)
            {
                dict_color.color_idx = set_val.m_cur_value.color_idx;
                dict_color.shading_idx = set_val.m_cur_value.shading_idx;
                dict_color.rainbow_color = set_val.m_cur_value.rainbow_color;
            }
        }

        /// <summary>
        /// Unpacks the message payload into the row id and the sfd.
        /// </summary>
        void set_decal_sprite_data(SFDValueSetter set_val)
        {
            set_decal_sprite_data(set_val.m_menu_option,set_val.m_cur_value);
        }

        /// <summary>
        /// Sets the chooser data's sfd. Its display name comes from the picker only when the sfd
        /// exists and its asset_bundle_idx is 0 or above; otherwise the name is null, as for an
        /// empty slot. The sfd is also written into the matching m_outfit_def slot. Nothing is sent
        /// to the builder here, so callers that need the preview to change call SetOneOutfitDecal
        /// themselves.
        /// </summary>
        void set_decal_sprite_data(string control_id, PaintKitCarTextureBuilder.SpriteFinderData sprite_finder)
        {
            PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[control_id];
          
            int idx = get_decal_idx(control_id);

            if (our_sprite_picker != null)
            {
                our_sprite_picker.sfd = sprite_finder;
                
                if (sprite_finder != null && sprite_finder.asset_bundle_idx >= 0)
                {
                    our_sprite_picker.name = m_decal_picker.GetDecalName(sprite_finder);
                }
                else
                {
                    our_sprite_picker.name = null;

                }
                m_outfit_def.decals[idx] = sprite_finder;
            }
        }

        /// <summary>
        /// FirstName and LastName get their own labels, and any other field id gets an empty label.
        /// The row is replaced by one holding a single node with the entered text.
        /// </summary>
        void set_name(NamePacket name_info)
        {
            string label = string.Empty;
            if (name_info.fieldId == "FirstName")
            {
                label = "First Name";
            }
            else if (name_info.fieldId == "LastName")
            {
                label = "Last Name";
            }

            string[] name = new string[] { name_info.nameEntry };
            m_menu_controller.UpdateDataElement(name_info.fieldId,
                MachDataElementUtil.MakeVListSubDataElement(
                    name_info.fieldId
                    , label
                    , MachDataElementUtil.CreateControlNodes(name)
                    , name[0]
                )
            );
        }

        /// <summary>
        /// Changes only the visible and selectable flags of the two name rows; their enabled flag
        /// is left as it was.
        /// </summary>
        void show_name_entry(bool show)
        {
            m_menu_controller.SetIsVisibleById("FirstName", show);
            m_menu_controller.SetIsSelectableById("FirstName", show);
            m_menu_controller.SetIsVisibleById("LastName", show);
            m_menu_controller.SetIsSelectableById("LastName", show);
        }

        /// <summary>
        /// A null sfd stays null; otherwise a new instance is built from it, so m_outfit_def never
        /// holds the CharacterState's own instances.
        /// </summary>
        PaintKitCarTextureBuilder.SpriteFinderData copy_sfd(PaintKitCarTextureBuilder.SpriteFinderData sfd)
        {
            return (sfd == null) ? null : new PaintKitCarTextureBuilder.SpriteFinderData(sfd);
        }

        /// <summary>
        /// Loads a saved character into the screen. Outfit Style is selected directly by its index
        /// string, while Hat Pinstripe goes through the HAT_PINSTRIPES conversion. Colours are
        /// copied into the shared colour objects, and the five decals are copied into m_outfit_def,
        /// shown on the rows and pushed to the builder. The outfit texture is not rebuilt here;
        /// SetOutfitOverride does that.
        /// </summary>
        void set_character_state(CharacterState cs)
        {
            m_menu_controller.SetSubControlSelectedById("Outfit Style", cs.OutfitMatIdx.ToString());
            // get_hat_pinstripe_idx undoes this conversion with the same table when the outfit is
            // built.
            m_menu_controller.SetSubControlSelectedById("Hat Pinstripe", CharacterStateConsts.convert_array_idx_to_selection(cs.HatMatIdx, CharacterStateConsts.HAT_PINSTRIPES).ToString());

            set_color_value(new ColorValueSetter ("Outfit Color 1",cs.OutfitColor1));
            set_color_value(new ColorValueSetter ("Outfit Color 2",cs.OutfitColor2));
            set_color_value(new ColorValueSetter("Outfit Color 3", cs.OutfitColor3));

            set_color_value(new ColorValueSetter ("Hat Color 1",cs.HatColor1));
            set_color_value(new ColorValueSetter ("Hat Color 2",cs.HatColor2));
            set_color_value(new ColorValueSetter ("Hat Color 3",cs.HatColor3));
            
            m_outfit_def.decals[0] = copy_sfd(cs.decals[0]);
            m_outfit_def.decals[1] = copy_sfd(cs.decals[1]);
            m_outfit_def.decals[2] = copy_sfd(cs.decals[2]);
            m_outfit_def.decals[3] = copy_sfd(cs.decals[3]);
            m_outfit_def.decals[4] = copy_sfd(cs.decals[4]);

            set_decal_sprite_data("  Chest", m_outfit_def.decals[0]);
            set_decal_sprite_data("  Right Shoulder", m_outfit_def.decals[1]);
            set_decal_sprite_data("  Left Shoulder", m_outfit_def.decals[2]);
            set_decal_sprite_data("  Back", m_outfit_def.decals[3]);
            set_decal_sprite_data("  Helmet Decal", m_outfit_def.decals[4]);

            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group("  Chest"), m_outfit_def.decals[0]);
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group("  Right Shoulder"), m_outfit_def.decals[1]);
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group("  Left Shoulder"), m_outfit_def.decals[2]);
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group("  Back"), m_outfit_def.decals[3]);
            BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SetOneOutfitDecal(get_decal_group("  Helmet Decal"), m_outfit_def.decals[4]);
        }

        /// <summary>
        /// These getters read the row payloads, so set_outfit_override builds with the colours
        /// currently shown in the menu.
        /// </summary>
        DORNEMEXColorPickerColor get_outfit_color_1_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Outfit Color 1");
        }

        DORNEMEXColorPickerColor get_outfit_color_2_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Outfit Color 2");
        }

        DORNEMEXColorPickerColor get_outfit_color_3_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Outfit Color 3");
        }

        int get_outfit_idx()
        {
            return m_menu_controller.GetPayloadById<int>("Outfit Style");
        }

        /// <summary>
        /// Turns the row's selection back into an array index with the same table that
        /// set_character_state used to convert it the other way.
        /// </summary>
        int get_hat_pinstripe_idx()
        {
            return CharacterStateConsts.convert_selection_to_array_idx(m_menu_controller.GetPayloadById<int>("Hat Pinstripe"), CharacterStateConsts.HAT_PINSTRIPES);
        }

        DORNEMEXColorPickerColor get_hat_color_1_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Hat Color 1");
        }

        DORNEMEXColorPickerColor get_hat_color_2_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Hat Color 2");
        }

        DORNEMEXColorPickerColor get_hat_color_3_start()
        {
            return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Hat Color 3");
        }

        /// <summary>
        /// The decal rows are always refreshed from m_outfit_def first. The texture is built only
        /// when all three outfit colour lists hold a non-null first entry and the builder reports
        /// it is ready. In that case the current colours, style and hat pinstripe indices are
        /// copied into m_outfit_def, the texture is built, and it is copied to the live texture.
        /// </summary>
        void set_outfit_override()
        {
            // For some reason decals lose their data if/when we preview the outfits.  That info is stored in a separate place(m_outfit_def) so set it.
            set_decal_sprite_data("  Chest", m_outfit_def.decals[0]);
            set_decal_sprite_data("  Right Shoulder", m_outfit_def.decals[1]);
            set_decal_sprite_data("  Left Shoulder", m_outfit_def.decals[2]);
            set_decal_sprite_data("  Back", m_outfit_def.decals[3]);
            set_decal_sprite_data("  Helmet Decal", m_outfit_def.decals[4]);

            if (m_outfit_color1.Count >= 1 && m_outfit_color1[0] != null &&
                m_outfit_color2.Count >= 1 && m_outfit_color2[0] != null &&
                m_outfit_color3.Count >= 1 && m_outfit_color3[0] != null &&
                BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.ReadyToBuildOutfit())
            {
                m_outfit_def.pinstripe1_start = get_outfit_color_1_start();
                m_outfit_def.pinstripe2_start = get_outfit_color_2_start();
                m_outfit_def.pinstripe3_start = get_outfit_color_3_start();
                m_outfit_def.outfit_pinstripe_idx = get_outfit_idx();

                m_outfit_def.outfit_hat_pinstripe_idx = get_hat_pinstripe_idx();
                m_outfit_def.hat_pinstripe1_start = get_hat_color_1_start();
                m_outfit_def.hat_pinstripe2_start = get_hat_color_2_start();
                m_outfit_def.hat_pinstripe3_start = get_hat_color_3_start();

                // The build comes first, because the copy that follows moves the freshly rendered
                // result into the live texture.
                BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.BuildOutfitTexture(m_outfit_def);
                BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.CopyRenderTextureToLiveTexture();
            }
        }

        /// <summary>
        /// Moves the menu cursor to the row with the given id.
        /// </summary>
        void set_selected_menu_option(string selected_item)
        {
            m_menu_controller.SetSelectedById(selected_item);
        }

        void show_cancel_button(bool show)
        {
            m_b_button_prompt.SetActive(show);
        }

        void show_alt1_button(bool show)
        {
            m_alt1_button_prompt.SetActive(show);
        }

        /// <summary>
        /// Fetches the B prompt component, builds the menu, and registers every message the screen
        /// answers. It then creates the two transition animators and initialises both pickers with
        /// the screen's animation system.
        /// </summary>
        protected override void mach_init()
        {
            m_b_mui_button_prompt = m_b_button_prompt.GetComponent<MUI_ButtonPrompt>();

            init_settings_controller();

            // Coroutine methods are registered with RegisterAction, methods without a return value
            // with RegisterImmediateAction, and methods that return values with RegisterRequest.
            m_msg_handler_registry.RegisterAction("SaveOutfitTextures", save_outfit_textures);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowCancelButton", show_cancel_button);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowAlt1Button", show_alt1_button);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterRequest<string, int>("GetPayloadById", get_payload_by_id);
            m_msg_handler_registry.RegisterRequest<string, DORNEMEXColorPickerColor>("GetColorById", get_color_by_id);
            m_msg_handler_registry.RegisterRequest<string, PaintKitCarTextureBuilder.SpriteFinderData>("GetSFDById", get_sfd_by_id);
            // Bound to the overload that takes an SFDValueSetter.
            m_msg_handler_registry.RegisterImmediateAction<SFDValueSetter>("SetSFDById", set_decal_sprite_data);
            m_msg_handler_registry.RegisterRequest<string, string>("GetNameById", get_string_by_id);
            m_msg_handler_registry.RegisterImmediateAction("MarkListSavepoint", mark_list_savepoint);
            m_msg_handler_registry.RegisterRequest<bool>("HaveMadeChanges", have_made_changes);
            m_msg_handler_registry.RegisterRequest<string>("CurrentSelection", get_current_menu_selection);
            m_msg_handler_registry.RegisterImmediateAction("HideThirdColorOptions", hide_third_color_options);
            m_msg_handler_registry.RegisterImmediateAction("HidePresets", hide_preset_options);
            m_msg_handler_registry.RegisterImmediateAction("ShowPresets", show_preset_options);
            m_msg_handler_registry.RegisterAction("GetScreenReady", get_screen_ready);
            m_msg_handler_registry.RegisterImmediateAction<bool>("SetCareerMode", set_career_mode);
            m_msg_handler_registry.RegisterImmediateAction<SwitchOptionsSetter>("UpdateSwitchOptions", update_switch_options);
            m_msg_handler_registry.RegisterAction("CleanupScreen", cleanup_screen);
            m_msg_handler_registry.RegisterRequest<bool>("DoesCurrentSelectionHaveSpriteSelector", get_payload_has_sprite_picker);
            m_msg_handler_registry.RegisterRequest<bool>("DoesCurrentSelectionHaveColorSwatch", get_payload_has_color_swatch);

            // Page changes and page queries go straight to the title bar.
            m_msg_handler_registry.RegisterImmediateAction<System.Action>("RightBumper", m_title_bar.NextPage);
            m_msg_handler_registry.RegisterImmediateAction<System.Action>("LeftBumper", m_title_bar.PrevPage);
            m_msg_handler_registry.RegisterRequest<int>("GetPage", m_title_bar.GetPage);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetAButtonPrompt", set_a_button_text);

            // ModifyDecal must come before CancelDecalSelect or AcceptDecalSelect, because it
            // takes the snapshot that cancelling restores.
            m_msg_handler_registry.RegisterAction("ModifyDecal", modify_decal);
            m_msg_handler_registry.RegisterImmediateAction("PickDecalUp", m_decal_picker.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("PickDecalDown", m_decal_picker.SelectDown);
            m_msg_handler_registry.RegisterImmediateAction("NextDecalSet", next_decal_set);
            m_msg_handler_registry.RegisterImmediateAction("PrevDecalSet", prev_decal_set);
            m_msg_handler_registry.RegisterAction("CancelDecalSelect", cancel_decal_select);
            m_msg_handler_registry.RegisterAction("AcceptDecalSelect", accept_decal_select);
            m_msg_handler_registry.RegisterImmediateAction("SaveDecalSlot", save_decal_slot);

            // ModifyPaintColor opens the picker on the selected colour row; PickColorUpdateColor
            // copies the picker's colour into that row's shared object.
            m_msg_handler_registry.RegisterAction("ModifyPaintColor", modify_paint_color);
            m_msg_handler_registry.RegisterAction("PickColorAcceptButton", m_color_picker.AcceptButtonPressed);
            m_msg_handler_registry.RegisterAction("PickColorBackButton", m_color_picker.BackButtonPressed);
            m_msg_handler_registry.RegisterImmediateAction("PickColorUp", m_color_picker.UpPressed);
            m_msg_handler_registry.RegisterImmediateAction("PickColorDown", m_color_picker.DownPressed);
            m_msg_handler_registry.RegisterRequest<bool>("PickColorDone", m_color_picker.DonePicking);
            m_msg_handler_registry.RegisterImmediateAction("PickColorUpdateColor", update_color);

            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowNameEntry", show_name_entry);
            m_msg_handler_registry.RegisterImmediateAction<NamePacket>("SetName", set_name);
            m_msg_handler_registry.RegisterImmediateAction<SliderValueSetter>("SetSliderMaxAndValue", set_slider_value);
            m_msg_handler_registry.RegisterImmediateAction<SwitchValueSetter>("SetValue", set_value);
            m_msg_handler_registry.RegisterImmediateAction<ColorValueSetter>("SetColorValue", set_color_value);
            m_msg_handler_registry.RegisterImmediateAction<CharacterState>("SetCharacterState", set_character_state);
            m_msg_handler_registry.RegisterImmediateAction("SetOutfitOverride", set_outfit_override);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetSelectedMenuOption", set_selected_menu_option);
            

            // The state names must exist on m_screen_animator's controller for the transitions to
            // play.
            character_creator_transition_on = new DORNEMEXAnimator(m_screen_animator, "CharacterCreator_TransitionOn", false);
            character_creator_transition_off = new DORNEMEXAnimator(m_screen_animator, "CharacterCreator_TransitionOff", false);
            m_color_picker.Init(m_anim_system);
            m_decal_picker.Init(m_anim_system);
        }

        /// <summary>
        /// Moves the picker to the selected row's height while keeping its x and z, then edits the
        /// row's shared colour object. The current row must be a colour row, or the indexer throws.
        /// </summary>
        IEnumerator modify_paint_color()
        {
            Vector3 color_picker_pos = m_color_picker.transform.position;
            color_picker_pos.y = m_menu_controller.GetSelectVisualPosition().y;
            m_color_picker.transform.position = color_picker_pos;

            yield return m_color_picker.ModifyPaintColor(m_color_picker_controls[m_menu_controller.GetCurrentSelectedID()]);
        }

        /// <summary>
        /// Copies the picker's colour into the selected row's shared object with CopyColor, so the
        /// object stays the same one the row and the dictionary hold.
        /// </summary>
        void update_color()
        {
            DORNEMEXColorPickerColor our_color = m_color_picker.GetColor();
            m_color_picker_controls[m_menu_controller.GetCurrentSelectedID()].CopyColor(our_color);
        }
	}
}
