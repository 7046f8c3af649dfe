/*
 * Runs the car paint kit screen. It first sets up the garage camera and the paint texture builder
 * behind a loading screen, then runs a per-frame input loop that moves between a main menu and
 * three sub-modes: color, decal, and series and make. Most menu work goes through named actions
 * and values on m_screen. This handler decides the mode, the button prompts and the preset camera
 * angle. Edits set m_update_car_on_next_update, so the painted texture is copied onto the car at
 * the top of the following frame. Leaving goes through exit_screen, which fills a
 * Common_PaintKitReturn and ends the loop, and mach_transition_off then disables the paint kit and
 * can restore the garage view.
 */
using System;
using UnityEngine;
using System.Collections;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Input;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.Screens.Common_LoadingAssets;
using DORNEMEX.GameState;
using DORNEMEX.CarManager;
using DORNEMEX.Utility;
using DORNEMEX.Utility.MemCard;
using DORNEMEX.Types;
using DORNEMEX;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.Globals;

namespace DORNEMEX.UI.Screens.Common_PaintKit {

    // UISCREENS GENERATED CODE START >>
    public class Common_PaintKitHandler : AMachScreenHandler<Common_PaintKitReturn> {

      /// <summary>
      /// Selects which branch of mach_update handles input. In every sub-mode
      /// determine_button_prompts shows Cancel and hides Alt1, while MAIN_MODE shows only the
      /// button that exits.
      /// </summary>
      public enum PaintKitState {
        MAIN_MODE,
        PICK_COLOR,
        PICK_DECAL,
        CHANGE_SERIES_AND_MAKE
      }
      PaintKitState m_state;
      /// <summary>
      /// A negative value means not in career mode (see the constructor), and get_screen_ready then
      /// picks PaintkitMode.CAREER. A value of zero or more picks CAREER_SPONSORSHIP.
      /// </summary>
      int m_sponsor_idx = -1;
      LeagueType m_league_type;
      CarModel m_car_model;
      bool m_is_in_career_mode;
      /// <summary>
      /// When false, changes_have_been_made reports true even with no edits, so every exit and
      /// every series switch offers to save.
      /// </summary>
      bool m_make_matches_saved_make = true;
      /// <summary>
      /// Read in mach_transition_off to decide whether the garage script coordinator leaves
      /// PAINTKIT mode.
      /// </summary>
      bool m_put_garage_view_back_on_exit = true;
      /// <summary>
      /// The last payload seen for the pinstripe item. It starts at -1, which is also the "no
      /// pinstripe" payload, so a first call that reads -1 does not issue HidePinstripeColors.
      /// </summary>
      int last_known_pinstripe_mode = -1;
      public enum CameraViews { HOOD, DECKLID, REAR_TV, FRONT_WHEEL, REAR_WHEEL, RIM, NUMBER, NONE };
      /// <summary>
      /// The preset most recently applied by set_camera_wanted. Because it starts at NONE, a first
      /// request for NONE does nothing.
      /// </summary>
      CameraViews m_future_cam_rotate_group;
      bool m_should_hide_rim_color;
      /// <summary>
      /// Set by any edit that changes the live paint and consumed at the top of the next
      /// mach_update iteration. Several edits in one frame therefore cause only one texture copy.
      /// </summary>
      bool m_update_car_on_next_update;

      public Common_PaintKitHandler(LeagueType league, CarModel car_model, int sponsor_idx, bool make_matches_saved_make, bool put_garage_view_back_on_exit) : base (typeof(Common_PaintKit).ToString(), HandlerAction.HA_PRESENT)
      {
        m_league_type = league;
        m_car_model = car_model;
        m_sponsor_idx = sponsor_idx;
        m_make_matches_saved_make = make_matches_saved_make;
        m_put_garage_view_back_on_exit = put_garage_view_back_on_exit;
        // Career mode is inferred here from the sponsor index. For example, -1 gives false, so
        // Cancel rather than Alt1 exits the main menu. is_in_career uses a different test, whether
        // a career progress object exists.
        m_is_in_career_mode = sponsor_idx >= 0;
        m_future_cam_rotate_group = CameraViews.NONE;
        m_should_hide_rim_color = true;
      }

