/*
 * Drives a car paint-kit editing screen. A vertical menu of controls covers series, paint scheme,
 * base and stripe colors, decals, the car number and its colors, and rim style. update_car reads
 * the menu payloads back into m_our_paint_kit_def, PaintKitCarTextureBuilder renders it, and the
 * result is shown on UICar. mach_init builds the menu and binds every message name to a handler,
 * so outside code drives the screen by name. Color and decal controls share mutable payload
 * objects through two id-keyed dictionaries, which the pickers edit in place. Option visibility
 * follows the loaded league, career mode, the pinstripe's color layers and the car number texture
 * name.
 */
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.UI.PaintKitTextureBuilder;
using TMPro;

namespace DORNEMEX.UI.Screens.Common_PaintKit
{

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.UI;
  using DORNEMEX.UI.MachUI;
  using DORNEMEX.UI.Elements.MachElements;
  using DORNEMEX.GameState;
  using DORNEMEX.UI.ElementControllers.MachElementControllers;
  using StandardTransfers;
  using DORNEMEX.UI.Elements;

  /// <summary>
  /// Screen subclass whose per-session state is m_our_paint_kit_def plus the picker payload
  /// objects. mach_init resets both, so each screen init starts from the placeholder defaults set
  /// in init_settings_controller.
  /// </summary>
  public class Common_PaintKit : AMachScreen
  {
    private const bool ALLOW_MAKE_SELECT = false;
    /// <summary>
    /// Vertical menu holding every control. Ids such as "Base Paint" or "Decal 3" are the keys
    /// every getter and visibility call uses, so renaming an id means changing each string literal
    /// that names it.
    /// </summary>
    [SerializeField] private MachBasicVerticalListController m_menu_controller = null;
    [SerializeField] private Animator m_screen_animator = null;
    [SerializeField] private GameObject m_alt_1_button_prompt = null;
    [SerializeField] private GameObject m_b_button_prompt = null;
    /// <summary>
    /// Fetched from m_b_button_prompt in mach_init; the picker close paths reset its text to
    /// "Exit".
    /// </summary>
    private MUI_ButtonPrompt m_b_mui_button_prompt = null;
    [SerializeField] private MUI_ButtonPrompt m_a_mui_button_prompt = null;
    [SerializeField] private VL_TitleBarPages m_title_bar = null;
    /// <summary>
    /// Single color picker shared by all color controls; the object it edits comes from
    /// m_color_picker_controls for the selected id.
    /// </summary>
    [SerializeField] private ColorPicker m_color_picker = null;
    [SerializeField] private DecalPicker m_decal_picker = null;
    [SerializeField] private SeriesMakePicker m_series_make_picker = null;
    [SerializeField] private GameObject m_change_series_selected_text = null;
    [SerializeField] private TextMeshProUGUI m_series_name = null;

    /// <summary>
    /// Set by get_screen_ready; in career mode show_decal_mode hides every decal slot except Decal
    /// 4.
    /// </summary>
    private bool m_career_mode = false;

    /// <summary>
    /// Upper bound for the initial Paint Scheme choices built in init_settings_controller;
    /// build_car_tables later replaces the choice count with the texture builder's real total.
    /// </summary>
    private const int MAX_PINSTRIPES = 50;

    private void select_up()
    { m_menu_controller.SelectUp(); }

    private void select_down()
    { m_menu_controller.SelectDown(); }

    /// <summary>
    /// Waits for the menu to finish changing the value, then rebuilds the car so the preview
    /// matches the new choice; moving up or down only moves the cursor and so skips the rebuild.
    /// </summary>
    private IEnumerator select_left()
    { yield return m_menu_controller.SelectLeft(); update_car(); }

    private IEnumerator select_right()
    { yield return m_menu_controller.SelectRight(); update_car(); }



    /// <summary>
    /// Color and shade indices written into a stripe's end color whenever that stripe has fewer
    /// than two color layers, both in setup_pinstripe_options and when loading.
    /// </summary>
    const int BLACK_DEFAULT_COLOR_IDX = 22;
    const int BLACK_DEFAULT_SHADE_IDX = 7;

    /// <summary>
    /// Holds the slot's sfd and sprite as they were when modify_decal opened the picker, so
    /// cancel_decal_select can put the slot back.
    /// </summary>
    PaintKitSpriteChooserData m_original_decal_selected = null;
    private int m_original_color_modified_idx = 0;
    private int m_original_shade_modified_idx = 0;
    private int m_last_color_modified_idx = 0;
    private int m_last_shade_modified_idx = 0;

    public Common_PaintKit()
    {
    }

    /// <summary>
    /// Chooses the camera view for the selected control. A decal id first maps to its
    /// DecalCarGraphicGroups member, which is cast to CameraViews by numeric value. The string
    /// checks below then set the view explicitly for decals, the rim and the number controls. Any
    /// other id, for example "Base Paint", gets MAX from get_decal_group, fails the range check,
    /// matches no string and returns NONE.
    /// </summary>
    Common_PaintKitHandler.CameraViews get_special_car_cam_wanted()
    {
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.DecalCarGraphicGroups group = get_decal_group(m_menu_controller.GetCurrentSelectedID());

      Common_PaintKitHandler.CameraViews view = Common_PaintKitHandler.CameraViews.NONE;
      // MAX is what get_decal_group returns for non-decal ids, so only real decal groups are cast.
      if (group < PaintKitTextureBuilder.PaintKitCarTextureBuilder.DecalCarGraphicGroups.MAX)
      {
        view = (Common_PaintKitHandler.CameraViews)group;
      }

      {
        String control_name = m_menu_controller.GetCurrentSelectedID();

        if (control_name == "Decal 1")
        {
          view = Common_PaintKitHandler.CameraViews.HOOD;
        }
        else if (control_name == "Decal 2")
        {
          view = Common_PaintKitHandler.CameraViews.DECKLID;
        }
        else if (control_name == "Decal 3")
        {
          view = Common_PaintKitHandler.CameraViews.REAR_TV;
        }
        else if (control_name == "Decal 4")
        {
          view = Common_PaintKitHandler.CameraViews.FRONT_WHEEL;
        }
        else if (control_name == "Decal 5")
        {
          view = Common_PaintKitHandler.CameraViews.REAR_WHEEL;
        }
        else if (control_name == "Rim Style")
        {
          view = Common_PaintKitHandler.CameraViews.RIM;
        }
        else if (control_name == "Number Fill" || control_name == "Number Outline" || control_name == "Number Accent" || control_name == "Number")
        {
          view = Common_PaintKitHandler.CameraViews.NUMBER;
        }
      }

      return view;
    }


    /// <summary>
    /// Reads the payload behind the selected choice of the "Number" control. The id strings used by
    /// these getters must match the ones created in init_settings_controller.
    /// </summary>
    private CareerCarNumberId get_car_number()
    {
      CareerCarNumberId car_num = m_menu_controller.GetPayloadById<CareerCarNumberId>("Number");
      return car_num;
    }

    private DORNEMEXColorPickerColor get_car_number_fill_color()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Number Fill");
    }

