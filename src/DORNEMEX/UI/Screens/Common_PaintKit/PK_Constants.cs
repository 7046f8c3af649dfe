/*
 * Holds the string ids and labels for the paint kit menu items, plus the parameters passed to the
 * screen's LoadPaintKit action. The handler reads PINSTRIPE_ID to ask the screen for the paint
 * scheme payload.
 */
using System;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.Globals;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Input;
using DORNEMEX.UI.Screens.Common_LoadingAssets;

namespace DORNEMEX.UI.Screens.Common_PaintKit {
  public class PK_Constants
  {
    /// <summary>
    /// The id and the full label share the same text. The shorter label has no manufacturer part.
    /// </summary>
    public const string SERIES_AND_MAKE_ID = "Series / Manufacturer";
    public const string SERIES_AND_MAKE_WITH_MAKE_LABEL = "Series / Manufacturer";
    public const string SERIES_AND_MAKE_WITHOUT_MAKE_LABEL = "Series";

    public const string CAR_NUMBER_ID = "Number";
    public const string CAR_NUMBER_FILL_COLOR_ID = "Number Fill";
    public const string CAR_NUMBER_OUTLINE_COLOR_ID = "Number Outline";
    public const string CAR_NUMBER_ACCENT_COLOR_ID = "Number Accent";

    /// <summary>
    /// Each decal slot has one title for wing bodies and one for wingless bodies. Slots 2 and 3
    /// have "---" as their wingless title.
    /// </summary>
    public const string DECAL_1_ID = "Decal 1";
    public const string DECAL_2_ID = "Decal 2";
    public const string DECAL_3_ID = "Decal 3";
    public const string DECAL_4_ID = "Decal 4";
    public const string DECAL_5_ID = "Decal 5";
    public const string DECAL_1_WING_TITLE = "Front Wing";
    public const string DECAL_2_WING_TITLE = "Wing Top";
    public const string DECAL_3_WING_TITLE = "Wing Bottom";
    public const string DECAL_4_WING_TITLE = "Wing Side";
    public const string DECAL_5_WING_TITLE = "Side Panel";
    public const string DECAL_1_WINGLESS_TITLE = "Hood";
    public const string DECAL_2_WINGLESS_TITLE = "---";
    public const string DECAL_3_WINGLESS_TITLE = "---";
    public const string DECAL_4_WINGLESS_TITLE = "Side Panel Small";
    public const string DECAL_5_WINGLESS_TITLE = "Side Panel Large";

    /// <summary>
    /// The paint scheme item's payload gives the pinstripe mode, and -1 means no pinstripe, which
    /// hides the stripe color rows.
    /// </summary>
    public const string PINSTRIPE_ID = "Paint Scheme";
    public const string PINSTRIPE_1_START_COLOR_ID = "Stripe 1 Start";
    public const string PINSTRIPE_1_END_COLOR_ID = "Stripe 1 End";
    public const string PINSTRIPE_2_START_COLOR_ID = "Stripe 2 Start";
    public const string PINSTRIPE_2_END_COLOR_ID = "Stripe 2 End";
    public const string PINSTRIPE_3_START_COLOR_ID = "Stripe 3 Start";
    public const string PINSTRIPE_3_END_COLOR_ID = "Stripe 3 End";

    public const string BASE_COLOR_ID = "Base Paint";
    public const string RIM_COLOR_ID = "Rim Style";


    /// <summary>
    /// Ten buffer bar ids, numbered 1 to 10.
    /// </summary>
    public const string BUFFER1_ID = "Buffer Bar 1";
    public const string BUFFER2_ID = "Buffer Bar 2";
    public const string BUFFER3_ID = "Buffer Bar 3";
    public const string BUFFER4_ID = "Buffer Bar 4";
    public const string BUFFER5_ID = "Buffer Bar 5";
    public const string BUFFER6_ID = "Buffer Bar 6";
    public const string BUFFER7_ID = "Buffer Bar 7";
    public const string BUFFER8_ID = "Buffer Bar 8";
    public const string BUFFER9_ID = "Buffer Bar 9";
    public const string BUFFER10_ID = "Buffer Bar 10";
  }

  /// <summary>
  /// Built in get_screen_ready from the handler's constructor arguments. A negative sponsor_idx
  /// marks a non-career session.
  /// </summary>
  public struct CommonPaintKitParams
  {
    public LeagueType league_type;
    public DORNEMEX.CarManager.CarModel car_model;
    public int sponsor_idx;

    public CommonPaintKitParams(LeagueType league, DORNEMEX.CarManager.CarModel car, int sponsor_idx_value) {
      league_type = league;
      car_model = car;
      sponsor_idx = sponsor_idx_value;
    }

  }
}
