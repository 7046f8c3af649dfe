/*
 * Serves as the central lookup for how the UI looks. A scene-configured singleton holds a small
 * set of base colors, palettes, sprites, one material and font sizes, and static properties hand
 * them out under screen-specific role names. Every static accessor except bloopTime reads through
 * Instance, so the singleton object must exist and have its inspector slots filled before any
 * screen asks for a style. Many roles map onto the same base field, so editing one serialized
 * color reshades every role that reads it. Some accessors return TextMeshPro rich-text tag strings
 * built from these values, and GetButtonTag picks a controller sprite tag from the running
 * platform and an input control.
 */
using UnityEngine;
using DORNEMEX.UI.Screens;
using DORNEMEX.UI.Screens.Common_MachTrackSelection;
using TMPro;

using Platform = DORNEMEX.PlatformType.Platform;
using DORNEMEX.Game;


/// <summary>
/// Derives from MonoPersistentSingleton with itself as the type argument, which supplies the static
/// Instance dereferenced throughout. No accessor checks Instance or the fields it reads, so an
/// unassigned inspector slot is handed back to the caller as is.
/// </summary>
public class MachStyleSupplier : DORNEMEX.Types.MonoPersistentSingleton<MachStyleSupplier>
{
    ////FONTS////
    #region FONTS
    [Header("TextMeshPro Fonts")]
    [SerializeField]
    private TMP_FontAsset m_tmpro_primary_regular_font;

    /// <summary>
    /// This is the only TextMeshPro font exposed here. It comes from the serialized
    /// m_tmpro_primary_regular_font slot, which is set in the inspector rather than loaded by code.
    /// </summary>
    public static TMP_FontAsset primaryRegularFont
    {
        get
        {
            return Instance.m_tmpro_primary_regular_font;
        }
    }

    #endregion
    ////COLORS////
    #region COLORS
    [Header("Colors")]
    [SerializeField]
    private Color m_near_white;
    /// <summary>
    /// The named base colors in this block are the only color sources for the role properties
    /// further down. They are private and serialized, so their values come from the scene or
    /// prefab. A slot left untouched keeps Color's default, with every channel at zero.
    /// </summary>
    [SerializeField]
    private Color m_light_gray;
    [SerializeField]
    private Color m_mid_gray;
    [SerializeField]
    private Color m_mid_gray_transparent;
    [SerializeField]
    private Color m_dkgray;
    /// <summary>
    /// m_dkgray_transparent and m_mid_gray_transparent feed control backgrounds and disabled list,
    /// control and garage text. Their alpha takes effect where the Color is applied directly, but
    /// any tag string built with ToHtmlStringRGB keeps only RGB.
    /// </summary>
    [SerializeField]
    private Color m_dkgray_transparent;
    [SerializeField]
    private Color m_black;
    [SerializeField]
    private Color m_blue_highlight;
    [SerializeField]
    private Color m_blue;
    [SerializeField]
    private Color m_mid_blue;
    [SerializeField]
    private Color m_dark_blue;
    [SerializeField]
    private Color m_green;
    [SerializeField]
    private Color m_yellow_lemon;
    [SerializeField]
    private Color m_light_brown;
    [SerializeField]
    private Color m_brown_gray;
    [SerializeField]
    private Color m_red_alert;
    /// <summary>
    /// Read only by ingameOverlaysLeaderboardBarDeselected.
    /// </summary>
    [SerializeField]
    private Color m_transparent;

    // Garage Cell Colors
    [SerializeField]
    private Color m_garage_titlebar_selected;
    /// <summary>
    /// Read only by garageTitleStripesSelected and garageTitleStripesDeselected, so the stripe
    /// colors can be tuned apart from the shared base colors.
    /// </summary>
    [SerializeField]
    private Color m_garage_titlebar_deselected;

    /// <summary>
    /// m_purple_junk backs junkColor, which every training and pit crew tag string further down
    /// writes as its color.
    /// </summary>
    [Header("Junk Color")]
    [SerializeField]
    private Color m_purple_junk;

	/// <summary>
	/// Palettes are returned as the serialized arrays themselves, not copies. A caller that writes
	/// an element therefore changes it for every later reader. The paint kit array is served by
	/// both paintKitPalette and characterCreatorPalette.
	/// </summary>
	[Header("Paint Kit Palettes")]
	[SerializeField]
	private Color[] m_paint_kit_palette;
    [SerializeField]
    private Color[] m_hair_defaults_palette;
    [SerializeField]
    private Color[] m_skin_palette;
    [SerializeField]
    private Color[] m_skin_basement_palette;
    [SerializeField]
    private Color[] m_eye_defaults_palette;
    [SerializeField]
    private Color[] m_outfit_defaults_palette;
    [SerializeField]
    private Color[] m_car_defaults_palette;

    // Color things
    #region UI_COLORS
    // Text Colors
    public static Color menuTextColor
    {
        // The role properties through the end of this region only rename base colors. Menu text
        // uses m_blue for normal, m_dark_blue for selected and m_dkgray for disabled. Disabled
        // states for tiles, fill bars and icons also land on m_dkgray, while vertical lists,
        // controls and garage options use m_mid_gray_transparent instead.
        get
        {
            return Instance.m_blue;
        }
    }

