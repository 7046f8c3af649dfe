/*
 * Carries what the paint kit screen returns: how it exited, which of three outcomes was chosen
 * and, only for a vehicle switch, the league and make the user picked.
 */
using UnityEngine;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Input;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.Screens.Common_LoadingAssets;
using DORNEMEX.GameState;
using DORNEMEX.CarManager;
using DORNEMEX.Utility;
using DORNEMEX;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.Globals;

namespace DORNEMEX.UI.Screens.Common_PaintKit {
    // UISCREENS GENERATED CODE START >>
    public class Common_PaintKitReturn : HandlerReturn {
      public enum ReturnValue {
        EXIT,
        EXIT_AND_SAVED,
        SWITCH_SERIES_AND_MAKE
      }
      /// <summary>
      /// Set by exit_screen. GetExitValue leaves it at EXIT.
      /// </summary>
      public ReturnValue selection;
      public LeagueType league_type_selected;
      public CarModel make_selected;

			public Common_PaintKitReturn(HandlerAction action_to_exit) : base(action_to_exit) { }

    }

    // << UISCREENS GENERATED CODE END
}