			/// <summary>
			/// Runs inside the loading screen pushed by mach_transition_on. The camera mode and
			/// texture builder must be ready before LoadPaintKit fills the visuals, and the menu is
			/// started only after that.
			/// </summary>
			IEnumerator get_screen_ready() {
        yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.PAINTKIT);
        // DoBlockingAction waits for the texture builder to finish enabling before the screen
        // tries to load its contents.
        yield return DoBlockingAction(PaintKitCarTextureBuilder.Instance.EnablePaintKit(m_league_type, new DORNEMEX.CarManager.CarModel[] {m_car_model}, (m_sponsor_idx < 0 ? PaintKitCarTextureBuilder.PaintkitMode.CAREER : PaintKitCarTextureBuilder.PaintkitMode.CAREER_SPONSORSHIP)));

        //Once the model is loaded (above), load contents into the visuals and remove the loading screen.
        yield return m_screen.DoAction("LoadPaintKit", new CommonPaintKitParams(m_league_type, m_car_model, m_sponsor_idx));

        // The career flag decides which exit button the screen is prepared for.
        m_screen.DoImmediateAction("GetScreenReady", m_is_in_career_mode);

        show_appropriate_options();
        UICar.GetMovement().SetCarRotation(143f, true);

        m_screen.DoImmediateAction("StartMenu");
        // Called again after StartMenu so the rim, pinstripe and A-button prompts match the menu
        // as it was started, before the top item is selected.
        show_appropriate_options();
        m_screen.DoImmediateAction("SelectTopSelectable");
      }

			protected override IEnumerator mach_transition_on() {
				// The loading handler runs get_screen_ready to completion before the code below
				// continues.
				yield return MachUIWindowManager.DoScreen(new Common_LoadingAssetsHandler(get_screen_ready()));

        // In career, the current paint kit is saved to the memory card as soon as the screen is
        // ready, before any edits.
        if (GSProxy.gameState.GetCareerProgress() != null)
        {
          yield return m_screen.DoAction("SavePaintKit");
          yield return MemCardSystem.Save();
        }

				// Clears every loading indicator, including a "SwitchingMakeOrModel" one left
				// pushed when a paint kit handler exited for a vehicle switch.
				LoadingIndicator.PopAllLoad();
				yield return base.mach_transition_on();
			}