    public static Color menuSelectedTextColor
    {
        get
        {
            return Instance.m_dark_blue;
        }
    }

    public static Color menuDisabledTextColor
    {
        get
        {
            return Instance.m_dkgray;
        }
    }

    /// <summary>
    /// Titles and subtitles share m_mid_gray when idle but split when selected: titles go to
    /// m_brown_gray and subtitles to m_yellow_lemon.
    /// </summary>
    public static Color tileTitleTextColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color tileTitleSelectedTextColor
    {
        get
        {
            return Instance.m_brown_gray;
        }
    }

    public static Color tileSubtitleTextColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color tileSubtitleSelectedTextColor
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    /// <summary>
    /// Normal tile text is m_blue_highlight and the alt variant is m_blue, giving neighbouring rows
    /// a second look. Both move to m_brown_gray when selected.
    /// </summary>
    public static Color tileTextColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }
    public static Color tileAltTextColor
    {
        get
        {
            return Instance.m_blue;
        }
    }
    public static Color tileSelectedTextColor
    {
        get
        {
            return Instance.m_brown_gray;
        }
    }

    public static Color tileDisabledTextColor
    {
        get
        {
            return Instance.m_dkgray;
        }
    }

    /// <summary>
    /// Warning and improvement text reuse the m_red_alert and m_green that back badStateColor and
    /// goodStateColor, so the two sets always change together.
    /// </summary>
    public static Color tileWarningTextColor
    {
        get
        {
            return Instance.m_red_alert;
        }
    }

    public static Color tileImprovementTextColor
    {
        get
        {
            return Instance.m_green;
        }
    }

    /// <summary>
    /// The fill bar has separate fill and back colors for each state. In the disabled state both
    /// fill and back resolve to m_dkgray.
    /// </summary>
    public static Color fillbarFillColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }
    
    public static Color fillbarFillColorSelected
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    public static Color fillbarFillColorDisabled
    {
        get
        {
            return Instance.m_dkgray;
        }
    }

    public static Color fillbarBackColor
    {
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color fillbarBackColorSelected
    {
        get
        {
            return Instance.m_brown_gray;
        }
    }

    public static Color fillbarBackColorDisabled
    {
        get
        {
            return Instance.m_dkgray;
        }
    }

    // Background Colors
    public static Color tileBackgroundColor
    {
        // Tile backgrounds reuse text colors in other roles. m_dark_blue is a tile background here
        // but selected text for menus and vertical lists, and m_yellow_lemon marks a selected
        // background.
        get
        {
            return Instance.m_dark_blue;
        }
    }

    public static Color tileAltBackgroundColor
    {
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color tileBackgroundSelectedColor
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    public static Color tileAltBackgroundSelectedColor
    {
        get
        {
            return Instance.m_brown_gray;
        }
    }

    /// <summary>
    /// Subtiles pair an m_blue_highlight background with m_near_white text. The alt pair is an
    /// m_mid_gray background with m_dark_blue text.
    /// </summary>
    public static Color subtileBackgroundColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color subtileAltBackgroundColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color subtileTextColor
    {
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color subtileAltTextColor
    {
        get
        {
            return Instance.m_dark_blue;
        }
    }

    public static Color tableHeaderTextColor
    { 
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color tableHeaderSelectedTextColor
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    /// <summary>
    /// titleColorHighlightForFont also reads this property to build its tag, so changing this
    /// mapping changes both the Color and the markup.
    /// </summary>
    public static Color titleHighlightColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color titleColor
    {
        get
        {
            return Instance.m_blue;
        }
    }

    // Control select colors
    public static Color driverSelectTextColor
    {
        // Driver select text, track list numbers, vertical list text and grid stats all land on
        // m_mid_gray.
        get
        {
            return Instance.m_mid_gray;
        }
    }
    public static Color trackListNumberColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }
    public static Color trackListTrackColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color verticalListTextColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color verticalListSelectedTextColor
    {
        get
        {
            return Instance.m_dark_blue;
        }
    }

    public static Color verticalListDisabledTextColor
    {
        get
        {
            return Instance.m_mid_gray_transparent;
        }
    }

    /// <summary>
    /// Control backs use m_dkgray_transparent in all three states. Only the front color shows
    /// whether a control is selected (m_near_white) or disabled (m_mid_gray_transparent).
    /// </summary>
    public static Color controlBackColor
    {
        get
        {
            return Instance.m_dkgray_transparent;
        }
    }

    public static Color controlFrontColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color controlBackSelectedColor
    {
        get
        {
            return Instance.m_dkgray_transparent;
        }
    }

    public static Color controlFrontSelectedColor
    {
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color controlBackDisabledColor
    {
        get
        {
            return Instance.m_dkgray_transparent;
        }
    }

    public static Color controlFrontDisabledColor
    {
        get
        {
            return Instance.m_mid_gray_transparent;
        }
    }
    
    /// <summary>
    /// Icons follow the m_blue_highlight, m_near_white and m_dkgray scheme for normal, selected and
    /// disabled.
    /// </summary>
    public static Color iconColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color iconSelectedColor
    {
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color iconDisabledColor
    {
        get
        {
            return Instance.m_dkgray;
        }
    }

    /// <summary>
    /// Button prompts have only enabled and disabled colors, with no selected state.
    /// </summary>
    public static Color buttonPromptTextColor
    {
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color buttonPromptDisabledTextColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    // Warning Panel
    public static Color warningHighlightTextColor
    {
        // The warning panel draws m_dark_blue body text and m_near_white highlights on an
        // m_red_alert background.
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color warningTextColor
    {
        get
        {
            return Instance.m_dark_blue;
        }
    }

    public static Color warningBackgroundColor
    {
        get
        {
            return Instance.m_red_alert;
        }
    }


    /// <summary>
    /// Every size-and-color tag from gridStatLabelFont through challengePackTotalNumberFont reads
    /// this role, so remapping it recolors all of those tags at once.
    /// </summary>
    public static Color gridMenuStatsColor
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }
    
	// Telemetry

	public static Color raceflowPanelTextSelected
	{
		// Raceflow text has past, current and future states. The selected entry is m_brown_gray
		// and a deselected one m_blue_highlight. Past entries use m_dark_blue when selected and
		// m_mid_blue otherwise, and future entries use m_blue. Panel fills are m_yellow_lemon for
		// the selection and m_mid_blue for a selected past entry.
		get
		{
			return Instance.m_brown_gray;
		}
	}
	public static Color raceflowPanelTextDeselected
	{
		get
		{
			return Instance.m_blue_highlight;
		}
	}
	public static Color raceflowPanelTextPastSelected
	{
		get
		{
			return Instance.m_dark_blue;
		}
	}
	public static Color raceflowPanelTextPastDeselected
	{
		get
		{
			return Instance.m_mid_blue;
		}
	}
	public static Color raceflowPanelTextFuture
	{
		get
		{
			return Instance.m_blue;
		}
	}
	public static Color raceflowPanelPastSelected
	{
		get
		{
			return Instance.m_mid_blue;
		}
	}
	public static Color raceflowPanelSelected
	{
		get
		{
			return Instance.m_yellow_lemon;
		}
	}

	// In-game Overlays

	public static Color ingameOverlaysLeaderboardBarSelected
	{
		// The full leaderboard hides deselected bars with m_transparent, while the mini
		// leaderboard shows them in m_near_white. The selected bar is m_yellow_lemon, with
		// m_dark_blue text on it.
		get
		{
			return Instance.m_yellow_lemon;
		}
	}

	public static Color ingameOverlaysMiniLeaderboardBarDeselected
	{
		get
		{
			return Instance.m_near_white;
		}
	}

	public static Color ingameOverlaysLeaderboardBarDeselected
	{
		get
		{
			return Instance.m_transparent;
		}
	}

	public static Color ingameOverlaysLeaderboardDeselectedTextColor
	{
		get
		{
			return Instance.m_mid_gray;
		}
	}

	public static Color ingameOverlaysLeaderboardSelectedTextColor
	{
		get
		{
			return Instance.m_dark_blue;
		}
	}

    // GARAGE CELL
    public static Color garageTileDeselected
    {
        // Garage tile and title swap the same two colors. When deselected, the tile is m_mid_blue
        // and its title m_yellow_lemon; when selected, the reverse. This keeps the title in the
        // other color from the tile in both states.
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color garageTileSelected
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    public static Color garageTitleDeselected
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    public static Color garageTitleSelected
    {
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color garageOptionDisabled
    {
        // Disabled garage options use the semi-transparent gray, deselected ones plain m_mid_gray,
        // and selected ones m_mid_blue.
        get
        {
            return Instance.m_mid_gray_transparent;
        }
    }

    public static Color garageOptionDeselected
    {
        get
        {
            return Instance.m_mid_gray;
        }
    }

    public static Color garageOptionSelected
    {
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color garageCategoryDeselected
    {
        // Garage category labels are m_near_white when deselected and m_mid_blue when selected.
        get
        {
            return Instance.m_near_white;
        }
    }

    public static Color garageCategorySelected
    {
        get
        {
            return Instance.m_mid_blue;
        }
    }

    public static Color garageTitleStripesDeselected
    {
        get
        {
            return Instance.m_garage_titlebar_deselected;
        }
    }

    public static Color garageTitleStripesSelected
    {
        get
        {
            return Instance.m_garage_titlebar_selected;
        }
    }

    // Color Text tags
    public static string titlebarTextColor
    {
        // Color-only tags are opening tags with no closing </color>, so the color applies from the
        // tag onward unless the caller closes it. ToHtmlStringRGB writes six hex digits and drops
        // alpha, so a color of (1, 0, 0, 0.2) gives <color=#FF0000>.
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(Instance.m_yellow_lemon) + ">";
        }
    }

    public static string titlebarAltTextColor
    {
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(Instance.m_mid_gray) + ">";
        }
    }

    public static Color junkColor
    {
        get
        {
            return Instance.m_purple_junk;
        }
    }

    /// <summary>
    /// Goes through the titleHighlightColor property rather than a field, so it follows any remap
    /// of that role. titleColorForFont does the same with titleColor.
    /// </summary>
    public static string titleColorHighlightForFont
    {
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(titleHighlightColor) + ">";
        }
    }

    public static string titleColorForFont
    {
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(titleColor) + ">";
        }
    }

    #endregion

    // Grunge sprites
    public static Sprite grungeSpriteNone
    {
        // The "none" level returns the plain unselected list background, not a grunge sprite. It
        // is the same object as verticalListWrapperUnselectedBg and the other unselected list
        // backgrounds.
        get
        {
            return Instance.m_list_unselected_bg;
        }
    }

    public static Sprite grungeSpriteLight
    {
        get
        {
            return Instance.m_grunge_light;
        }
    }

    public static Sprite grungeSpriteMedium
    {
        get
        {
            return Instance.m_grunge_medium;
        }
    }
    public static Sprite grungeSpriteHeavy
    {
        get
        {
            return Instance.m_grunge_heavy;
        }
    }
    #endregion
    ////SPRITES////
    #region SPRITES
    [Header("Materials")]
    [SerializeField]
    private Material m_grayscale_ui_material;

    // UI_SPRITES
    [Header("Sprites")]
    // sprites for list tiles
    [SerializeField]
    private Sprite m_list_selected_bg;
    /// <summary>
    /// The three list background sprites are shared by the vertical list wrapper, news menu and
    /// results accessors. The unselected one also serves as grungeSpriteNone.
    /// </summary>
    [SerializeField]
    private Sprite m_list_unselected_bg;
    [SerializeField]
    private Sprite m_list_disabled_bg;

    // sprites for track list, replacing gradient background
    [SerializeField]
    private TrackSelectionPictures m_track_selection_pictures;

    // team ranking sprites
    [SerializeField]
    private Sprite m_rank_empty;
    /// <summary>
    /// Team ranking uses an empty sprite, a filled sprite and an alt filled sprite; the alt one is
    /// handed out as teamRankingPlayerFilled.
    /// </summary>
    [SerializeField]
    private Sprite m_rank_filled;
    [SerializeField]
    private Sprite m_rank_filled_alt;

    // bonus_content
    [SerializeField]
    private Sprite m_replay_restart_splash;
    /// <summary>
    /// The replay sprites are handed out one to one by the replay accessors further down.
    /// </summary>
    [SerializeField]
    private Sprite m_replay_next_clip_splash;
    [SerializeField]
    private Sprite m_replay_clip_count_empty;
    [SerializeField]
    private Sprite m_replay_clip_count_filled;

    // Car part icons
    [SerializeField]
    private Sprite m_icon_engine;
    [SerializeField]
    private Sprite m_icon_aero;
    [SerializeField]
    private Sprite m_icon_suspension;
    [SerializeField]
    private Sprite m_icon_tire;
    [SerializeField]
    private Sprite m_icon_chassis;
    [SerializeField]
    private Sprite m_icon_wings;

    /// <summary>
    /// Served as pitCrewDepartmentSprite rather than with the car part accessors.
    /// </summary>
    [SerializeField]
    private Sprite m_icon_tools;

    // Settings icons
    [SerializeField]
    private Sprite m_icon_start;
    [SerializeField]
    private Sprite m_icon_settings;
    [SerializeField]
    private Sprite m_icon_paintkit;
    [SerializeField]
    private Sprite m_icon_competition_mode;

    //Car Icons
    [SerializeField]
    private Sprite m_icon_budget_brand;
    [SerializeField]
    private Sprite m_icon_durability_brand;
    [SerializeField]
    private Sprite m_icon_performance_brand;
    [SerializeField]
    private Sprite m_icon_premium_brand;

    /// <summary>
    /// Completion and failure icons, time-of-day icons and banking icons are each exposed one to
    /// one further down.
    /// </summary>
    [SerializeField]
    private Sprite m_completed_icon;
    [SerializeField]
    private Sprite m_failed_icon;
    [SerializeField]
    private Sprite m_tod_sun_icon;
    [SerializeField]
    private Sprite m_tod_moon_icon;
    [SerializeField]
    private Sprite m_banking_low_icon;
    [SerializeField]
    private Sprite m_banking_mid_icon;
    [SerializeField]
    private Sprite m_banking_high_icon;
    [SerializeField]
    private Sprite m_banking_multiple_icon;

    /// <summary>
    /// Each of the five multiplayer rank images has its own accessor; no method picks one from a
    /// rank value.
    /// </summary>
    [SerializeField]
    private Sprite m_multiplayer_competition_a_rank_image;
    [SerializeField]
    private Sprite m_multiplayer_competition_b_rank_image;
    [SerializeField]
    private Sprite m_multiplayer_competition_c_rank_image;
    [SerializeField]
    private Sprite m_multiplayer_competition_d_rank_image;
    [SerializeField]
    private Sprite m_multiplayer_competition_e_rank_image;

    //Relationship Sprites
    [SerializeField]
    private Sprite m_agent_pic;
    [SerializeField]
    private Sprite m_friend_pic;

	// GRUNGE
	[SerializeField]
	private Sprite m_grunge_light;
	[SerializeField]
	private Sprite m_grunge_medium;
	[SerializeField]
	private Sprite m_grunge_heavy;


    /// <summary>
    /// These four menu icons are plain pass-throughs of the settings icon fields.
    /// </summary>
    public static Sprite StartRaceIcon
    {
        get
        {
            return Instance.m_icon_start;
        }
    }
    public static Sprite SettingsIcon
    {
        get
        {
            return Instance.m_icon_settings;
        }
    }
    public static Sprite PaintJobIcon
    {
        get
        {
            return Instance.m_icon_paintkit;
        }
    }
    public static Sprite CompetitionIcon
    {
        get
        {
            return Instance.m_icon_competition_mode;
        }
    }

    #endregion
    // font sizes

    [Header("Font Sizes")]
    [SerializeField]
    private float m_list_font_size;
    /// <summary>
    /// Font sizes are plain floats. The tag builders append "px" after them, so TextMeshPro reads
    /// them as pixel sizes.
    /// </summary>
    [SerializeField]
    private float m_tile_label_font_size;
    [SerializeField]
    private float m_tile_amount_font_size;
    [SerializeField]
    private float m_vertical_data_title_font_size;
    [SerializeField]
    private float m_vertical_data_subtitle_font_size;



    /// <summary>
    /// Both relationship arrays are indexed around a centre entry. The reputation accessors read
    /// the color array with a centre derived from its length, while relationStateColor and
    /// relationStateName use a fixed centre of 5. The two arrays must stay aligned entry for entry
    /// for a name to match its color.
    /// </summary>
    [Header("Relationships")]
    [SerializeField]
    private Color[] m_relationship_colors;
    [SerializeField]
    private string[] m_relationship_state_names;

    /// <summary>
    /// Rival is the first entry and friend the last. An empty array makes either accessor throw
    /// IndexOutOfRangeException.
    /// </summary>
    public static Color reputationRivalColor
    {
        get
        {
            return Instance.m_relationship_colors[0];
        }
    }

    public static Color reputationFriendColor
    {
        get
        {
            return Instance.m_relationship_colors[Instance.m_relationship_colors.Length - 1];
        }
    }

    /// <summary>
    /// Treats the palette as a scale centred on its middle entry and offsets that centre by the
    /// score. With 11 colors, middle is (11 - 1) / 2 = 5, so a score of 2 reads index 7 and -3
    /// reads index 2. With 10 colors, integer division gives 9 / 2 = 4, so the centre sits just
    /// below the true middle.
    /// </summary>
    public static Color reputationStateColor(int reputation_score)
    {
        int middle = (Instance.m_relationship_colors.Length - 1) / 2;
        int index = middle + reputation_score;

        // The index is passed to iBound with the array's first and last indices as limits before
        // it is used.
        index = DORNEMEXMath.iBound(index, 0, Instance.m_relationship_colors.Length - 1);

        return Instance.m_relationship_colors[index];
    }

    /// <summary>
    /// Converts the raw score into a level with a new RelationManager on every call, then places
    /// that level around a fixed centre index of 5 instead of the array's middle.
    /// </summary>
    public static Color relationStateColor(int relation_score)
    {
        RelationManager rm = new RelationManager();

        int relation_level = rm.ConvertScoreToLevel(relation_score);
        // Makes the level's sign follow the score: the value from ConvertScoreToLevel is negated
        // for a negative score and kept for zero or above. If it returned 2 for a score of -40,
        // the level becomes -2 and the index 5 + -2 = 3.
        relation_level *= relation_score < 0 ? -1 : 1;

        int middle = 5;
        int index = middle + relation_level;

        // Unlike reputationStateColor, this index is not passed through iBound, so a level beyond
        // the array's reach throws IndexOutOfRangeException. Covering levels -5 to 5 needs at
        // least 11 colors.
        return Instance.m_relationship_colors[index];
    }

    /// <summary>
    /// Repeats relationStateColor's level and index steps exactly, so for any score the name and
    /// color come from the same position in their arrays.
    /// </summary>
    public static string relationStateName(int relation_score)
    {
        RelationManager rm = new RelationManager();
        int relation_level = rm.ConvertScoreToLevel(relation_score);
        relation_level *= relation_score < 0 ? -1 : 1;

        int middle = 5;
        int index = middle + relation_level;

        return Instance.m_relationship_state_names[index];
    }

    /// <summary>
    /// Returns the serialized array itself; characterCreatorPalette hands out this same object.
    /// </summary>
    public static Color[] paintKitPalette
    {
        get
        {
            return Instance.m_paint_kit_palette;
        }
    }

    public static Sprite teamRankingEmpty
    {
        get
        {
            return Instance.m_rank_empty;
        }
    }

    public static Sprite teamRankingFilled
    {
        get
        {
            return Instance.m_rank_filled;
        }
    }

    public static Sprite teamRankingPlayerFilled
    {
        get
        {
            return Instance.m_rank_filled_alt;
        }
    }

    public static Sprite replayRestartSplash
    {
        get
        {
            return Instance.m_replay_restart_splash;
        }
    }

    public static Sprite replayNextClipSplash
    {
        get
        {
            return Instance.m_replay_next_clip_splash;
        }
    }

    public static Sprite replayClipCountEmpty
    {
        get
        {
            return Instance.m_replay_clip_count_empty;
        }
    }

    public static Sprite replayClipCountFilled
    {
        get
        {
            return Instance.m_replay_clip_count_filled;
        }
    }

    /// <summary>
    /// Builds an opening size tag and color tag from the inspector size and the grid stats color.
    /// With m_tile_label_font_size at 28, the result is &lt;size=28px&gt;&lt;color=#...&gt; with
    /// the six hex digits of gridMenuStatsColor. Neither tag is closed, so the caller must end them
    /// or they run to the end of the text.
    /// </summary>
    public static string gridStatLabelFont
    {
        get
        {
            return "<size=" + Instance.m_tile_label_font_size + "px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string gridStatAmountFont
    {
        get
        {
            return "<size=" + Instance.m_tile_amount_font_size + "px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    /// <summary>
    /// Same shape as gridStatLabelFont, but the size comes from the vertical data title field; the
    /// subtitle variant below reads the subtitle field.
    /// </summary>
    public static string verticalStatTitleFont
    {
        get
        {
            return "<size=" + Instance.m_vertical_data_title_font_size + "px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string verticalStatSubtitleFont
    {
        get
        {
            return "<size=" + Instance.m_vertical_data_subtitle_font_size + "px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    /// <summary>
    /// From here through challengePackTotalNumberFont, the sizes are fixed in code (32, 26, 32, 32
    /// and 24 px) rather than read from the Font Sizes fields, so inspector edits do not affect
    /// them.
    /// </summary>
    public static string numberedListNumberFont
    {
        get
        {
            return "<size=32px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string numberedListTextFont
    {
        get
        {
            return "<size=26px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string challengeNextRewardNumberFont
    {
        get
        {
            return "<size=32px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string challengePackCompleteNumberFont
    {
        get
        {
            return "<size=32px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    public static string challengePackTotalNumberFont
    {
        get
        {
            return "<size=24px><color=#" + ColorUtility.ToHtmlStringRGB(gridMenuStatsColor) + ">";
        }
    }

    /// <summary>
    /// These bonus content tags carry a color only, with no size, and read base fields directly
    /// rather than a role property.
    /// </summary>
    public static string bonusContentPaintSchemeCountTextColor
    {
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(Instance.m_yellow_lemon) + ">";
        }
    }

    public static string bonusContentPaintSchemeTitleTextColor
    {
        get
        {
            return "<color=#" + ColorUtility.ToHtmlStringRGB(Instance.m_near_white) + ">";
        }
    }

    /// <summary>
    /// Every vertical list text size accessor, whether selected, unselected, disabled, switch or
    /// results, returns the single m_list_font_size, so list rows keep one size across states.
    /// </summary>
    static public float verticalListWrapperSelectedTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }

    /// <summary>
    /// The wrapper, news menu and results backgrounds all draw from the same three list sprites, so
    /// swapping one sprite changes all three list kinds.
    /// </summary>
    static public Sprite verticalListWrapperSelectedBg
    {
        get
        {
            return Instance.m_list_selected_bg;
        }
    }
    static public Sprite verticalListWrapperUnselectedBg
    {
        get
        {
            return Instance.m_list_unselected_bg;
        }
    }
    static public Sprite verticalListWrapperDisabledBg
    {
        get
        {
            return Instance.m_list_disabled_bg;
        }
    }

    static public float verticalListWrapperDisabledTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }

    static public float verticalListWrapperUnselectedTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }
    static public float verticalListSwitchSelectedTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }
    static public float verticalListSwitchUnselectedTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }

    static public Sprite verticalNewsMenuButtonBg
    {
        get
        {
            return Instance.m_list_unselected_bg;
        }
    }
    static public Sprite verticalNewsMenuDisabledButtonBg
    {
        get
        {
            return Instance.m_list_disabled_bg;
        }
    }
    static public Sprite verticalNewsMenuSelectedButtonBg
    {
        get
        {
            return Instance.m_list_selected_bg;
        }
    }

    static public float verticalListResultsTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }
    static public float verticalListResultsSelectedTextSize
    {
        get
        {
            return Instance.m_list_font_size;
        }
    }
    static public Sprite verticalListResultsBg
    {
        get
        {
            return Instance.m_list_unselected_bg;
        }
    }
    static public Sprite verticalListResultsSelectedBg
    {
        get
        {
            return Instance.m_list_selected_bg;
        }
    }

    /// <summary>
    /// The four state colors form a scale from good to bad: m_green, m_blue_highlight,
    /// m_yellow_lemon and m_red_alert.
    /// </summary>
    public static Color goodStateColor
    {
        get
        {
            return Instance.m_green;
        }
    }

    public static Color normalStateColor
    {
        get
        {
            return Instance.m_blue_highlight;
        }
    }

    public static Color poorStateColor
    {
        get
        {
            return Instance.m_yellow_lemon;
        }
    }

    public static Color badStateColor
    {
        get
        {
            return Instance.m_red_alert;
        }
    }
    public static Sprite completionIcon
    {
        get
        {
            return Instance.m_completed_icon;
        }
    }
    public static Sprite failureIcon
    {
        get
        {
            return Instance.m_failed_icon;
        }
    }
    /// <summary>
    /// Tab stars are m_dark_blue when selected and m_light_gray otherwise; these are the only reads
    /// of m_light_gray.
    /// </summary>
    public static Color tabStarSelected
    {
        get
        {
            return Instance.m_dark_blue;
        }
    }
    public static Color tabStarDeselected
    {
        get
        {
            return Instance.m_light_gray;
        }
    }
    /// <summary>
    /// Delegates to the serialized TrackSelectionPictures object, passing the track and time of day
    /// through unchanged; no lookup is done here.
    /// </summary>
    public static Sprite GetTrackSelectionPicture(TrackId trackId, DORNEMEX.EventData.TimeOfDay timeOfDay)
    {
        return Instance.m_track_selection_pictures.GetTrackImage(trackId, timeOfDay);
    }

    public static Sprite todSunIcon
    {
        get
        {
            return Instance.m_tod_sun_icon;
        }
    }
    public static Sprite todMoonIcon
    {
        get
        {
            return Instance.m_tod_moon_icon;
        }
    }

    public static Sprite bankingLowIcon
    {
        get
        {
            return Instance.m_banking_low_icon;
        }
    }
    public static Sprite bankingMidIcon
    {
        get
        {
            return Instance.m_banking_mid_icon;
        }
    }
    public static Sprite bankingHighIcon
    {
        get
        {
            return Instance.m_banking_high_icon;
        }
    }
    public static Sprite bankingMultipleIcon
    {
        get
        {
            return Instance.m_banking_multiple_icon;
        }
    }

    /// <summary>
    /// All seven training and pit crew tags use junkColor and differ only in size: 60 px for every
    /// one except trainingNonhighlightedFont at 36 px.
    /// </summary>
    public static string trainingAeroHighlightedFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string trainingEngineHighlightFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string trainingSuspensionHighlightFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string trainingNonhighlightedFont
    {
        get
        {
            return "<size=36px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string trainingDeptNonhighlightedFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string trainingDeptDisabledFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    public static string pitCrewHighlightFont
    {
        get
        {
            return "<size=60px><color=#" + ColorUtility.ToHtmlStringRGB(junkColor) + ">";
        }
    }

    // Palettes
    public static Color[] characterCreatorPalette
    {
        // Returns the paint kit array, the same object paintKitPalette returns. Character creator
        // and paint kit therefore share one palette, and an element edit shows in both.
        get
        {
            return Instance.m_paint_kit_palette;
        }
    }

    public static Color[] hairDefaultsPalette
    {
        get
        {
            return Instance.m_hair_defaults_palette;
        }
    }

    public static Color[] skinPalette
    {
        get
        {
            return Instance.m_skin_palette;
        }
    }
    public static Color[] basementSkinPalette
    {
        get
        {
            return Instance.m_skin_basement_palette;
        }
    }

    public static Color[] eyeDefaultsPalette
    {
        get
        {
            return Instance.m_eye_defaults_palette;
        }
    }

    public static Color[] outfitDefaultsPalette
    {
        get
        {
            return Instance.m_outfit_defaults_palette;
        }
    }

    public static Color[] carDefaultsPalette
    {
        get
        {
            return Instance.m_car_defaults_palette;
        }
    }

    // Car sprites

    public static Sprite carEngineSprite
    {
        // Each car part sprite maps one to one to its icon field.
        get
        {
            return Instance.m_icon_engine;
        }
    }

    public static Sprite carAeroSprite
    {
        get
        {
            return Instance.m_icon_aero;
        }
    }

    public static Sprite carSuspensionSprite
    {
        get
        {
            return Instance.m_icon_suspension;
        }
    }

    public static Sprite carTireSprite
    {
        get
        {
            return Instance.m_icon_tire;
        }
    }

    public static Sprite carChassisSprite
    {
        get
        {
            return Instance.m_icon_chassis;
        }
    }

    public static Sprite carWingsSprite
    {
        get
        {
            return Instance.m_icon_wings;
        }
    }

    public static Sprite pitCrewDepartmentSprite
    {
        get
        {
            return Instance.m_icon_tools;
        }
    }

    /// <summary>
    /// Brand sprites are separate fields per brand; no accessor picks one from a brand value.
    /// </summary>
    public static Sprite carBudgetBrandSprite
    {
        get
        {
            return Instance.m_icon_budget_brand;
        }
    }

    public static Sprite carDurabilityBrandSprite
    {
        get
        {
            return Instance.m_icon_durability_brand;
        }
    }

    public static Sprite carPerformanceBrandSprite
    {
        get
        {
            return Instance.m_icon_performance_brand;
        }
    }

    public static Sprite carPremiumBrandSprite
    {
        get
        {
            return Instance.m_icon_premium_brand;
        }
    }

    /// <summary>
    /// Returned by reference like the sprites. Assigning it to a UI graphic shares the one material
    /// rather than giving each graphic its own.
    /// </summary>
    public static Material grayscaleUIMaterial
    {
        get
        {
            return Instance.m_grayscale_ui_material;
        }
    }

    public static Sprite multiplayerCompetitionARankSprite
    {
        get
        {
            return Instance.m_multiplayer_competition_a_rank_image;
        }
    }

    public static Sprite multiplayerCompetitionBRankSprite
    {
        get
        {
            return Instance.m_multiplayer_competition_b_rank_image;
        }
    }

    public static Sprite multiplayerCompetitionCRankSprite
    {
        get
        {
            return Instance.m_multiplayer_competition_c_rank_image;
        }
    }

    public static Sprite multiplayerCompetitionDRankSprite
    {
        get
        {
            return Instance.m_multiplayer_competition_d_rank_image;
        }
    }

    public static Sprite multiplayerCompetitionERankSprite
    {
        get
        {
            return Instance.m_multiplayer_competition_e_rank_image;
        }
    }

    /// <summary>
    /// A constant compiled in rather than a serialized field. It does not touch Instance, so it can
    /// be read before the singleton exists.
    /// </summary>
    public static float bloopTime
    {
        get
        {
            return 0.125f;
        }
    }

    public static Sprite agentPic
    {
        get
        {
            return Instance.m_agent_pic;
        }
    }

    public static Sprite friendPic
    {
        get
        {
            return Instance.m_friend_pic;
        }
    }

    /// <summary>
    /// Returns a TextMeshPro sprite tag that names a sprite asset by platform and a sprite inside
    /// it by control. For UI_CANCEL on PS4 the result is &lt;sprite="ps4_controller_buttons"
    /// name="button_circle"&gt;; on any other platform it is &lt;sprite="controller_buttons"
    /// name="button_b"&gt;.
    /// </summary>
    public static string GetButtonTag(DORNEMEX.Input.GameDigitalControlType c)
    {
        // Starts from WINDOWS, so when PlatformProxy has not been set up the generic controller
        // branch is taken.
        DORNEMEX.PlatformType.Platform platform = DORNEMEX.PlatformType.Platform.WINDOWS;
        // platformFeatures is read only after isInstantiated reports true.
        if (DORNEMEX.PlatformProxy.isInstantiated) 
            platform = DORNEMEX.PlatformProxy.platformFeatures.GetPlatformType().platform;

        string spriteName = string.Empty;
        string sprite = string.Empty;

        // Only PS4 gets its own asset and shape names. Every other platform value, including the
        // WINDOWS fallback, shares the lettered set below.
        if (platform == Platform.PS4)
        {
            spriteName = "ps4_controller_buttons";
            switch (c)
            {
                case DORNEMEX.Input.GameDigitalControlType.UI_ACCEPT:
                    // On PS4, accept is the sprite named button_x, while on other platforms
                    // button_x is UI_ALT_1. The two share a name but come from different sprite
                    // assets, so the name alone does not identify a control.
                    sprite = "button_x";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_CANCEL:
                    sprite = "button_circle";
                    break;
                // D-pad, start and select use the same sprite names in both branches; only the
                // asset differs.
                case DORNEMEX.Input.GameDigitalControlType.UI_UP:
                    sprite = "dpad_up";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_DOWN:
                    sprite = "dpad_down";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_LEFT:
                    sprite = "dpad_left";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_RIGHT:
                    sprite = "dpad_right";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_ALT_1:
                    sprite = "button_square";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_ALT_2:
                    sprite = "button_triangle";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_START:
                    sprite = "button_start";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.HELP:
                    sprite = "button_select";
                    break;
                // A control with no case gets an empty sprite name, but a full tag is still
                // returned with name="" rather than an empty string.
                default:
                    sprite = string.Empty;
                    break;
            }
        }
        else
        {
            // In the generic asset, accept and cancel use button_a and button_b, and alt 1 and alt
            // 2 use button_x and button_y.
            spriteName = "controller_buttons";
            switch (c)
            {
                case DORNEMEX.Input.GameDigitalControlType.UI_ACCEPT:
                    sprite = "button_a";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_CANCEL:
                    sprite = "button_b";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_UP:
                    sprite = "dpad_up";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_DOWN:
                    sprite = "dpad_down";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_LEFT:
                    sprite = "dpad_left";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_RIGHT:
                    sprite = "dpad_right";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_ALT_1:
                    sprite = "button_x";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_ALT_2:
                    sprite = "button_y";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.UI_START:
                    sprite = "button_start";
                    break;
                case DORNEMEX.Input.GameDigitalControlType.HELP:
                    sprite = "button_select";
                    break;
                // Same empty-name result as the PS4 branch for controls without a case.
                default:
                    sprite = string.Empty;
                    break;
            }
        }

        // The escaped quotes wrap both values. The sprite argument picks the TextMeshPro sprite
        // asset, and name picks the sprite inside it.
        return string.Format("<sprite=\"{0}\" name=\"{1}\">", spriteName, sprite);
    }
}