    private DORNEMEXColorPickerColor get_car_number_outline_color()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Number Outline");
    }

    private DORNEMEXColorPickerColor get_car_number_accent_color()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Number Accent");
    }

    /// <summary>
    /// Returns the Paint Scheme index. A value of -1 means no pinstripe, and update_car and
    /// update_gradient_options both skip the pinstripe lookup for it.
    /// </summary>
    private int get_pinstripe()
    {
      return m_menu_controller.GetPayloadById<int>("Paint Scheme");
    }

    private DORNEMEXColorPickerColor get_pinstripe_1_start()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 1 Start");
    }
    private DORNEMEXColorPickerColor get_pinstripe_1_end()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 1 End");
    }

    private DORNEMEXColorPickerColor get_pinstripe_2_start()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 2 Start");
    }
    private DORNEMEXColorPickerColor get_pinstripe_2_end()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 2 End");
    }

    private DORNEMEXColorPickerColor get_pinstripe_3_start()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 3 Start");
    }
    private DORNEMEXColorPickerColor get_pinstripe_3_end()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Stripe 3 End");
    }

    /// <summary>
    /// The rim payload is the enum value itself, because the Rim Style control is built from the
    /// RIM_MAT_NAMES type.
    /// </summary>
    CarManager.TireLoader.RIM_MAT_NAMES get_car_rim_material()
    {
      return m_menu_controller.GetPayloadById<CarManager.TireLoader.RIM_MAT_NAMES>("Rim Style");
    }

    private DORNEMEXColorPickerColor get_base_color()
    {
      return m_menu_controller.GetPayloadById<DORNEMEXColorPickerColor>("Base Paint");
    }

    /// <summary>
    /// Cleared only by the DontCopyCarTextureAnymore message and set again in mach_init. While it
    /// is false, update_car returns at once, so no texture rebuild or UICar update happens.
    /// </summary>
    private bool m_update_car_with_camera = true;

    /// <summary>
    /// Copies every menu payload except decals into m_our_paint_kit_def, builds the texture, copies
    /// it to the live texture and hands that to UICar with the rim paint job. Decals are not read
    /// here; they enter the definition through save_decal_slot, the cancel and accept paths, and
    /// load_car_paint_kit.
    /// </summary>
    private void update_car()
    {
      if (!m_update_car_with_camera) { return; }
      // this will go through the menu state and actually generate the paint job on the white car texture and then update the car ui piece

      // first create the pinstripe definition
      m_our_paint_kit_def.pinstripe.ClearData();
      // ClearData runs first, so a Paint Scheme of -1 leaves an emptied pinstripe. Any index of 0
      // or more replaces the object with the builder's sprite finder for that index.
      int pinstripe = get_pinstripe();
      if (pinstripe >= 0)
      {
        m_our_paint_kit_def.pinstripe = PaintKitCarTextureBuilder.Instance.GetPinstripeSpriteFinder(pinstripe);
      }

      // get the base paint color
      m_our_paint_kit_def.base_color = get_base_color();

      // now the pinstripe colors
      m_our_paint_kit_def.pinstripe1_start = get_pinstripe_1_start();
      m_our_paint_kit_def.pinstripe1_end = get_pinstripe_1_end();
      m_our_paint_kit_def.pinstripe2_start = get_pinstripe_2_start();
      m_our_paint_kit_def.pinstripe2_end = get_pinstripe_2_end();
      m_our_paint_kit_def.pinstripe3_start = get_pinstripe_3_start();
      m_our_paint_kit_def.pinstripe3_end = get_pinstripe_3_end();

      // The setup type is set to DECAL on every rebuild; no other PaintSetupType is written
      // anywhere in this screen.
      m_our_paint_kit_def.wrap_or_decal = (int)PaintKitCarTextureBuilder.PaintKitDefinition.PaintSetupType.DECAL;
      m_our_paint_kit_def.rim_style = (int)get_car_rim_material();

      // now for the number
      m_our_paint_kit_def.car_number = get_car_number();
      m_our_paint_kit_def.car_number_fill_color = get_car_number_fill_color();
      m_our_paint_kit_def.car_number_outline_color = get_car_number_outline_color();
      m_our_paint_kit_def.car_number_accent_color = get_car_number_accent_color();

      // at this point our menu state and the render target use the same defintion
      // so now we update the render target and get the UI car to update
      PaintKitCarTextureBuilder.Instance.BuildCarTexture(m_our_paint_kit_def);
      // The texture is built into the render target first and only then copied to the live texture
      // that UICar receives, so this order must hold.
      PaintKitCarTextureBuilder.Instance.CopyRenderTextureToLiveTexture();
      UICar.Instance.SetupPaintKitCar((LeagueType)m_our_paint_kit_def.league, (int)m_our_paint_kit_def.model, PaintKitCarTextureBuilder.Instance.GetLiveCarTexture(), CarManager.CarManager.GetRimPaintjob(get_car_rim_material()));
    }


    /// <summary>
    /// Each list below holds one placeholder payload created in init_settings_controller. The menu
    /// control for that option is built from the list, and its first element is the object later
    /// registered in the picker dictionaries.
    /// </summary>
    private List<SeriesMakeChooserData> m_series_make = new List<SeriesMakeChooserData>();

    private List<DORNEMEXColorPickerColor> m_car_number_fill_color = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_car_number_outline_color = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_car_number_accent_color = new List<DORNEMEXColorPickerColor>();


    private List<DORNEMEXColorPickerColor> m_pinstripe_1_start = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_pinstripe_1_end = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_pinstripe_2_start = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_pinstripe_2_end = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_pinstripe_3_start = new List<DORNEMEXColorPickerColor>();
    private List<DORNEMEXColorPickerColor> m_pinstripe_3_end = new List<DORNEMEXColorPickerColor>();

    private List<DORNEMEXColorPickerColor> m_base_color = new List<DORNEMEXColorPickerColor>();


    private List<PaintKitSpriteChooserData> m_decal_icon_1 = new List<PaintKitSpriteChooserData>();
    private List<PaintKitSpriteChooserData> m_decal_icon_2 = new List<PaintKitSpriteChooserData>();
    private List<PaintKitSpriteChooserData> m_decal_icon_3 = new List<PaintKitSpriteChooserData>();
    private List<PaintKitSpriteChooserData> m_decal_icon_4 = new List<PaintKitSpriteChooserData>();
    private List<PaintKitSpriteChooserData> m_decal_icon_5 = new List<PaintKitSpriteChooserData>();

    /// <summary>
    /// Maps color control ids to their payload objects, the same instances held as element [0] of
    /// the lists above. modify_paint_shade and update_color change them in place. ContainsKey on
    /// this map is also how the screen decides whether the current selection has a color swatch.
    /// </summary>
    Dictionary<string, DORNEMEXColorPickerColor> m_color_picker_controls = new Dictionary<string, DORNEMEXColorPickerColor>();

    /// <summary>
    /// Same pattern for the five decal slots; membership here marks a selection as having a sprite
    /// selector.
    /// </summary>
    Dictionary<string, PaintKitSpriteChooserData> m_sprite_picker_controls = new Dictionary<string, PaintKitSpriteChooserData>();


    /// <summary>
    /// Comparison for List.Sort. Null on either side compares equal, and equal car numbers fall
    /// back to comparing the menu strings. Otherwise the integer difference orders ascending: 3
    /// against 12 gives -9, so 3 comes first.
    /// </summary>
    private int sort_by_car_number_then_menu_name(ICareerCarNumberInfo left, ICareerCarNumberInfo right)
    {
      if (left == null || right == null)
      {
        return 0;
      }
      else if (left.carNumber == right.carNumber)
      {
        return left.menuNumberString.CompareTo(right.menuNumberString);
      }
      else
      {
        return left.carNumber - right.carNumber;
      }
    }

    /// <summary>
    /// Builds the full control list with placeholder payloads and registers the shared payload
    /// objects in the two dictionaries. Every list and dictionary is cleared before it is filled,
    /// so calling this again from mach_init does not grow them. The Number control needs a
    /// non-empty career car number list, since its default is the first sorted entry's id.
    /// </summary>
    void init_settings_controller()
    {
      /// so first we need to get the car number ids
      List<ICareerCarNumberInfo> car_num_info = new List<ICareerCarNumberInfo>();
      List<MachVListBasicControlNode> car_number_identifiers = new List<MachVListBasicControlNode>();
      // Holder for the decal snapshot that modify_decal fills. It is created here so it exists
      // before any picker opens.
      m_original_decal_selected = new PaintKitSpriteChooserData();

      for (int i = 0; i < GSProxy.gameState.GetGameDataProvider().careerCarNumberList.Count; ++i)
      {
        car_num_info.Add(GSProxy.gameState.GetGameDataProvider().careerCarNumberList[i]);
      }

      // Sorted before the nodes are built, so the Number control lists its choices by car number,
      // with the menu string breaking ties.
      car_num_info.Sort(sort_by_car_number_then_menu_name);

      for (int i = 0; i < car_num_info.Count; ++i)
      {
        car_number_identifiers.Add(MachDataElementUtil.CreateControlNode(car_num_info[i].id, car_num_info[i].menuNumberString));
      }

      PaletteType palette_type = PaletteType.Car;

      {
        m_series_make.Clear();
        m_series_make.Add(new SeriesMakeChooserData());

        m_car_number_fill_color.Clear();
        // Every placeholder color uses index 7 with the BLACK_DEFAULT shade; loading replaces
        // these values through modify_paint_shade.
        m_car_number_fill_color.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_car_number_outline_color.Clear();
        m_car_number_outline_color.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_car_number_accent_color.Clear();
        m_car_number_accent_color.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_1_start.Clear();
        m_pinstripe_1_start.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_1_end.Clear();
        m_pinstripe_1_end.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_2_start.Clear();
        m_pinstripe_2_start.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_2_end.Clear();
        m_pinstripe_2_end.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_3_start.Clear();
        m_pinstripe_3_start.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_pinstripe_3_end.Clear();
        m_pinstripe_3_end.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_base_color.Clear();
        m_base_color.Add(new DORNEMEXColorPickerColor(7, BLACK_DEFAULT_SHADE_IDX, palette_type, false));

        m_decal_icon_1.Clear();
        m_decal_icon_1.Add(new PaintKitSpriteChooserData());

        m_decal_icon_2.Clear();
        m_decal_icon_2.Add(new PaintKitSpriteChooserData());

        m_decal_icon_3.Clear();
        m_decal_icon_3.Add(new PaintKitSpriteChooserData());

        m_decal_icon_4.Clear();
        m_decal_icon_4.Add(new PaintKitSpriteChooserData());

        m_decal_icon_5.Clear();
        m_decal_icon_5.Add(new PaintKitSpriteChooserData());
      }


      // The order of this list is the menu order. The decal entries run 1, 5, 4, 2, 3, and code
      // elsewhere finds them only by id.
      var settings_list = new List<MachVListSubDataElement>()
      {
        MachDataElementUtil.MakeVListSubDataElement(
          "Series / Manufacturer"
          , "Series"
          , MachDataElementUtil.CreateControlNodes(m_series_make.ToArray())
          , m_series_make[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Paint Scheme"
          , MachDataElementUtil.CreateControlNodes(-1, MAX_PINSTRIPES, 1)
          , "0"
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Base Paint"
          , MachDataElementUtil.CreateControlNodes(m_base_color.ToArray())
          , m_base_color[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 1 Start"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_1_start.ToArray())
          , m_pinstripe_1_start[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 1 End"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_1_end.ToArray())
          , m_pinstripe_1_end[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 2 Start"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_2_start.ToArray())
          , m_pinstripe_2_start[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 2 End"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_2_end.ToArray())
          , m_pinstripe_2_end[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 3 Start"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_3_start.ToArray())
          , m_pinstripe_3_start[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Stripe 3 End"
          , MachDataElementUtil.CreateControlNodes(m_pinstripe_3_end.ToArray())
          , m_pinstripe_3_end[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Decal 1"
          , MachDataElementUtil.CreateControlNodes(m_decal_icon_1.ToArray())
          , m_decal_icon_1[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Decal 5"
          , MachDataElementUtil.CreateControlNodes(m_decal_icon_5.ToArray())
          , m_decal_icon_5[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Decal 4"
          , MachDataElementUtil.CreateControlNodes(m_decal_icon_4.ToArray())
          , m_decal_icon_4[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Decal 2"
          , MachDataElementUtil.CreateControlNodes(m_decal_icon_2.ToArray())
          , m_decal_icon_2[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Decal 3"
          , MachDataElementUtil.CreateControlNodes(m_decal_icon_3.ToArray())
          , m_decal_icon_3[0].ToString()
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Number"
          , car_number_identifiers
          , car_number_identifiers[0].id
        )
        ,
          MachDataElementUtil.MakeVListSubDataElement(
          "Number Fill"
          , MachDataElementUtil.CreateControlNodes(m_car_number_fill_color.ToArray())
          , m_car_number_fill_color[0].ToString()
        )
        ,
        MachDataElementUtil.MakeVListSubDataElement(
          "Number Outline"
          , MachDataElementUtil.CreateControlNodes(m_car_number_outline_color.ToArray())
          , m_car_number_outline_color[0].ToString()
        )
        ,
        MachDataElementUtil.MakeVListSubDataElement(
          "Number Accent"
          , MachDataElementUtil.CreateControlNodes(m_car_number_accent_color.ToArray())
          , m_car_number_accent_color[0].ToString()
        )
        ,
        MachDataElementUtil.MakeVListSubDataElement(
          "Rim Style"
          , MachDataElementUtil.CreateControlNodes(typeof(CarManager.TireLoader.RIM_MAT_NAMES))
          , ((CarManager.TireLoader.RIM_MAT_NAMES.Rim_BlackYellow_Mat).ToString())
        )
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 1")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 2")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 3")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 4")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 5")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 6")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 7")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 8")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 9")
        ,
          (MachVListSubDataElement) MachDataElementUtil.MakeVListCategory("Buffer Bar 10")
      };

      // The first entry, Series / Manufacturer, becomes the initial selection handed to
      // Initialize.
      IMachMenuButtonDisplayable first_selectable_item = settings_list[0];
      string start_id = first_selectable_item.GetId();
      m_menu_controller.Initialize(settings_list, start_id, m_anim_system);
      // Sets the Rim Style choice count to 15 once the control exists, separately from the
      // RIM_MAT_NAMES members the control was built from.
      m_menu_controller.SetSubControlNumberOfChoices("Rim Style", 15);

      // setup the color controls
      m_color_picker_controls.Clear();
      // The values are element [0] of each list, the same objects passed to the menu above, so
      // edits made through this map change those list elements.
      m_color_picker_controls.Add("Number Fill", m_car_number_fill_color[0]);
      m_color_picker_controls.Add("Number Outline", m_car_number_outline_color[0]);
      m_color_picker_controls.Add("Number Accent", m_car_number_accent_color[0]);
      m_color_picker_controls.Add("Stripe 1 Start", m_pinstripe_1_start[0]);
      m_color_picker_controls.Add("Stripe 1 End", m_pinstripe_1_end[0]);
      m_color_picker_controls.Add("Stripe 2 Start", m_pinstripe_2_start[0]);
      m_color_picker_controls.Add("Stripe 2 End", m_pinstripe_2_end[0]);
      m_color_picker_controls.Add("Stripe 3 Start", m_pinstripe_3_start[0]);
      m_color_picker_controls.Add("Stripe 3 End", m_pinstripe_3_end[0]);
      m_color_picker_controls.Add("Base Paint", m_base_color[0]);



      // and the sprite picker controls
      m_sprite_picker_controls.Clear();
      m_sprite_picker_controls.Add("Decal 1", m_decal_icon_1[0]);
      m_sprite_picker_controls.Add("Decal 2", m_decal_icon_2[0]);
      m_sprite_picker_controls.Add("Decal 3", m_decal_icon_3[0]);
      m_sprite_picker_controls.Add("Decal 4", m_decal_icon_4[0]);
      m_sprite_picker_controls.Add("Decal 5", m_decal_icon_5[0]);
    }



    /// <summary>
    /// Animator wrappers created at the end of mach_init and played through m_anim_system during
    /// load and during the on and off transitions.
    /// </summary>
    private DORNEMEXAnimator m_paint_kit_start_offscreen = null;
    private DORNEMEXAnimator m_paint_kit_transition_on = null;
    private DORNEMEXAnimator m_paint_kit_transition_off = null;



    /// <summary>
    /// Starts the UI car rotating before the on animation, so it is already turning when the screen
    /// appears.
    /// </summary>
    protected override IEnumerator mach_transition_on()
    {
      UICar.GetMovement().StartRotatingImmediateAnim();
      yield return m_anim_system.PlayTransition(
        m_paint_kit_transition_on
        , false
      );
    }

    protected override IEnumerator mach_transition_off()
    {
      /// if we had selected car appearances for the purposes of paint kit, we (1) don't want them to last longer than the paint kit screen lasts, and (2) we
      /// submit false information
      {
        CarAppearanceId id;
        // The appearance to unload is the career one when career progress exists, and otherwise
        // the local custom appearance of a league.
        if (GSProxy.gameState.GetCareerProgress() != null)
        {
          id = CarAppearanceId.CAREER_ID;
        }
        else
        {
          // Outside career, the league comes from the one currently active in LeagueManager, not
          // from the definition's league.
          var league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
          id = CarAppearanceId.GetLocalCustomAppearanceId(league);
        }
        CarAppearanceManager.UnloadCarAppearance(id);
        yield return UICar.SetCarAppearance(id, null);
      }

      yield return m_anim_system.PlayTransition(
        m_paint_kit_transition_off
        , false
      );

      // Runs after the off animation has finished, so the live texture stays in place while the
      // screen animates away.
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.CleanupLiveCarTexture();
    }


    /// <summary>
    /// Working definition that every edit writes into. mach_init replaces it with a FORD/CUP
    /// definition, and load_car_paint_kit gives it the requested league and model.
    /// </summary>
    private PaintKitCarTextureBuilder.PaintKitDefinition m_our_paint_kit_def;

    /// <summary>
    /// Enables, makes selectable and shows a control in one step. Ids the title bar does not report
    /// as a page option are left untouched.
    /// </summary>
    private void set_as_visible(String id)
    {
      // the id must be active
      if (m_title_bar.PageHasThisOption(id))
      {
        m_menu_controller.SetIsEnabledById(id, true);
        m_menu_controller.SetIsSelectableById(id, true);
        m_menu_controller.SetIsVisibleById(id, true);
      }
    }
    /// <summary>
    /// Mirror of set_as_visible: it disables, makes unselectable and hides a control, under the
    /// same page-option check.
    /// </summary>
    private void set_as_hidden(String id)
    {
      // the id must be active
      if (m_title_bar.PageHasThisOption(id))
      {
        m_menu_controller.SetIsEnabledById(id, false);
        m_menu_controller.SetIsSelectableById(id, false);
        m_menu_controller.SetIsVisibleById(id, false);
      }
    }

    void hide_decals()
    {
      set_as_hidden("Decal 1");
      set_as_hidden("Decal 2");
      set_as_hidden("Decal 3");
      set_as_hidden("Decal 4");
      set_as_hidden("Decal 5");
    }

    void show_decals()
    {
      set_as_visible("Decal 1");
      set_as_visible("Decal 2");
      set_as_visible("Decal 3");
      set_as_visible("Decal 4");
      set_as_visible("Decal 5");
    }

    /// <summary>
    /// Resets option visibility for the current state. It first shows all decals and Paint Scheme,
    /// then sets the stripe colors from the pinstripe. It then hides Decals 2 and 3 for any league
    /// other than INVALID, and Decals 1, 2, 3 and 5 in career mode, leaving only Decal 4. The hides
    /// must come after show_decals or they would be undone.
    /// </summary>
    private void show_decal_mode()
    {
      show_decals();
      set_as_visible("Paint Scheme");

      // -1 is the no-pinstripe choice, so all six stripe colors are hidden. Otherwise each
      // stripe's visibility is decided by its layer count.
      if (get_payload_by_id("Paint Scheme") == -1)
      {
        hide_pinstripe_colors_mode();
      }
      else
      {
        show_pinstripe_colors_mode();
      }

      if (m_our_paint_kit_def.league != LeagueType.INVALID)
      {
        set_as_hidden("Decal 2");
        set_as_hidden("Decal 3");
      }

      if (m_career_mode)
      {
        set_as_hidden("Decal 1");
        set_as_hidden("Decal 2");
        set_as_hidden("Decal 3");
        set_as_hidden("Decal 5");
      }

      m_menu_controller.ResetScrollWindow();
    }

    /// <summary>
    /// Shows only the stripe colors that the current pinstripe's layers allow, through
    /// update_gradient_options.
    /// </summary>
    void show_pinstripe_colors_mode()
    {
      update_gradient_options();
      m_menu_controller.ResetScrollWindow();
    }

    void hide_pinstripe_colors_mode()
    {
      set_as_hidden("Stripe 1 Start");
      set_as_hidden("Stripe 1 End");
      set_as_hidden("Stripe 2 Start");
      set_as_hidden("Stripe 2 End");
      set_as_hidden("Stripe 3 Start");
      set_as_hidden("Stripe 3 End");

      m_menu_controller.ResetScrollWindow();
    }

    /// <summary>
    /// Queries the color layer count of each of the three stripes of the current pinstripe and
    /// applies it. For a Paint Scheme below 0 nothing changes, and the stripe controls keep
    /// whatever visibility they had.
    /// </summary>
    void update_gradient_options()
    {
      if (get_pinstripe() >= 0)
      {
        setup_pinstripe_options(0, PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 0));
        setup_pinstripe_options(1, PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 1));
        setup_pinstripe_options(2, PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 2));
      }
    }

    /// <summary>
    /// Sets visibility and titles for one stripe, 0, 1 or 2, from its layer count. A count of 0
    /// hides start and end. A count of 1 shows start titled "Stripe N", hides end and resets the
    /// end color to the BLACK_DEFAULT indices. A count of 2 shows both, with start titled "Stripe N
    /// Start". Any other count leaves the stripe as it was. The method then sets the number color
    /// controls from the car number texture.
    /// </summary>
    private void setup_pinstripe_options(int pinstripe, int total_layers)
    {
      string start = "Stripe 1 Start";
      string end = "Stripe 1 End";
      // ending is element [0] of the matching end list, the same object stored in
      // m_color_picker_controls, so the reset below changes the stored end color directly.
      DORNEMEXColorPickerColor ending = m_pinstripe_1_end[0];
      if (pinstripe == 1)
      {
        start = "Stripe 2 Start";
        end = "Stripe 2 End";
        ending = m_pinstripe_2_end[0];
      }
      else if (pinstripe == 2)
      {
        start = "Stripe 3 Start";
        end = "Stripe 3 End";
        ending = m_pinstripe_3_end[0];
      }

      if (total_layers == 0)
      {
        set_as_hidden(start);
        set_as_hidden(end);
      }
      else if (total_layers == 1)
      {
        // The stripe argument is zero-based, so stripe 0 is titled "Stripe 1".
        m_menu_controller.SetTitle(start, "Stripe " + (pinstripe + 1).ToString());
        set_as_visible(start);
        set_as_hidden(end);
        ending.color_idx = BLACK_DEFAULT_COLOR_IDX;
        ending.shading_idx = BLACK_DEFAULT_SHADE_IDX;
        ending.rainbow_color = false;
      }
      else if (total_layers == 2)
      {
        m_menu_controller.SetTitle(start, "Stripe " + (pinstripe + 1).ToString() + " Start");
        set_as_visible(start);
        set_as_visible(end);
      }

      bool set_special = false;

      // This block does not depend on the stripe argument, so each of the three calls from
      // update_gradient_options gives the same number color visibility.
      ICareerCarNumberInfo car_num_info = GSProxy.gameState.GetGameDataProvider().careerCarNumberList.GetById(get_car_number());
      // The texture name is split on underscores and its second part inspected. The prefix test is
      // case-insensitive, but the digits are read from the string as it stands.
      String[] id_parts = car_num_info.numTexture.name.Split('_');
      if (id_parts.Length >= 2)
      {
        if (id_parts[1].ToLower().StartsWith("color"))
        {
          set_special = true;

          //color followed by one digit for each layer (1=visible, 0=hidden)
          int offset = "color".Length;

          // Each digit after the prefix switches one layer. For a name like "num_color101", part 1
          // is "color101" and offset is 5, so the digits 1, 0 and 1 show Fill, hide Outline and
          // show Accent.
          if (id_parts[1][offset + 0] - '0' > 0)
          {
            set_as_visible("Number Fill");
          }
          else
          {
            set_as_hidden("Number Fill");
          }
          if (id_parts[1][offset + 1] - '0' > 0)
          {
            set_as_visible("Number Outline");
          }
          else
          {
            set_as_hidden("Number Outline");
          }
          if (id_parts[1][offset + 2] - '0' > 0)
          {
            set_as_visible("Number Accent");
          }
          else
          {
            set_as_hidden("Number Accent");
          }
        }
      }

      // Names without the color prefix, or with fewer than two parts, fall back to showing Fill
      // only.
      if (!set_special)
      {
        set_as_visible("Number Fill");
        set_as_hidden("Number Outline");
        set_as_hidden("Number Accent");
      }
    }

    /// <summary>
    /// Hides the Rim Style option, then resets the scroll window as the other visibility changers
    /// do.
    /// </summary>
    void hide_rim_color_selector()
    {
      set_as_hidden("Rim Style");

      m_menu_controller.ResetScrollWindow();
    }

    /// <summary>
    /// Sets the Paint Scheme choice count to the builder's pinstripe total plus one, and creates
    /// the live texture that update_car copies into. The extra choice lines up with the -1
    /// no-pinstripe value the control starts from: with 12 pinstripes there are 13 choices.
    /// load_car_paint_kit calls this before its first update_car.
    /// </summary>
    void build_car_tables()
    {
      int total_pinstripes = PaintKitCarTextureBuilder.Instance.GetTotalPinstripes() + 1;
      m_menu_controller.SetSubControlNumberOfChoices("Paint Scheme", total_pinstripes);
      PaintKitCarTextureBuilder.Instance.CreateLiveCarTexture();
    }

    /// <summary>
    /// Gives player state a separate definition object copied from the working one, rather than
    /// m_our_paint_kit_def itself. It then takes a new menu snapshot so HaveMadeChanges compares
    /// against what was just saved. Last, it saves the cam target and car number textures from the
    /// working definition.
    /// </summary>
    private IEnumerator save_car_paint_kit()
    {
      PaintKitCarTextureBuilder.PaintKitDefinition saving_paint_kit_def = new PaintKitCarTextureBuilder.PaintKitDefinition(m_our_paint_kit_def.model, (LeagueType)m_our_paint_kit_def.league);
      saving_paint_kit_def.CopyPaintKitDefinition(m_our_paint_kit_def);
      GSProxy.playerState.SetPaintKitDefinition(saving_paint_kit_def);
      m_menu_controller.SaveSnapshot();

      yield return PaintKitCarTextureBuilder.Instance.SaveCarPaintKitCamTargetTexture(m_our_paint_kit_def);
      yield return PaintKitCarTextureBuilder.Instance.SaveCarNumberTargetTexture(m_our_paint_kit_def);
    }

    /// <summary>
    /// Copies the color index, shade index and rainbow flag into the registered payload object
    /// instead of replacing it, so the list and the dictionary keep sharing one instance. The
    /// indexer throws for an id that is not a color control; the null check covers only a null
    /// stored value.
    /// </summary>
    void modify_paint_shade(string control_id, DORNEMEXColorPickerColor color)
    {
      DORNEMEXColorPickerColor color_control = m_color_picker_controls[control_id];
      if (color_control != null)
      {
        color_control.color_idx = color.color_idx;
        color_control.shading_idx = color.shading_idx;
        color_control.rainbow_color = color.rainbow_color;
      }
    }

    /// <summary>
    /// Copies the color picker's current color into the selected control's payload and rebuilds the
    /// car. The current selection must be a color control, since the dictionary lookup has no
    /// fallback.
    /// </summary>
    void update_color()
    {
      DORNEMEXColorPickerColor our_color = m_color_picker.GetColor();
      m_color_picker_controls[m_menu_controller.GetCurrentSelectedID()].CopyColor(our_color);
      update_car();
    }

    /// <summary>
    /// Looks up the decal payload for a slot id. Ids outside Decal 1 to Decal 5 are not keys, and
    /// the indexer throws for them.
    /// </summary>
    PaintKitSpriteChooserData get_decal_sprite_data(String control_id)
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[control_id];

      return our_sprite_picker;
    }

    /// <summary>
    /// Stores the sprite finder on the slot's payload and refreshes its name. A finder with
    /// asset_bundle_idx of 0 or more takes its name from the decal picker; a null finder or a
    /// negative index clears the name.
    /// </summary>
    void set_decal_sprite_data(String control_id, PaintKitCarTextureBuilder.SpriteFinderData sprite_finder)
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[control_id];
      if (our_sprite_picker != null)
      {
        our_sprite_picker.sfd = sprite_finder;
        if (sprite_finder != null && sprite_finder.asset_bundle_idx >= 0)
        {
          our_sprite_picker.name = m_decal_picker.GetDecalName(sprite_finder);
        }
        else { our_sprite_picker.name = null; }
      }
    }


    /// <summary>
    /// Selects the Paint Scheme choice whose string equals the index the builder finds for the
    /// given sprite finder.
    /// </summary>
    void find_pinstripe_selector(String control_id, PaintKitCarTextureBuilder.SpriteFinderData sprite_finder)
    {
      m_menu_controller.SetSubControlSelectedById(control_id, PaintKitCarTextureBuilder.Instance.FindPinstripeSpriteIdx(m_our_paint_kit_def, sprite_finder).ToString());
    }

    /// <summary>
    /// Retitles the five decal slots from the league's hasWings flag. Without wings, Decals 2 and 3
    /// read "---", and show_decal_mode hides those two for any league other than INVALID.
    /// </summary>
    void update_decal_placement_titles()
    {
      // first figure out what parts are supported
      bool league_has_wings = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo((LeagueType)m_our_paint_kit_def.league).hasWings;

      String hood = "Hood";
      String deck_lid = "---";
      String tv = "---";
      String front_wheel = "Side Panel Small";
      String rear_wheel = "Side Panel Large";

      if (league_has_wings)
      {
        hood = "Front Wing";
        deck_lid = "Wing Top";
        tv = "Wing Bottom";
        front_wheel = "Wing Side";
        rear_wheel = "Side Panel";
      }

      m_menu_controller.SetTitle("Decal 1", hood);
      m_menu_controller.SetTitle("Decal 2", deck_lid);
      m_menu_controller.SetTitle("Decal 3", tv);
      m_menu_controller.SetTitle("Decal 4", front_wheel);
      m_menu_controller.SetTitle("Decal 5", rear_wheel);
    }

    /// <summary>
    /// A valid league writes its short name to the series label; an invalid one leaves the label
    /// unchanged.
    /// </summary>
    void set_make_and_series(int model_idx, LeagueType league)
    {
      if (LeagueManager.IsValidLeague(league))
      {
        ILeagueInfo league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league);

        m_series_name.text = league_info.shortName;
      }
    }

    /// <summary>
    /// Loads the stored definition for the requested league into the menu and the builder, in an
    /// order that matters. League and model go into m_our_paint_kit_def first, so titles, series
    /// name and builder tables match. Menu controls and payloads are then set from the loaded copy.
    /// After the off-screen animation, update_car rebuilds everything except decals. Decals are
    /// then pushed in and a snapshot taken. The final copy to UICar waits one frame for the
    /// texture.
    /// </summary>
    private IEnumerator load_car_paint_kit(CommonPaintKitParams paint_kit_params)
    {
      // we need to load the correct model and car number textures for this
      PaintKitCarTextureBuilder.PaintKitDefinition loaded_paint_kit_def = new PaintKitCarTextureBuilder.PaintKitDefinition(paint_kit_params.car_model, paint_kit_params.league_type);
      // Reads from a fresh copy of the stored definition rather than from the player state object
      // itself.
      loaded_paint_kit_def.CopyPaintKitDefinition(GSProxy.playerState.GetPaintKitDefinition(paint_kit_params.league_type));
      m_our_paint_kit_def.league = paint_kit_params.league_type;
      m_our_paint_kit_def.model = paint_kit_params.car_model;
      set_make_and_series((int)m_our_paint_kit_def.model, (LeagueType)m_our_paint_kit_def.league);
      update_decal_placement_titles();

      build_car_tables();

      // the car number
      m_menu_controller.SetSubControlSelectedById("Number", loaded_paint_kit_def.car_number.ToString());
      // rim_style is stored as an int; Enum.GetName turns it back into the member name that the
      // Rim Style choices are keyed by, as the default in init_settings_controller also shows.
      m_menu_controller.SetSubControlSelectedById("Rim Style", Enum.GetName(typeof(CarManager.TireLoader.RIM_MAT_NAMES), loaded_paint_kit_def.rim_style));

      // Runs before the Paint Scheme selection is restored below; update_gradient_options near the
      // end applies stripe visibility again for the restored pinstripe.
      show_decal_mode();

      // Base and number colors are copied into the existing payload objects, not assigned, so the
      // menu and the dictionary stay linked.
      modify_paint_shade("Base Paint", loaded_paint_kit_def.base_color);

      // and our decals
      {
        PaletteType palette_type = PaletteType.Car;

        set_decal_sprite_data("Decal 1", loaded_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.HOOD]);
        set_decal_sprite_data("Decal 2", loaded_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.DECKLID]);
        set_decal_sprite_data("Decal 3", loaded_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_TV]);
        set_decal_sprite_data("Decal 4", loaded_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.FRONT_WHEEL]);
        set_decal_sprite_data("Decal 5", loaded_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_WHEEL]);

        // now select the sprite ids for the pinstripes
        find_pinstripe_selector("Paint Scheme", loaded_paint_kit_def.pinstripe);

        // and the pinstripe colors themselves
        modify_paint_shade("Stripe 1 Start", loaded_paint_kit_def.pinstripe1_start);
        // An end color is kept only for a two-layer stripe; otherwise the end slot is reset to the
        // BLACK_DEFAULT indices, as setup_pinstripe_options does for one layer. get_pinstripe
        // already reflects the selection made by find_pinstripe_selector above.
        if (PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 0) == 2)
        {
          modify_paint_shade("Stripe 1 End", loaded_paint_kit_def.pinstripe1_end);
        }
        else
        {
          modify_paint_shade("Stripe 1 End", new DORNEMEXColorPickerColor(BLACK_DEFAULT_COLOR_IDX, BLACK_DEFAULT_SHADE_IDX, palette_type, false));
        }

        modify_paint_shade("Stripe 2 Start", loaded_paint_kit_def.pinstripe2_start);
        if (PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 1) == 2)
        {
          modify_paint_shade("Stripe 2 End", loaded_paint_kit_def.pinstripe2_end);
        }
        else
        {
          modify_paint_shade("Stripe 2 End", new DORNEMEXColorPickerColor(BLACK_DEFAULT_COLOR_IDX, BLACK_DEFAULT_SHADE_IDX, palette_type, false));
        }

        modify_paint_shade("Stripe 3 Start", loaded_paint_kit_def.pinstripe3_start);
        if (PaintKitCarTextureBuilder.Instance.GetColorLayersOfPinstripe(get_pinstripe(), 2) == 2)
        {
          modify_paint_shade("Stripe 3 End", loaded_paint_kit_def.pinstripe3_end);
        }
        else
        {
          modify_paint_shade("Stripe 3 End", new DORNEMEXColorPickerColor(BLACK_DEFAULT_COLOR_IDX, BLACK_DEFAULT_SHADE_IDX, palette_type, false));
        }
      }

      // numbers
      modify_paint_shade("Number Fill", loaded_paint_kit_def.car_number_fill_color);
      modify_paint_shade("Number Outline", loaded_paint_kit_def.car_number_outline_color);
      modify_paint_shade("Number Accent", loaded_paint_kit_def.car_number_accent_color);


      // The screen is placed at its off-screen pose before the first rebuild of the car.
      yield return m_anim_system.PlayTransition(
          m_paint_kit_start_offscreen
          , false
      );

      // force an update here
      update_car();

      //so now we want to populate our render target with everything from the loaded kit
      {
        // update_car skips decals, so the loaded slots are copied here from the sprite payloads
        // into the working definition, and UpdateAllDecals then applies them together.
        PaintKitSpriteChooserData scd = get_decal_sprite_data("Decal 1");
        m_our_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.HOOD] = scd.sfd;
        scd = get_decal_sprite_data("Decal 2");
        m_our_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.DECKLID] = scd.sfd;
        scd = get_decal_sprite_data("Decal 3");
        m_our_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_TV] = scd.sfd;
        scd = get_decal_sprite_data("Decal 4");
        m_our_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.FRONT_WHEEL] = scd.sfd;
        scd = get_decal_sprite_data("Decal 5");
        m_our_paint_kit_def.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_WHEEL] = scd.sfd;
      }
      PaintKitCarTextureBuilder.Instance.UpdateAllDecals(m_our_paint_kit_def);

      update_gradient_options();

      // The snapshot is taken after every loaded value is in place, so loading alone does not
      // count as a change.
      m_menu_controller.SaveSnapshot();

      // now we have to get the car update too
      yield return null;
      /// the texture is only ready for the car on the next frame
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.CopyRenderTextureToLiveTexture();
      // Same handoff to UICar as at the end of update_car, repeated here after the one-frame wait.
      UICar.Instance.SetupPaintKitCar((LeagueType)m_our_paint_kit_def.league, (int)m_our_paint_kit_def.model, PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.GetLiveCarTexture(), CarManager.CarManager.GetRimPaintjob(get_car_rim_material()));
    }


    /// <summary>
    /// Toggles the hint object for series selection; get_screen_ready turns it off at the start.
    /// </summary>
    void show_series_select_text(bool enable)
    {
      m_change_series_selected_text.SetActive(enable);
    }



    /// <summary>
    /// Stops update_car for the rest of this screen session; only mach_init turns it back on.
    /// </summary>
    void dont_copy_car_texture_anymore()
    {
      m_update_car_with_camera = false;
    }

    /// <summary>
    /// Prepares the layout for career or non-career use. The Series page is disabled in career
    /// mode, the B prompt is shown only outside career, and the alt-1 prompt only in career. The
    /// page option lists here decide which ids set_as_visible and set_as_hidden act on, so an id
    /// left off every page can be neither shown nor hidden by them.
    /// </summary>
    void get_screen_ready(bool is_career_mode)
    {
      m_career_mode = is_career_mode;
      show_series_select_text(false);

      if (m_career_mode)
      {
        // Decal 4 is the one slot that show_decal_mode keeps visible in career mode.
        m_menu_controller.SetTitle("Decal 4", "Secondary Sponsor");
      }

      m_title_bar.Init(m_anim_system, m_menu_controller);
      m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(
        page_title: "Series"
        , page_enabled: !is_career_mode
        , page_options: new string[] { "Series / Manufacturer" }
        , page_categories: new string[0]
      ));
      m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(
        page_title: "Style"
        , page_enabled: true
        , page_options: new string[] { "Paint Scheme"
                                    , "Base Paint"
                                    , "Stripe 1 Start"
                                    , "Stripe 1 End"
                                    , "Stripe 2 Start"
                                    , "Stripe 2 End"
                                    , "Stripe 3 Start"
                                    , "Stripe 3 End"
                                    , "Number"
                                    , "Number Fill"
                                    , "Number Outline"
                                    , "Number Accent"
                                    , "Rim Style"}
        , page_categories: new string[0]
      ));
      m_title_bar.AddPage(new VL_TitleBarPages.PageDisplayInfo(
        page_title: "Decals"
        , page_enabled: true
        , page_options: new string[] { "Decal 1"
                                    , "Decal 2"
                                    , "Decal 3"
                                    , "Decal 4"
                                    , "Decal 5"}
        , page_categories: new string[0]
      ));

      m_title_bar.SetStartingPage(1);

      show_cancel_button(!is_career_mode);
      show_alt1_button(is_career_mode);
    }
    /// <summary>
    /// True once the menu differs from the last snapshot, which is taken after a load and after a
    /// save.
    /// </summary>
    bool have_made_changes()
    {
      return m_menu_controller.ChangedFromSnapshot();
    }

    void show_cancel_button(bool show)
    {
      m_b_button_prompt.SetActive(show);
    }

    void show_alt1_button(bool show)
    {
      m_alt_1_button_prompt.SetActive(show);
    }

    /// <summary>
    /// Resets per-session state, builds the menu, then binds every message name to a handler so
    /// outside code drives the screen by name. This class's own coroutine methods go through
    /// RegisterAction. Its plain methods go through RegisterImmediateAction, or through
    /// RegisterRequest when they return a value. The animators are created and the pickers
    /// initialized last.
    /// </summary>
    protected override void mach_init()
    {
      m_update_car_with_camera = true;
      // Placeholder FORD/CUP definition until load_car_paint_kit sets the requested league and
      // model; update_car and show_decal_mode read this instance.
      m_our_paint_kit_def = new PaintKitCarTextureBuilder.PaintKitDefinition(CarManager.CarModel.FORD, LeagueType.CUP);
      m_b_mui_button_prompt = m_b_button_prompt.GetComponent<MUI_ButtonPrompt>();

      // The menu is built before the handlers that query it are registered.
      init_settings_controller();

      m_msg_handler_registry.RegisterImmediateAction<bool>(
       "ShowCancelButton"
       , show_cancel_button
      );
      m_msg_handler_registry.RegisterImmediateAction<bool>(
       "ShowAlt1Button"
       , show_alt1_button
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "SelectUp"
        , select_up
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "SelectDown"
        , select_down
      );
      m_msg_handler_registry.RegisterAction(
        "SelectLeft"
        , select_left
      );
      m_msg_handler_registry.RegisterAction(
        "SelectRight"
        , select_right
      );
      m_msg_handler_registry.RegisterRequest<Common_PaintKitHandler.CameraViews>(
        "GetSpecialCarCamWanted"
        , get_special_car_cam_wanted
      );
      m_msg_handler_registry.RegisterRequest<string, int>(
       "GetPayloadById"
       , get_payload_by_id
      );
      m_msg_handler_registry.RegisterImmediateAction(
       "ShowDecalMode"
       , show_decal_mode
      );
      m_msg_handler_registry.RegisterImmediateAction(
       "ShowPinstripeColors"
       , show_pinstripe_colors_mode
      );
      m_msg_handler_registry.RegisterImmediateAction(
       "HidePinstripeColors"
       , hide_pinstripe_colors_mode
      );
      m_msg_handler_registry.RegisterImmediateAction(
       "HideRimColors"
       , hide_rim_color_selector
      );
      m_msg_handler_registry.RegisterRequest<bool>(
       "DoesCurrentSelectionHaveSpriteSelector"
       , get_payload_has_sprite_picker
      );
      m_msg_handler_registry.RegisterRequest<bool>(
       "DoesCurrentSelectionHaveColorSwatch"
       , get_payload_has_color_swatch
      );
      m_msg_handler_registry.RegisterRequest<bool>(
       "DoesCurrentSelectionHaveSeriesMakeSelect"
       , get_payload_is_series_make_select
      );
      m_msg_handler_registry.RegisterAction(
        "SavePaintKit"
        , save_car_paint_kit
      );
      m_msg_handler_registry.RegisterAction<CommonPaintKitParams>(
        "LoadPaintKit"
        , load_car_paint_kit
      );
      m_msg_handler_registry.RegisterRequest<bool>(
       "HaveMadeChanges"
       , have_made_changes
      );
      m_msg_handler_registry.RegisterImmediateAction<bool>(
       "GetScreenReady"
       , get_screen_ready
      );
      m_msg_handler_registry.RegisterImmediateAction<bool>(
       "ShowSeriesSelectText"
       , show_series_select_text
      );

      m_msg_handler_registry.RegisterImmediateAction(
        "DontCopyCarTextureAnymore"
        , dont_copy_car_texture_anymore
      );
      // Page navigation, page queries and top-item selection are forwarded directly to the title
      // bar.
      m_msg_handler_registry.RegisterImmediateAction<Action>(
        "RightBumper"
        , m_title_bar.NextPage);
      m_msg_handler_registry.RegisterImmediateAction<Action>(
       "LeftBumper"
       , m_title_bar.PrevPage);
      m_msg_handler_registry.RegisterRequest<int>(
      "GetPage"
      , m_title_bar.GetPage);
      m_msg_handler_registry.RegisterImmediateAction(
       "StartMenu"
       , m_title_bar.StartMenu);
      m_msg_handler_registry.RegisterImmediateAction(
       "SelectTopSelectable"
       , m_title_bar.SelectTopSelectable);

      m_msg_handler_registry.RegisterImmediateAction<string>(
        "SetAButtonPrompt"
        , set_a_button_text
      );

      // decal picker controller messages
      m_msg_handler_registry.RegisterAction(
        "ModifyDecal"
        , modify_decal
      );
      // Movement within the decal picker goes straight to it, while set changes, cancel, accept
      // and slot saving pass through this class so the working definition stays in step.
      m_msg_handler_registry.RegisterImmediateAction(
        "PickDecalUp"
        , m_decal_picker.SelectUp
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "PickDecalDown"
        , m_decal_picker.SelectDown
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "NextDecalSet"
        , next_decal_set
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "PrevDecalSet"
        , prev_decal_set
      );
      m_msg_handler_registry.RegisterAction(
        "CancelDecalSelect"
        , cancel_decal_select
      );
      m_msg_handler_registry.RegisterAction(
        "AcceptDecalSelect"
        , accept_decal_select
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "SaveDecalSlot"
        , save_decal_slot
      );

      // series select controller messages
      m_msg_handler_registry.RegisterAction(
        "ChangeSeriesAndMake"
        , popup_make_series_picker
      );
      // Series picker navigation and result queries go straight to the picker; only opening,
      // cancel and accept pass through this class.
      m_msg_handler_registry.RegisterImmediateAction(
        "ChangeSeriesUp"
        , m_series_make_picker.SelectUp
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "ChangeSeriesDown"
        , m_series_make_picker.SelectDown
      );

      m_msg_handler_registry.RegisterAction(
         "CancelSeriesSelect"
         , cancel_series_select
       );
      m_msg_handler_registry.RegisterAction(
         "AcceptSeriesSelect"
         , accept_series_select
       );
      m_msg_handler_registry.RegisterRequest<bool>(
         "SeriesSelectDone"
         , m_series_make_picker.DonePicking
       );
      m_msg_handler_registry.RegisterRequest<LeagueType>(
         "GetSelectedLeague"
         , m_series_make_picker.GetSelectedLeague
       );
      m_msg_handler_registry.RegisterRequest<CarManager.CarModel>(
         "GetSelectedMake"
         , m_series_make_picker.GetSelectedMake
       );
      m_msg_handler_registry.RegisterImmediateAction(
         "SeriesSelectResume"
         , m_series_make_picker.Resume
       );

      // color picker controller messages
      m_msg_handler_registry.RegisterAction(
        "ModifyPaintColor"
        , modify_paint_color
      );
      // Color picker buttons and navigation go straight to the picker; PickColorUpdateColor pulls
      // the picker's current color into the selected payload through update_color.
      m_msg_handler_registry.RegisterAction(
        "PickColorAcceptButton"
        , m_color_picker.AcceptButtonPressed
      );
      m_msg_handler_registry.RegisterAction(
        "PickColorBackButton"
        , m_color_picker.BackButtonPressed
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "PickColorUp"
        , m_color_picker.UpPressed
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "PickColorDown"
        , m_color_picker.DownPressed
      );
      m_msg_handler_registry.RegisterRequest<bool>(
        "PickColorDone"
        , m_color_picker.DonePicking
      );
      m_msg_handler_registry.RegisterImmediateAction(
        "PickColorUpdateColor"
        , update_color
      );

      m_paint_kit_start_offscreen = new DORNEMEXAnimator(m_screen_animator, "PaintKit_OffScreen", false);
      m_paint_kit_transition_on = new DORNEMEXAnimator(m_screen_animator, "PaintKit_TransitionOn", false);
      m_paint_kit_transition_off = new DORNEMEXAnimator(m_screen_animator, "PaintKit_TransitionOff", false);

      // Each picker receives the screen's animation system, so its show and hide animations run
      // through the same system.
      m_color_picker.Init(m_anim_system);
      m_decal_picker.Init(m_anim_system);
      m_series_make_picker.Init(m_anim_system);
    }

    /// <summary>
    /// Maps a decal control id to its index in the definition's decals array, or -1 for any other
    /// id. Callers use the result as an array index, so they must only run while a decal slot is
    /// selected.
    /// </summary>
    int get_decal_idx(string control_name)
    {
      if (control_name == "Decal 1")
      {
        return (int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.HOOD;
      }
      else if (control_name == "Decal 2")
      {
        return (int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.DECKLID;
      }
      else if (control_name == "Decal 3")
      {
        return (int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_TV;
      }
      else if (control_name == "Decal 4")
      {
        return (int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.FRONT_WHEEL;
      }
      else if (control_name == "Decal 5")
      {
        return (int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_WHEEL;
      }

      return -1;
    }

    /// <summary>
    /// Same mapping as get_decal_idx but returns the enum, with MAX as the not-a-decal value that
    /// get_special_car_cam_wanted tests against.
    /// </summary>
    PaintKitCarTextureBuilder.DecalCarGraphicGroups get_decal_group(string control_name)
    {
      if (control_name == "Decal 1")
      {
        return PaintKitCarTextureBuilder.DecalCarGraphicGroups.HOOD;
      }
      else if (control_name == "Decal 2")
      {
        return PaintKitCarTextureBuilder.DecalCarGraphicGroups.DECKLID;
      }
      else if (control_name == "Decal 3")
      {
        return PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_TV;
      }
      else if (control_name == "Decal 4")
      {
        return PaintKitCarTextureBuilder.DecalCarGraphicGroups.FRONT_WHEEL;
      }
      else if (control_name == "Decal 5")
      {
        return PaintKitCarTextureBuilder.DecalCarGraphicGroups.REAR_WHEEL;
      }

      return PaintKitCarTextureBuilder.DecalCarGraphicGroups.MAX;
    }

    /// <summary>
    /// Opens the decal picker on the selected slot's payload, placed at the vertical position of
    /// the selected menu row.
    /// </summary>
    private IEnumerator popup_decal_picker()
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];
      yield return m_decal_picker.Show(our_sprite_picker, m_menu_controller.GetSelectVisualPosition().y);
    }


    /// <summary>
    /// Refreshes the open picker after the builder's current decal set has changed.
    /// </summary>
    void switch_decal_sets()
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];

      m_decal_picker.ChangeDecalSets(our_sprite_picker, m_menu_controller.GetSelectVisualPosition().y, m_anim_system);
    }

    /// <summary>
    /// Records the slot's current decal for cancel and switches the builder to that decal's set.
    /// When the slot is empty or its set is negative, the builder keeps its current set. Then the
    /// picker opens.
    /// </summary>
    private IEnumerator modify_decal()
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];
      m_original_decal_selected.sfd = our_sprite_picker.sfd;
      m_original_decal_selected.sprite = our_sprite_picker.sprite;

      int starting_set = -1;
      if (our_sprite_picker.sfd != null && our_sprite_picker.sfd.set >= 0)
      {
        starting_set = our_sprite_picker.sfd.set;
      }
      else
      {
        starting_set = PaintKitCarTextureBuilder.Instance.GetCurrentDecalSet();
      }

      PaintKitCarTextureBuilder.Instance.SetCurrentDecalSet(starting_set);


      yield return popup_decal_picker();
    }

    /// <summary>
    /// Restores the decal saved by modify_decal in all three places that hold the slot's decal: the
    /// sprite payload, the working definition and the builder. The preview is restored through
    /// SetOneCarDecal rather than through update_car.
    /// </summary>
    private IEnumerator cancel_decal_select()
    {
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];

      if (our_sprite_picker != null)
      {
        our_sprite_picker.sfd = m_original_decal_selected.sfd;
        int decal_slot_idx = get_decal_idx(m_menu_controller.GetCurrentSelectedID());
        m_our_paint_kit_def.decals[decal_slot_idx] = m_original_decal_selected.sfd;
        PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.SetOneCarDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), m_original_decal_selected.sfd);
        set_decal_sprite_data(m_menu_controller.GetCurrentSelectedID(), m_original_decal_selected.sfd);
      }

      yield return m_decal_picker.HideDecals(false);
      m_b_mui_button_prompt.SetButtonPromptText("Exit");
    }

    /// <summary>
    /// Browsing has already written each choice through save_decal_slot, so accepting hides the
    /// picker and applies the definition's decal for the slot again to its payload and to the
    /// builder.
    /// </summary>
    private IEnumerator accept_decal_select()
    {
      int decal_slot_idx = get_decal_idx(m_menu_controller.GetCurrentSelectedID());

      yield return m_decal_picker.HideDecals(true);

      m_b_mui_button_prompt.SetButtonPromptText("Exit");
      set_decal_sprite_data(m_menu_controller.GetCurrentSelectedID(), m_our_paint_kit_def.decals[decal_slot_idx]);
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.SetOneCarDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), m_our_paint_kit_def.decals[decal_slot_idx]);
    }

    /// <summary>
    /// Commits the picker's highlighted decal to the current slot: its label, the definition, the
    /// payload and the builder, then rebuilds the car. The slot index comes from the selected id,
    /// so this works only while a decal slot is selected.
    /// </summary>
    void save_decal_slot()
    {
      String control_name_ = m_menu_controller.GetCurrentSelectedID();
      PaintKitSpriteChooserData our_sprite_picker = m_sprite_picker_controls[m_menu_controller.GetCurrentSelectedID()];

      if (our_sprite_picker != null)
      {
        MachDecalListDataElement md = m_decal_picker.GetSelectedPayload();
        our_sprite_picker.name = md.GetLabel();

        int decal_slot_idx = get_decal_idx(control_name_);
        m_our_paint_kit_def.decals[decal_slot_idx] = md.decal.sfd;
        set_decal_sprite_data(m_menu_controller.GetCurrentSelectedID(), md.decal.sfd);
        PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.SetOneCarDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), md.decal.sfd);
        PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.SetOneCarDecal(get_decal_group(m_menu_controller.GetCurrentSelectedID()), md.decal.sfd);
      }

      update_car();
    }

    /// <summary>
    /// Steps the builder's decal set forward, refreshes the picker and commits its highlighted
    /// decal at once, so the preview follows the set change.
    /// </summary>
    void next_decal_set()
    {
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.NextDecalSet();
      switch_decal_sets();
      save_decal_slot();
    }

    void prev_decal_set()
    {
      PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance.PrevDecalSet();
      switch_decal_sets();
      save_decal_slot();
    }

    /// <summary>
    /// Opens the series picker at the selected row's height, starting from the current model.
    /// </summary>
    private IEnumerator popup_make_series_picker()
    {
      yield return m_series_make_picker.Show(m_menu_controller.GetSelectVisualPosition().y, (int)m_our_paint_kit_def.model);
    }

    /// <summary>
    /// A back press may leave the picker open; only when the picker reports done is it hidden and
    /// the B prompt reset to "Exit".
    /// </summary>
    private IEnumerator cancel_series_select()
    {
      yield return m_series_make_picker.BackButtonPressed();
      if (m_series_make_picker.DonePicking())
      {
        yield return m_series_make_picker.HideSeries();
        m_b_mui_button_prompt.SetButtonPromptText("Exit");
      }
    }

    /// <summary>
    /// Accepting does not hide the picker here; the prompt text is reset only once the picker
    /// reports done.
    /// </summary>
    private IEnumerator accept_series_select()
    {
      yield return m_series_make_picker.AcceptButtonPressed();
      if (m_series_make_picker.DonePicking())
      {
        m_b_mui_button_prompt.SetButtonPromptText("Exit");
      }
    }



    /// <summary>
    /// Returns the integer payload of any control by id; show_decal_mode uses it to read the Paint
    /// Scheme value.
    /// </summary>
    private int get_payload_by_id(
      string id
    )
    {
      return m_menu_controller.GetPayloadById<int>(id);
    }

    /// <summary>
    /// Membership in the decal dictionary is what marks the current selection as a decal slot.
    /// </summary>
    bool get_payload_has_sprite_picker()
    {
      return m_sprite_picker_controls.ContainsKey(m_menu_controller.GetCurrentSelectedID());
    }

    bool get_payload_has_color_swatch()
    {
      return m_color_picker_controls.ContainsKey(m_menu_controller.GetCurrentSelectedID());
    }

    bool get_payload_is_series_make_select()
    {
      return m_menu_controller.GetCurrentSelectedID() == "Series / Manufacturer";
    }

    /// <summary>
    /// Moves the color picker to the selected row's height, keeping its x and z, then lets it edit
    /// the selected control's payload object in place.
    /// </summary>
    private IEnumerator modify_paint_color()
    {
      {
        Vector3 color_picker_pos = m_color_picker.transform.position;
        color_picker_pos.y = m_menu_controller.GetSelectVisualPosition().y;
        m_color_picker.transform.position = color_picker_pos;
      }
      yield return m_color_picker.ModifyPaintColor(m_color_picker_controls[m_menu_controller.GetCurrentSelectedID()]);
    }

    /// <summary>
    /// Null or empty text hides the A prompt; any other text is shown on it.
    /// </summary>
    void set_a_button_text(string text)
    {
      if (text != null && text != String.Empty)
      {
        m_a_mui_button_prompt.SetButtonPromptText(text);
        m_a_mui_button_prompt.gameObject.SetActive(true);
      }
      else { m_a_mui_button_prompt.gameObject.SetActive(false); }
    }
  }
}