			protected override IEnumerator mach_transition_off() {
				// The base transition runs first, and only then are the paint kit disabled and the
				// camera mode restored.
				yield return base.mach_transition_off();

        yield return PaintKitCarTextureBuilder.Instance.DisablePaintKit();

        if (m_put_garage_view_back_on_exit) {
          yield return UICar.GetGarageScriptCoordinator().LeaveMode();
        }

        UICar.GetMovement().RemoveUsersCustomZoom();
			}
      /// <summary>
      /// True when the screen reports edits or when the car's make differs from the saved make
      /// given to the constructor.
      /// </summary>
      bool changes_have_been_made() { return m_screen.GetValue<bool>("HaveMadeChanges") || !m_make_matches_saved_make; }
      /// <summary>
      /// Loops once per frame until exit_screen sets should_exit. After that, the rest of the
      /// iteration (analog input, ClearInput, yield) still runs once before the loop ends.
      /// </summary>
      protected override IEnumerator mach_update() {
        bool should_exit = false;
			  while (!should_exit) {
          IPlayerControls pc = InputSys.Global().GetPlayerControls(0);
          IGameControllerState state = pc.GetGameControllerState();

          // Applies, one frame late, the edit flagged in the previous iteration, so the car shows
          // the result of the last change.
          if (m_update_car_on_next_update)
          {
            PaintKitCarTextureBuilder.Instance.CopyRenderTextureToLiveTexture();
            m_update_car_on_next_update = false;
          }

          if (m_state == PaintKitState.MAIN_MODE)
          {
            // Refreshed every frame so the series-select hint follows the current selection.
            m_screen.DoImmediateAction<bool>("ShowSeriesSelectText", m_screen.GetValue<bool>("DoesCurrentSelectionHaveSeriesMakeSelect"));

            // Items are tested in a fixed order: series and make, then color swatch, then sprite
            // selector. This matches the A-button prompt order in show_appropriate_options.
            if (m_input_state.ACCEPT_BTN)
            {
              if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveSeriesMakeSelect"))
              {
                ClearInput();
                yield return m_screen.DoAction("ChangeSeriesAndMake");
                m_state = PaintKitState.CHANGE_SERIES_AND_MAKE;
                determine_button_prompts(m_state);
              }
              else if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveColorSwatch"))
              {
                ClearInput();
                yield return m_screen.DoAction("ModifyPaintColor");
                m_state = PaintKitState.PICK_COLOR;
                determine_button_prompts(m_state);
              }
              else if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveSpriteSelector"))
              {
                yield return m_screen.DoAction("ModifyDecal");
                m_state = PaintKitState.PICK_DECAL;
                determine_button_prompts(m_state);
              }
            }
            else if (!m_is_in_career_mode && m_input_state.CANCEL_BTN||
                     m_is_in_career_mode && m_input_state.ALT1_BTN)
            {
              // With changes, the popup has three outcomes. Accepting saves to the memory card,
              // notifies the award and exits as EXIT_AND_SAVED. Cancelling keeps the screen open.
              // Any other answer exits as EXIT without saving.
              if (changes_have_been_made()) {
                MachPopupHandler popupHandler = new MachPopupHandler(HandlerAction.HA_ACCEPT);
                yield return MachUIWindowManager.DoScreen(popupHandler);
                if (popupHandler.GetReturnValue().Accepted()) {
                  yield return m_screen.DoAction("SavePaintKit");
                  yield return MemCardSystem.Save();
                  AwardManager.NotifyAwardCompleted(AwardType.CUSTOM_CAR_CREATED);
                  should_exit = exit_screen(HandlerAction.HA_CONFIRM, Common_PaintKitReturn.ReturnValue.EXIT_AND_SAVED);
                }
                else {
                  // Cancelling leaves should_exit false, so the loop keeps running in MAIN_MODE.
                  if (popupHandler.GetReturnValue().Canceled()) {
                  }
                  else {
                    should_exit = exit_screen(HandlerAction.HA_CONFIRM, Common_PaintKitReturn.ReturnValue.EXIT);
                  }
                }
              }
              else {
                // With no changes, the exit goes out through HA_BACK while still reporting
                // EXIT_AND_SAVED.
                should_exit = exit_screen(HandlerAction.HA_BACK, Common_PaintKitReturn.ReturnValue.EXIT_AND_SAVED);
              }
            }
            else if (m_input_state.UP)
            {
              // Moving the selection can change the rim and pinstripe rows, the A prompt and the
              // wanted camera preset, so all three are refreshed.
              m_screen.DoImmediateAction("SelectUp");
              show_appropriate_options();
              set_camera_wanted();
            }
            else if (m_input_state.DOWN)
            {
              m_screen.DoImmediateAction("SelectDown");
              show_appropriate_options();
              set_camera_wanted();
            }
            else if (m_input_state.RIGHT)
            {
              // Left and right change the selected item's value, so the car texture is flagged for
              // a copy next frame.
              yield return m_screen.DoAction("SelectRight");
              show_appropriate_options();
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.LEFT)
            {
              yield return m_screen.DoAction("SelectLeft");
              show_appropriate_options();
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.RIGHT_BUMPER)
            {
              // The screen runs show_appropriate_options as its own callback. The camera query is
              // made only after two further frames have passed.
              m_screen.DoImmediateAction<bool>("ShowSeriesSelectText", false);
              m_screen.DoImmediateAction<Action>("RightBumper", () => {show_appropriate_options();});
              yield return null;
              yield return null;
              set_camera_wanted();

            }
            else if (m_input_state.LEFT_BUMPER)
            {
              m_screen.DoImmediateAction<bool>("ShowSeriesSelectText", false);
              m_screen.DoImmediateAction<Action>("LeftBumper", () => {show_appropriate_options();});
              yield return null;
              yield return null;
              set_camera_wanted();
            }

          }
          else if (m_state == PaintKitState.PICK_COLOR) {
            if (m_input_state.ACCEPT_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("PickColorAcceptButton");
              m_screen.DoImmediateAction("PickColorUpdateColor");
              m_update_car_on_next_update = true;
              // Stays in PICK_COLOR until the screen reports PickColorDone, so a pick that needs
              // several accepts keeps this mode.
              if (m_screen.GetValue<bool>("PickColorDone")) {
                m_state = PaintKitState.MAIN_MODE;
                determine_button_prompts(m_state);
              }
            }
            else if (m_input_state.CANCEL_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("PickColorBackButton");
              m_screen.DoImmediateAction("PickColorUpdateColor");
              // Unlike accept, going back also refreshes the main menu rows and prompts.
              show_appropriate_options();
              m_update_car_on_next_update = true;
              if (m_screen.GetValue<bool>("PickColorDone")) {
                m_state = PaintKitState.MAIN_MODE;
                determine_button_prompts(m_state);
              }
            }
            else if (m_input_state.UP)
            {
              // Each step is previewed live: the color is updated and the car texture copy is
              // flagged.
              m_screen.DoImmediateAction("PickColorUp");
              m_screen.DoImmediateAction("PickColorUpdateColor");
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.DOWN)
            {
              m_screen.DoImmediateAction("PickColorDown");
              m_screen.DoImmediateAction("PickColorUpdateColor");
              m_update_car_on_next_update = true;
            }
          }
          else if (m_state == PaintKitState.PICK_DECAL) {
            if (m_input_state.ACCEPT_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("AcceptDecalSelect");
              show_appropriate_options();
              // Decal accept and cancel return to MAIN_MODE unconditionally, with no done check as
              // in PICK_COLOR.
              m_state = PaintKitState.MAIN_MODE;
              determine_button_prompts(m_state);
            }
            else if (m_input_state.CANCEL_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("CancelDecalSelect");
              show_appropriate_options();
              m_state = PaintKitState.MAIN_MODE;
              determine_button_prompts(m_state);
              // Cancel restores the earlier decal, so the car must be copied again.
              m_update_car_on_next_update = true;

            }
            else if (m_input_state.UP)
            {
              m_screen.DoImmediateAction("PickDecalUp");
              // Every step is written to the slot immediately, which is why cancel needs
              // CancelDecalSelect to undo it.
              m_screen.DoImmediateAction("SaveDecalSlot");
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.DOWN)
            {
              m_screen.DoImmediateAction("PickDecalDown");
              m_screen.DoImmediateAction("SaveDecalSlot");
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.RIGHT_BUMPER)
            {
              int total_sets = PaintKitCarTextureBuilder.Instance.GetTotalDecalSets(); 
              // With a single decal set, for example total_sets == 1, the bumpers do nothing.
              if(total_sets > 1)
              {
                m_screen.DoImmediateAction("NextDecalSet");
              }
            }
            else if (m_input_state.LEFT_BUMPER)
            {
              int total_sets = PaintKitCarTextureBuilder.Instance.GetTotalDecalSets(); 
              if(total_sets > 1)
              {
                m_screen.DoImmediateAction("PrevDecalSet");
              }
            }
          }
          else if (m_state == PaintKitState.CHANGE_SERIES_AND_MAKE)
          {
            if (m_input_state.ACCEPT_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("AcceptSeriesSelect");
              // The switch prompt appears only when the screen reports the selection finished.
              // Otherwise the mode stays CHANGE_SERIES_AND_MAKE.
              if (m_screen.GetValue<bool>("SeriesSelectDone")) {
                string league_name = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(m_screen.GetValue<LeagueType>("GetSelectedLeague")).fullName;
                string change_string = "Ready to switch to your " + league_name + " vehicle?";
                // The same check picks the message wording and then whether the popup offers Save
                // and Don't Save.
                if (changes_have_been_made()) {
                  change_string = "Would like to save your changes before switching to your " + league_name + " vehicle?";
                }
                if (changes_have_been_made()) {
                  MachPopupHandler popupHandler = new MachPopupHandler(HandlerAction.HA_BACK, 
                                                                      "Switch Vehicle", 
                                                                      change_string,
                                                                      "Save",
                                                                      "Don't Save",
                                                                      "Cancel");
                  yield return MachUIWindowManager.DoScreen(popupHandler);
                  // Save path: transition-off waiting is turned off and skipped before saving,
                  // then the exit returns SWITCH_SERIES_AND_MAKE with the league and make read
                  // from the screen.
                  if (popupHandler.GetReturnValue().Accepted()) {
                    // The indicator is left pushed when this handler exits. PopAllLoad in
                    // mach_transition_on clears it.
                    LoadingIndicator.PushLoad("SwitchingMakeOrModel");

                    //save current data
                    m_trans_off_waits_for_next_screen = false;
                    m_screen.SetSkipTransitionOff(true);
                    yield return m_screen.DoAction("SavePaintKit");
                    yield return MemCardSystem.Save();
                    AwardManager.NotifyAwardCompleted(AwardType.CUSTOM_CAR_CREATED);
                    should_exit = exit_screen(HandlerAction.HA_CONFIRM, Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE);
                  }
                  else if (popupHandler.GetReturnValue().Canceled()) {
                    //go back into selection
                    m_screen.DoImmediateAction("SeriesSelectResume");

                  }
                  else {
                    // Don't Save: the switch goes ahead without saving the current paint kit.
                    LoadingIndicator.PushLoad("SwitchingMakeOrModel");
                    m_screen.SetSkipTransitionOff(true);
                    should_exit = exit_screen(HandlerAction.HA_CONFIRM, Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE);
                  }
                }
                else {
                  MachPopupHandler popupHandler = new MachPopupHandler(HandlerAction.HA_BACK, 
                                                                      "Switch Vehicle", 
                                                                      change_string,
                                                                      "Accept",
                                                                      "Cancel",
                                                                      true);
                  yield return MachUIWindowManager.DoScreen(popupHandler);
                  // With no changes, the switch needs only Accept. Any other answer resumes
                  // selection.
                  if (popupHandler.GetReturnValue().Accepted()) {
                    LoadingIndicator.PushLoad("SwitchingMakeOrModel");
                    //no saved changes
                    m_screen.SetSkipTransitionOff(true);
                    should_exit = exit_screen(HandlerAction.HA_CONFIRM, Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE);
                  }
                  else {
                    //go back into selection
                    m_screen.DoImmediateAction("SeriesSelectResume");
                  }
                }
              }
            }
            else if (m_input_state.CANCEL_BTN)
            {
              ClearInput();
              yield return m_screen.DoAction("CancelSeriesSelect");
              // Returns to MAIN_MODE only when the screen reports the series selection finished.
              if (m_screen.GetValue<bool>("SeriesSelectDone")) {
                show_appropriate_options();
                m_state = PaintKitState.MAIN_MODE;
                determine_button_prompts(m_state);
                m_update_car_on_next_update = true;
              }

            }
            else if (m_input_state.UP)
            {
              // Stepping through series previews them on the car, so a texture copy is flagged.
              m_screen.DoImmediateAction("ChangeSeriesUp");
              m_update_car_on_next_update = true;
            }
            else if (m_input_state.DOWN)
            {
              m_screen.DoImmediateAction("ChangeSeriesDown");
              m_update_car_on_next_update = true;
            }
          }

          // Runs in every mode. Stick values within ±0.3 are ignored, for example 0.2 gives no
          // rotation. The sign chooses between mirrored bounds for DORNEMEXMath.Map.
          float rot_amt = state.GetAnalog(GameAnalogControlType.UI_ROTATE_LEFT_RIGHT);
          if (Mathf.Abs(rot_amt) > 0.3f) {
            float new_val;
            if (rot_amt >= 0f) {
              new_val = DORNEMEXMath.Map(0.3f, 1f, 0f, 1f, rot_amt);
            }
            else {
              new_val = DORNEMEXMath.Map(-0.3f, -1, 0f, -1, rot_amt);
            }
            // Scaling by Time.deltaTime makes the rotation rate independent of frame rate. The
            // -100 factor sets direction and speed, and zoom below uses 3.
            UICar.GetMovement().UserRotate(new_val * Time.deltaTime * -100);
          }
          float zoom_amt = state.GetAnalog(GameAnalogControlType.UI_ZOOM_IN_OUT);
          if (Mathf.Abs(zoom_amt) > 0.3f) {
            float new_val;
            if (zoom_amt >= 0f) {
              new_val = DORNEMEXMath.Map(0.3f, 1f, 0f, 1f, zoom_amt);
            }
            else {
              new_val = DORNEMEXMath.Map(-0.3f, -1, 0f, -1, zoom_amt);
            }
            UICar.GetMovement().UserZoom(new_val * Time.deltaTime * 3);
          }

          // Input is cleared every frame so a press acted on above cannot trigger again next
          // frame.
          ClearInput();
          yield return null;
        }
        // After the loop, the screen stops copying the car texture and the camera offsets are
        // zeroed.
        m_screen.DoImmediateAction("DontCopyCarTextureAnymore");
        UICar.GetMovement().SetCameraRotation(Vector3.zero, false);
        UICar.GetMovement().SetCameraPosition(Vector3.zero, false);
      }
      /// <summary>
      /// In MAIN_MODE the shown button follows the career flag, matching the exit keys in
      /// mach_update. Sub-modes all use Cancel to back out.
      /// </summary>
      void determine_button_prompts(PaintKitState given_state) {
        switch (given_state) {
          case PaintKitState.MAIN_MODE: {
            m_screen.DoImmediateAction<bool>("ShowCancelButton", !m_is_in_career_mode);
            m_screen.DoImmediateAction<bool>("ShowAlt1Button", m_is_in_career_mode);
            break; }
          case PaintKitState.PICK_COLOR:
          case PaintKitState.PICK_DECAL:
          case PaintKitState.CHANGE_SERIES_AND_MAKE: {
            m_screen.DoImmediateAction<bool>("ShowCancelButton", true);
            m_screen.DoImmediateAction<bool>("ShowAlt1Button", false);
            break; }
        }
      }
      void set_camera_wanted() {
        CameraViews new_camera = m_screen.GetValue<CameraViews>("GetSpecialCarCamWanted");
        UICar_ObjectAndCameraMovement move_script = UICar.GetMovement();
        // Presets are applied only when the wanted view changes, so moving within items that share
        // a view keeps the user's own rotation and zoom.
        if (new_camera != m_future_cam_rotate_group) {
          m_future_cam_rotate_group = new_camera;
          switch (m_future_cam_rotate_group) {
            case CameraViews.HOOD: {
              // HOOD, FRONT_WHEEL and NUMBER use a different camera position depending on the
              // league. The other presets use one position for all leagues.
              if (m_league_type == LeagueType.XFINITY) {
                move_script.SetCameraPosition(new Vector3(-0.41f, 0.39f, 4.36f), false);
              }
              else {
                move_script.SetCameraPosition(new Vector3(-0.77f, 0.04f, 3.65f), false);
              }
              move_script.SetCarRotation(167f, false);
              move_script.SetCameraRotation(new Vector3(16.07f, 36.95f, -9.68f), false);
              break;
            }
            case CameraViews.FRONT_WHEEL: {
              if (m_league_type == LeagueType.CUP) {
                move_script.SetCameraPosition(new Vector3(2.61f, 1.43f, 4.41f), false);
              }
              else {
                move_script.SetCameraPosition(new Vector3(2f, 0.42f, 5.07f), false);
              }
              move_script.SetCarRotation(150f, false);
              move_script.SetCameraRotation(new Vector3(12.75f, -39.07f, 1.51f), false);
              break;
            }
            case CameraViews.REAR_WHEEL: {
              move_script.SetCarRotation(80f, false);
              move_script.SetCameraPosition(new Vector3(1.85f, 0.43f, 4.82f), false);
              move_script.SetCameraRotation(new Vector3(4.36f, -30.16f, 2.11f), false);
              break;
            }
            case CameraViews.DECKLID: {
              move_script.SetCarRotation(126f, false);
              move_script.SetCameraPosition(new Vector3(-1.40f, 1.98f, 4.18f), false);
              move_script.SetCameraRotation(new Vector3(16.07f, 36.95f, -9.68f), false);
              break;
            }
            case CameraViews.REAR_TV: {
              move_script.SetCarRotation(15f, false);
              move_script.SetCameraPosition(new Vector3(1.56f, 0.99f, 3.99f), false);
              move_script.SetCameraRotation(new Vector3(-5.12f, -21.9f, 6.44f), false);
              break;
            }
            case CameraViews.NUMBER: {
              if (m_league_type == LeagueType.CUP) {
                move_script.SetCameraPosition(new Vector3(1.35f, 0.51f, 2.34f), false);
              }
              else {
                move_script.SetCameraPosition(new Vector3(2.17f, 0.07f, 4.17f), false);
              }
              move_script.SetCarRotation(-280f, false);
              move_script.SetCameraRotation(new Vector3(-0.07f, -7.47f, 1.41f), false);
              break;
            }
            case CameraViews.RIM: {
              move_script.SetCarRotation(105f, false);
              move_script.SetCameraPosition(new Vector3(-0.73f, -0.24f, 3.77f), false);
              move_script.SetCameraRotation(new Vector3(-6.4f, 6.58f, -1.03f), false);
              break;
            }
            // Reached for NONE. It zeroes the camera offsets and starts the car's rotation
            // animation.
            default: {
              move_script.StartRotatingImmediateAnim();
              move_script.SetCameraPosition(Vector3.zero, false);
              move_script.SetCameraRotation(Vector3.zero, false);
              break;
            }

          }
          // Any real preset drops the user's custom zoom so the preset framing is not offset.
          if (m_future_cam_rotate_group != CameraViews.NONE) {
            move_script.RemoveUsersCustomZoom();
          }
        }
      }
      /// <summary>
      /// Refreshes per-selection UI: optional rim-color hiding, decal mode, pinstripe color rows,
      /// and the A-button label.
      /// </summary>
      void show_appropriate_options() {
        if (m_should_hide_rim_color)
        {
          m_screen.DoImmediateAction("HideRimColors");
        }
        m_screen.DoImmediateAction("ShowDecalMode");

        // Reads the payload of the "Paint Scheme" item and toggles the stripe color rows only when
        // that payload changes.
        int next_value = m_screen.GetValue<string, int>("GetPayloadById", PK_Constants.PINSTRIPE_ID);
        if (next_value != last_known_pinstripe_mode) {
          if (next_value == -1) { //-1 means we have no pinstripe
            m_screen.DoImmediateAction("HidePinstripeColors");
          }
          else {
            m_screen.DoImmediateAction("ShowPinstripeColors");

          }
          last_known_pinstripe_mode = next_value;
        }
        // The prompt follows the same priority as the ACCEPT handling in MAIN_MODE. When none of
        // the three applies, the label is empty.
        if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveSeriesMakeSelect")) //Series / Manufacturer
        {
          m_screen.DoImmediateAction<string>("SetAButtonPrompt", "Set Series");
        }
        else if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveColorSwatch")) //any color
        {
          m_screen.DoImmediateAction<string>("SetAButtonPrompt", "Set Color");
        }
        else if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveSpriteSelector")) //any decal
        {
          m_screen.DoImmediateAction<string>("SetAButtonPrompt", "Set Decal");
        }
        else
        {
          m_screen.DoImmediateAction<string>("SetAButtonPrompt", string.Empty);
        }
      }

			/// <summary>
			/// The default exit result carries only HA_EXIT, and selection keeps its default value,
			/// EXIT.
			/// </summary>
			public override Common_PaintKitReturn GetExitValue() {
				return new Common_PaintKitReturn(HandlerAction.HA_EXIT);
			}
      /// <summary>
      /// Records the result with SetReturnValue and returns true, which callers assign to
      /// should_exit to end mach_update.
      /// </summary>
      bool exit_screen(HandlerAction action_to_exit, Common_PaintKitReturn.ReturnValue return_value) {
        Common_PaintKitReturn new_ret_val = new Common_PaintKitReturn(action_to_exit);
        new_ret_val.selection = return_value;
        // League and make are read from the screen only for a switch. Otherwise they are set to
        // MAX and FORD, so callers should use them only when selection is SWITCH_SERIES_AND_MAKE.
        if (return_value == Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE) {
            new_ret_val.league_type_selected = m_screen.GetValue<LeagueType>("GetSelectedLeague");
            new_ret_val.make_selected = m_screen.GetValue<CarModel>("GetSelectedMake");
        }
        else {
            new_ret_val.league_type_selected = LeagueType.MAX;
            new_ret_val.make_selected = CarModel.FORD;
        }
        SetReturnValue(new_ret_val);

        // In career, or on a switch, the transition-off is skipped and does not block.
        if (is_in_career() || return_value == Common_PaintKitReturn.ReturnValue.SWITCH_SERIES_AND_MAKE) {
          m_screen.SetSkipTransitionOff(true);
          m_should_block_on_transtion_off = false;
        }

        m_trans_off_waits_for_next_screen = false;

        return true;
      }
      /// <summary>
      /// True whenever the game state has a career progress object. A null object means arcade.
      /// </summary>
      bool is_in_career() {
        ICareerProgress career = GSProxy.gameState.GetCareerProgress();
          if (career != null)//if it's null, it's arcade
            return true;

          return false;
      }
    }
    // << UISCREENS GENERATED CODE END

}
