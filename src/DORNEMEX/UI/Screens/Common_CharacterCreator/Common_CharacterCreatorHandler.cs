/*
 * Runs the character creator screen: it loads a driver model into the garage, mirrors the screen's
 * menu values onto a CharacterState, and moves the camera and model to suit the selected option.
 * Setup runs through mach_init, then mach_transition_on, which awaits get_screen_ready;
 * mach_update then polls input every frame through a three-mode state machine until an exit path
 * sets the return value. After nearly every edit, show_appropriate_options_and_update_character
 * copies the screen's values into m_character_state and redraws the model, so the screen is the
 * source of truth for outfit, hat, colours and decals. Saving writes the career character, takes a
 * masked snapshot and then saves to the memory card.
 */
using DORNEMEX.Input;
using DORNEMEX.AudioSystem;
using DORNEMEX.UI.Elements;
using DORNEMEX.Globals;
using DORNEMEX.Types;
using DORNEMEX.Utility.MemCard;
using DORNEMEX.CharacterManager;
using DORNEMEX.Utility;
using DORNEMEX.GameState;
using DORNEMEX.Input.Devices;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.UI.MachUI;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_CharacterCreator
{
    /// <summary>
    /// Screen handler that returns a Common_CharacterCreatorReturn; m_screen and m_input_state come
    /// from the base class and are read and driven by string action ids.
    /// </summary>
    public class Common_CharacterCreatorHandler : AMachScreenHandler<Common_CharacterCreatorReturn>
    {
        /// <summary>
        /// Working copy of the driver being edited; it is replaced wholesale when a preset or the
        /// career character is loaded, and its fields are overwritten from the screen on every
        /// refresh.
        /// </summary>
        CharacterState m_character_state;
        /// <summary>
        /// Live model shown in the garage; created in init_character_edit_instances and destroyed
        /// with DestroyImmediate on transition off.
        /// </summary>
        ICharacterEditInstance m_character_edit_instance;
        
        /// <summary>
        /// Garage placement object that the model is parented to; all turning is applied to this
        /// object's local Y angle, not to the model itself.
        /// </summary>
        GameObject m_character_rotater_object;

        /// <summary>
        /// Preset files are named this prefix plus a three-digit index and ".txt", e.g. index 7
        /// gives "CharacterPreset007.txt".
        /// </summary>
        const string filename_base = "CharacterPreset";
        /// <summary>
        /// Prefix for driver-character presets written under driver_character_paths when the debug
        /// driver mode is on.
        /// </summary>
        const string non_stardriver_filename_base = "NonStarDriver_Preset_";
        /// <summary>
        /// Set by the constructor; when false, transition off leaves the garage camera in character
        /// creator mode for the next screen.
        /// </summary>
        bool m_put_garage_view_back_on_exit = true;

        /// <summary>
        /// Zero-pads with format "D3", so 7 becomes "007"; an index of 1000 or more gives four or
        /// more digits, a name that repopulate_presets then rejects on length.
        /// </summary>
        string get_preset_filename(int save_idx)
        {
            return filename_base + save_idx.ToString("D" + (3)) + ".txt";
        }
        /// <summary>
        /// Same padding as get_preset_filename but with the driver-character prefix, e.g. 12 gives
        /// "NonStarDriver_Preset_012.txt".
        /// </summary>
        string get_star_driver_preset_filename(int save_idx)
        {
            return non_stardriver_filename_base + save_idx.ToString("D" + (3)) + ".txt";
        }
        /// <summary>
        /// Returns the CharacterPresets folder under the common streaming assets path, creating it
        /// first if absent, so later GetFiles and writes always have a folder to work in.
        /// </summary>
        string get_saved_preset_path()
        {
            string directory_contents = Path.Combine(PlatformStreamingAssetsHelper.GetPath(PlatformStreamingAssetsHelper.Location.Common), "CharacterPresets");
            if (!Directory.Exists(directory_contents))
            {
                Directory.CreateDirectory(directory_contents);
            }
            return directory_contents;
        }

        /// <summary>
        /// Input mode for mach_update: MAIN_MODE moves between menu rows, while COLOR_PICKER and
        /// DECAL_PICKER route the buttons to an open picker until it is closed.
        /// </summary>
        enum CCHState
        {
            MAIN_MODE,
            COLOR_PICKER,
            DECAL_PICKER
        }
        CCHState m_state = CCHState.MAIN_MODE;

        /// <summary>
        /// Camera framings chosen by animate_camera; each maps in change_camera_state to a target
        /// model angle and a zoom amount.
        /// </summary>
        enum CCCameraAnimState
        {
            FULL_BODY_VIEW,
            CHEST_VIEW,
            BACK_VIEW,
            RIGHT_SHOULDER_VIEW,
            LEFT_SHOULDER_VIEW,
            REGULAR_ROTATE_FORWARD_VIEW,
            REGULAR_VIEW,
            PRESET_SELECT_VIEW,
            FACE_VIEW,
            HAIR_AND_NOSE_VIEW
        }
        /// <summary>
        /// Animator on the garage camera placement; zoom is done by playing the NormalView state at
        /// a chosen normalized time rather than by moving the camera.
        /// </summary>
        Animator m_camera_animator = null;

        /// <summary>
        /// Hash of the NormalView state; every Play call passes a 0..1 zoom amount as its
        /// normalized time.
        /// </summary>
        int normal_anim = Animator.StringToHash("NormalView");

        /// <summary>
        /// Starts at PRESET_SELECT_VIEW so the first change_camera_state to that view does nothing.
        /// </summary>
        CCCameraAnimState m_camera_state = CCCameraAnimState.PRESET_SELECT_VIEW;

        /// <summary>
        /// Zoom amounts, used as normalized times into NormalView; they are set as targets through
        /// set_zoom_level and clamped to 0..1 only by the manual zoom code.
        /// </summary>
        readonly float BODY_VIEW_DISTANCE = 0.9f;
        readonly float CHEST_VIEW_DISTANCE = 0.35f;
        readonly float SHOULDER_VIEW_DISTANCE = 0.285f;
        readonly float NORMAL_VIEW_DISTANCE = 0.125f;
        readonly float PRESET_VIEW_DISTANCE = 0.3f;
        readonly float FACE_VIEW_DISTANCE = 0.05f;

        /// <summary>
        /// Target Y angles in degrees for the rotater object, picked per camera state in
        /// change_camera_state.
        /// </summary>
        readonly float DRIVER_ROTATION_BACK = 353.0f;
        readonly float DRIVER_ROTATION_RIGHT_SHOULDER = 93.0f;
        readonly float DRIVER_ROTATION_LEFT_SHOULDER = 273.0f;
        readonly float DRIVER_ROTATION_STRAIGHT_AHEAD = 173.0f;
        readonly float DRIVER_ROTATION_SHOW_HAIR = 140.0f;

        /// <summary>
        /// Length in seconds of both the rotation glide and the automatic zoom glide run in
        /// mach_update.
        /// </summary>
        readonly float TIME_OF_FORCE_ROTATE = 0.375f;

        /// <summary>
        /// Largest name length passed to the platform keyboard during name entry.
        /// </summary>
        readonly int NAME_SIZE_LIMIT = 16;

        readonly string DEFAULT_FIRST_NAME = "Race";
        readonly string DEFAULT_LAST_NAME = "Driver";

        /// <summary>
        /// Rotater Y angle captured once setup finishes; take_snapshot restores it so the saved
        /// picture always uses the same pose.
        /// </summary>
        float original_rotation_y;
        /// <summary>
        /// Rotation glide state: start and end angles plus m_y_rot_t, a countdown from
        /// TIME_OF_FORCE_ROTATE to 0 that mach_update advances each frame.
        /// </summary>
        float m_y_rotation_start;
        float m_y_rotation_end;
        float m_y_rot_t;

        /// <summary>
        /// True while mach_update glides the zoom from zoom_from_amt to desired_zoom_amt, with
        /// zoom_t counting down the time left.
        /// </summary>
        bool auto_zoom;
        float zoom_t;

        /// <summary>
        /// Set on the save path; it stops the per-frame zoom and rotation handling and makes
        /// transition off run SaveOutfitTextures before cleanup.
        /// </summary>
        bool m_save_outfit_after_transition_off;

        /// <summary>
        /// Hashes of every Trigger parameter on the camera animator, gathered once in
        /// get_screen_ready so clear_cam_animator_triggers can reset them all.
        /// </summary>
        List<int> m_render_cam_animator_triggers = new List<int>();
        CharacterManager.CharacterManager m_character_manager;

        /// <summary>
        /// Sorted full paths of valid preset files; the "Preset" slider payload indexes into this
        /// array.
        /// </summary>
        string[] preset_files;
        /// <summary>
        /// Only the first entry is used, as the folder for driver-character preset paths; the
        /// joined path is normalised to forward slashes.
        /// </summary>
        string[] driver_character_paths = { 
            "Assets/DORNEMEX/Data/DriverCharacters" };

        /// <summary>
        /// Debug-only mode switched on with the L key; repopulate_presets then leaves preset_files
        /// as it is, and the N key writes driver-character files instead.
        /// </summary>
        bool m_working_on_driver_characters = false;

        #region Bug 378 49101
        /// <summary>
        /// Highest preset number seen by repopulate_presets, or -1 when none; the N debug key
        /// writes to the next number up.
        /// </summary>
        int last_saved_number = -1;
        int last_loaded_number = -1;
        #endregion Bug 378 49101

        /// <summary>
        /// Registers the handler under the Common_CharacterCreator type name, using the present
        /// action.
        /// </summary>
        public Common_CharacterCreatorHandler(bool put_garage_view_back_on_exit)
            : base(typeof(Common_CharacterCreator).ToString(), HandlerAction.HA_PRESENT)
        {
            m_put_garage_view_back_on_exit = put_garage_view_back_on_exit;
        }

        /// <summary>
        /// Tries indexes 0 to 999 and returns the first driver-character path not already in
        /// preset_files, e.g. 000 and 001 taken gives "...NonStarDriver_Preset_002.txt"; it returns
        /// an empty string when all 1000 are taken, and leaves last_saved_number at the index it
        /// stopped on.
        /// </summary>
        string get_next_driver_character()
        {
            string preset_combined_path = string.Empty;
            last_saved_number = 0;

            do
            {
                string file = get_star_driver_preset_filename(last_saved_number);
                preset_combined_path = Path.Combine(driver_character_paths[0], file);
                // Backslashes are swapped so the path compares equal to entries stored with
                // forward slashes.
                preset_combined_path = preset_combined_path.Replace("\\", "/");

                // FindIndex returns -1 when no entry matches exactly, so this name is free to use.
                if (Array.FindIndex(preset_files, c => c == preset_combined_path) == -1)
                {
                    return preset_combined_path;
                }
                last_saved_number++;
            } while (last_saved_number < 1000);


            return string.Empty;
        }

        /// <summary>
        /// Current zoom, a 0..1 normalized time into NormalView; desired_zoom_amt is the glide
        /// target and zoom_from_amt the glide start.
        /// </summary>
        float active_zoom_amt = 0.3f;
        float desired_zoom_amt = 0.3f;
        float zoom_from_amt = 0.3f;

        /// <summary>
        /// Setup coroutine whose order matters: the garage must switch modes and the character
        /// assets must finish loading before the model is made, the screen must be ready before
        /// presets fill its sliders, and the career character then replaces any preset before
        /// initialize_list_options pushes the state into the menus.
        /// </summary>
        System.Collections.IEnumerator get_screen_ready()
        {
            // Switches the garage camera rig into character creator mode and waits for that to
            // finish.
            yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.CHARACTER_CREATOR);

            #region LIGHTING
            // Switches to three-colour ambient lighting for this screen; transition off restores
            // the garage lighting with UIGarage.SetGarageLighting.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientLight = new Color(0.173f, 64f / 255f, 94f / 255f);
            RenderSettings.ambientEquatorColor = new Color(58f / 255f, 77f / 255f, 94f / 255f);
            RenderSettings.ambientGroundColor = new Color(42f / 255f, 39f / 255f, 0.15f);
            #endregion LIGHTING

            // Career mode is any game state that has career progress; the flag decides which
            // button exits and whether names can be entered.
            m_is_career = GameState.GSProxy.gameState.GetCareerProgress() != null;
            m_screen.DoImmediateAction("SetCareerMode", m_is_career);

            // Load up all the stuff from disk
            yield return CharacterManager.CharacterManager.SetupForEdit();
            yield return wait_for_character_edit_load();

            yield return m_screen.DoAction("GetScreenReady");
            // State and model are created before repopulate_presets, because loading a preset
            // calls UpdateCharacter on the model.
            init_character_state();
            init_character_edit_instances();

            repopulate_presets();

            // Replaces any preset loaded just before with the saved career character when one is
            // valid.
            load_career_character();

            // Presets start locked, so the first left or right on the Preset row asks for
            // confirmation before changing the driver.
            m_is_allowing_prefab_changes = false;
            force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);

            // Pushes the state into the menus first, so the refresh that follows reads back the
            // same values instead of the screen defaults.
            initialize_list_options();
            show_appropriate_options_and_update_character();
            yield return set_up_name_entry();

            UIGarageScene garage_scene = UIGarage.GetGarageUIScript();
            GameObject garage_cam_placement = garage_scene.GetCharacterCreatorCameraPlacement();

            m_camera_animator = garage_cam_placement.GetComponent<Animator>();

            // Rebind resets the animator, and Play with Update(0) then applies the current zoom
            // pose at once rather than on the next frame.
            m_camera_animator.Rebind();
            m_camera_animator.Play(normal_anim, 0, active_zoom_amt);
            m_camera_animator.Update(0.0f);
            m_camera_state = CCCameraAnimState.PRESET_SELECT_VIEW;
            m_render_cam_animator_triggers.Clear();

            // Saves every trigger parameter hash so later camera state changes can clear triggers
            // left over from earlier views.
            for (int i = 0; i < m_camera_animator.parameterCount; i++)
            {
                if (m_camera_animator.parameters[i].type == AnimatorControllerParameterType.Trigger)
                {
                    m_render_cam_animator_triggers.Add(m_camera_animator.parameters[i].nameHash);
                }
            }

            // Reloads the chosen preset only when presets exist and preset changes are currently
            // unlocked.
            if (preset_files.Length > 0 && m_is_allowing_prefab_changes == true)
            {
                load_selected_preset();
                show_appropriate_options_and_update_character();
            }

            // Captures the settled model angle for take_snapshot to restore.
            Vector3 character_rotation = m_character_rotater_object.transform.localEulerAngles;
            original_rotation_y = character_rotation.y;

            // Immediate zoom does not assign active_zoom_amt, so it is set here directly and
            // set_zoom_level only stops any glide and records the target.
            active_zoom_amt = 0.3f;
            set_zoom_level(active_zoom_amt, true);

            // Shows the live outfit and hat textures from the paint kit builder on the edited
            // model.
            m_character_manager.OverrideOutfit(PaintKitCarTextureBuilder.Instance.GetLiveOutfitTexture());
            m_character_manager.OverrideHat(PaintKitCarTextureBuilder.Instance.GetLiveHatTexture());

            // Waits one frame before refreshing again, then marks the current menu values as the
            // point that later change checks compare against.
            yield return null;
            // This will force the character to be rotated correctly.
            show_appropriate_options_and_update_character();
            m_screen.DoImmediateAction("MarkListSavepoint");

        }

        /// <summary>
        /// Names shown in the career name fields; load_career_character overwrites them from career
        /// progress, otherwise they stay "Race" and "Driver".
        /// </summary>
        string first_name = "Race";
        string last_name = "Driver";

        /// <summary>
        /// Lowers the shadow distance to 20 for this screen, keeping the old value for transition
        /// off, and shows a loading indicator that transition on clears with PopAllLoad.
        /// </summary>
        protected override void mach_init()
        {
            m_prev_shadow_distance = QualitySettings.shadowDistance;
            QualitySettings.shadowDistance = 20.0f;

            LoadingIndicator.PushLoad("CharacterCreatorSetup");

            bool is_career_mode = GameState.GSProxy.gameState.GetCareerProgress() != null;
            // Outside career the outgoing transition waits for the next screen; in career it does
            // not.
            m_trans_off_waits_for_next_screen = !is_career_mode;

            base.mach_init();
        }
        /// <summary>
        /// Builds a fresh CharacterManager, runs setup, then flags a refresh for the first update
        /// frame before playing the intro animation and clearing the loading indicator.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            m_character_manager = new CharacterManager.CharacterManager();

            yield return get_screen_ready();

            m_copy_outfit_texture_next_frame = true;

            yield return null;

            m_character_edit_instance.IntroAnimation();

            LoadingIndicator.PopAllLoad();

            yield return base.mach_transition_on();

            // The career welcome popup appears only after the screen has finished transitioning
            // on, and only when career progress asks for the intro path.
            if (m_is_career && GameState.GSProxy.gameState.GetCareerProgress().ShouldTakeIntroPath())
            {
                string title = "WELCOME TO CAREER";
                string body =
                    "First, let's <style=\"Accent\">create your driver</style>, " +
                    "then we'll see what you've got at the track.";
                MachPopupHandler welcome_popup = new MachPopupHandler(
                    HandlerAction.HA_PRESENT,
                    title,
                    body);
                yield return MachUIWindowManager.DoScreen(welcome_popup);
            }
        }

        /// <summary>
        /// Undoes everything setup changed: garage mode, custom zoom, the character manager,
        /// lighting, shadow distance and the edit model; outfit textures are saved here, after
        /// leaving, when the save path flagged it.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            yield return base.mach_transition_off();

            if (m_put_garage_view_back_on_exit)
            {
                yield return UICar.GetGarageScriptCoordinator().LeaveMode();
            }
            UICar.GetMovement().RemoveUsersCustomZoom();


            yield return m_character_manager.CleanUp();
            m_character_manager = null;

            if (m_save_outfit_after_transition_off == true)
            {
                yield return m_screen.DoAction("SaveOutfitTextures");
                m_save_outfit_after_transition_off = false;
            }

            yield return m_screen.DoAction("CleanupScreen");

            QualitySettings.shadowDistance = m_prev_shadow_distance;

            UIGarage.SetGarageLighting();

            if (m_character_edit_instance != null)
            {
                // The second argument lets DestroyImmediate also destroy assets, so the model's
                // GameObject is removed at once rather than at the end of the frame.
                UnityEngine.Object.DestroyImmediate(m_character_edit_instance.GetGameObject(), true);
            }

            // Replays NormalView at the last zoom so the camera animator is left on a known pose.
            m_camera_animator.Play(normal_anim, 0, active_zoom_amt);
            m_camera_animator.Update(0.0f);
        }

        /// <summary>
        /// True when the highlighted row has the id "Preset".
        /// </summary>
        bool is_on_preset_selection()
        {
            return m_screen.GetValue<string>("CurrentSelection") == "Preset";
        }

        /// <summary>
        /// Loads the file at the Preset slider's payload index and hands the state to the screen;
        /// the payload is used as-is, so it must be a valid index into preset_files.
        /// </summary>
        void load_selected_preset()
        {
            int payload = m_screen.GetValue<string, int>("GetPayloadById", "Preset");
            if (preset_files.Length > 0)
            {
                if (!Policy.IsReleaseBuild())
                {
                }
                m_character_state = CharacterState.LoadCharacterStateFromFile(preset_files[payload]);
                m_screen.DoImmediateAction("SetCharacterState", m_character_state);
            }
        }

        /// <summary>
        /// Preset lock: when false, left or right on the Preset row asks before replacing the
        /// current driver; moving left or right on any other row sets it false again.
        /// </summary>
        bool m_is_allowing_prefab_changes = false;
        /// <summary>
        /// Rebuilds preset_files from disk, keeps only names matching the numbered pattern, sorts
        /// them, records the highest number, and then reloads the selected preset; it ends with
        /// presets unlocked.
        /// </summary>
        void repopulate_presets()
        {
            int payload = m_screen.GetValue<string, int>("GetPayloadById", "Preset");

            if (m_working_on_driver_characters)
            {
            }
            else
            {
                #region Bug 378 49101
                last_saved_number = -1;
                last_loaded_number = -1;
                #endregion Bug 378 49101

                string combined_path = get_saved_preset_path();
                // Lists every .txt file in the folder; the loop below keeps only names of the
                // exact "CharacterPreset" plus three digits plus ".txt" form.
                preset_files = Directory.GetFiles(combined_path, "*.txt");

                List<string> file_list = new List<string>();

                int id_length = 3;
                int last_iteration_size = 4;
                // 15 prefix characters + 3 digits + 4 for ".txt" = 22, e.g.
                // "CharacterPreset042.txt"; "CharacterPreset42.txt" (21) and
                // "CharacterPreset0042.txt" (23) are dropped.
                int filename_length = filename_base.Length + id_length + last_iteration_size;

                for (int i = 0; i < preset_files.Length; i++)
                {
                    string file_name_only = Path.GetFileName(preset_files[i]);

                    if (file_name_only.StartsWith(filename_base) == true)
                    {
                        if (file_name_only.Length == filename_length)
                        {
                            int string_index = filename_base.Length;
                            if (Char.IsNumber(file_name_only[string_index]) == true &&
                                Char.IsNumber(file_name_only[string_index + 1]) == true &&
                                Char.IsNumber(file_name_only[string_index + 2]) == true)
                            {
                                file_list.Add(preset_files[i]);
                            }
                        }
                    }
                }

                preset_files = file_list.ToArray();
                // Ordinal string sort; since every kept name has the same length and three-digit
                // index, this also puts the files in numeric order.
                Array.Sort(preset_files);

                for (int i = 0; i < preset_files.Length; i++)
                {
                    // Reads the three digits just before ".txt", e.g. "...CharacterPreset042.txt"
                    // gives 42.
                    int file_number = Convert.ToInt32(preset_files[i].Substring(preset_files[i].Length - 7, 3));
                    if (file_number > last_saved_number)
                    {
                        last_saved_number = file_number;
                    }

                    if (file_number > last_loaded_number)
                    {
                        last_loaded_number = file_number;
                    }
                }
            }

            // A stored index past the preset count goes back to the first entry, e.g. payload 7
            // with 5 files becomes 0.
            if (payload > preset_files.Length)
            {
                payload = 0;
            }
            m_is_allowing_prefab_changes = true;

            update_slider("Preset", preset_files.Length, payload);
            // Outfit style and hat pinstripe menus are rebuilt with their first option selected
            // before the preset is loaded.
            update_slider("Outfit Style", PaintKitCarTextureBuilder.Instance.GetOutfitStyleCount(), 0);
            update_switch("Hat Pinstripe", "  Style", PaintKitCarTextureBuilder.Instance.GetHatStyleCount(), 0, CharacterStateConsts.HAT_PINSTRIPES);

            load_selected_preset();
            show_appropriate_options_and_update_character();
        }

        /// <summary>
        /// Matches by file name without folder or extension, so "a/CharacterPreset003.txt" and
        /// "b\\CharacterPreset003.txt" match; returns -1 when nothing matches.
        /// </summary>
        int find_idx_in_filelist(string filename)
        {
            string match = Path.GetFileNameWithoutExtension(filename);

            for (int i = 0; i < preset_files.Length; i++)
            {
                string file = Path.GetFileNameWithoutExtension(preset_files[i]);
                if (file == match)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Moves the Preset slider to the given file and loads it; unknown files leave the
        /// selection alone.
        /// </summary>
        void select_this_file(string filename)
        {
            int idx = find_idx_in_filelist(filename);

            if (idx != -1)
            {
                update_slider("Preset", preset_files.Length, idx);
                
                load_selected_preset();
                show_appropriate_options_and_update_character();
            }
        }

        /// <summary>
        /// Left and right are blocked only while the Preset row is highlighted and presets are
        /// locked.
        /// </summary>
        bool allow_right_left()
        {
            if (m_is_allowing_prefab_changes == false
                && is_on_preset_selection() == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the player to confirm replacing the current settings; only a Yes unlocks presets,
        /// and No leaves them locked.
        /// </summary>
        IEnumerator unlock_preset_change()
        {
            MachPopupHandler popupHandler = new MachPopupHandler(
                                HandlerAction.HA_ACCEPT,
                                "Are You Sure?",
                                "Would you like to select a preset driver?\nThis will change your current settings.",
                                "Yes",
                                "No");
            yield return MachUIWindowManager.DoScreen(popupHandler);

            if (popupHandler.GetReturnValue().Accepted() == true)
            {
                m_is_allowing_prefab_changes = true;
            }
        }

        /// <summary>
        /// Pushes the model back along local Z as the camera zooms out: z = (1 - zoom) * -0.05,
        /// e.g. zoom 0.3 gives -0.035 and zoom 1 gives 0; it reads active_zoom_amt, so call it
        /// after the zoom changes.
        /// </summary>
        void adjust_our_pivot()
        {
            var temp_lpos = m_character_edit_instance.GetGameObject().transform.localPosition;
            temp_lpos.z = (1.0f - active_zoom_amt) * -0.05f;
            m_character_edit_instance.GetGameObject().transform.localPosition = temp_lpos;
        }

        /// <summary>
        /// Main loop, run once per frame until an exit path sets should_exit; each pass does any
        /// deferred refresh, handles at most one input for the current mode, then applies zoom and
        /// rotation and clears the input.
        /// </summary>
        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (should_exit == false)
            {
                // A refresh deferred from the last frame runs here, so changes made after an
                // awaited screen action show up one frame later.
                if (m_copy_outfit_texture_next_frame == true)
                {
                    show_appropriate_options_and_update_character();
                    m_copy_outfit_texture_next_frame = false;
                }

                switch (m_state)
                {
                    #region MAIN_MODE
                    case CCHState.MAIN_MODE:
                        // The exit button depends on mode: Cancel outside career and Alt1 in
                        // career, matching the prompts set by determine_button_prompts.
                        if ((m_is_career == false && m_input_state.CANCEL_BTN) ||
                            (m_is_career == true && m_input_state.ALT1_BTN))
                        {
                            // Asks before leaving when there are unsaved changes, or in career
                            // when the driver is still the default, so a career player cannot
                            // leave without a prompt.
                            if (m_screen.GetValue<bool>("HaveMadeChanges") || (m_is_career && GameState.CareerCharacterState.IsDefaultCharacter()))
                            {
                                MachPopupHandler popupHandler =
                                    m_is_career ?
                                    new MachPopupHandler(
                                        HandlerAction.HA_ACCEPT,
                                        "Save Changes",
                                        "Would you like to save your changes?",
                                        "Save", "Cancel") :
                                    new MachPopupHandler(
                                        HandlerAction.HA_ACCEPT);

                                yield return MachUIWindowManager.DoScreen(popupHandler);

                                // Save order: career state, character assets, then names; after
                                // that the zoom is reset, the snapshot is taken, and the memory
                                // card save runs before the screen exits.
                                if (popupHandler.GetReturnValue().Accepted() == true)
                                {
                                    // Personality
                                    GameState.CareerCharacterState.SetCharacterState(get_character_state(), false);

                                    CharacterManager.CharacterManager.SaveCharacterAssets(get_character_state());

                                    // Name
                                    yield return store_name();

                                    // Temp workaround to allow switching animation state
                                    m_save_outfit_after_transition_off = true;

                                    // Sets the target only and does not change active_zoom_amt, so
                                    // the Play below uses the zoom already in effect.
                                    set_zoom_level(NORMAL_VIEW_DISTANCE, true);

                                    m_camera_animator.Play(normal_anim, 0, active_zoom_amt);

                                    AwardManager.NotifyAwardCompleted(AwardType.CREATE_CHARACTER);

                                    yield return take_snapshot();

                                    yield return MemCardSystem.Save();

                                    should_exit = exit_screen(Common_CharacterCreatorReturn.ReturnValue.SAVE_AND_EXIT,
                                            HandlerAction.HA_CONFIRM);
                                }
                                else if (popupHandler.GetReturnValue().Canceled() == true)
                                {

                                }
                                else
                                {
                                    // Any other answer, such as declining, saves the character
                                    // assets but not the career state or names, and exits with
                                    // EXIT.
                                    CharacterManager.CharacterManager.SaveCharacterAssets(get_character_state());
                                    should_exit = exit_screen(Common_CharacterCreatorReturn.ReturnValue.EXIT,
                                        HandlerAction.HA_CONFIRM);

                                }
                            }
                            else
                            {
                                //do NOT save
                                should_exit = exit_screen(Common_CharacterCreatorReturn.ReturnValue.SAVE_AND_EXIT,
                                    HandlerAction.HA_BACK);
                            }
                        }
                        else if (m_input_state.UP == true)
                        {
                            m_screen.DoImmediateAction("SelectUp");
                            show_appropriate_options_and_update_character();
                            // Moving between rows can change the framing, so the camera is
                            // re-picked after the refresh.
                            animate_camera();
                        }
                        else if (m_input_state.DOWN == true)
                        {
                            m_screen.DoImmediateAction("SelectDown");
                            show_appropriate_options_and_update_character();
                            animate_camera();
                        }
                        else if (m_input_state.RIGHT == true)
                        {
                            if (allow_right_left() == false)
                            {
                                yield return unlock_preset_change();

                                if (m_is_allowing_prefab_changes == true)
                                {
                                    load_selected_preset();
                                    show_appropriate_options_and_update_character();
                                    m_copy_outfit_texture_next_frame = true;
                                }
                            }
                            else
                            {
                                // Changing any non-preset option locks presets again, so a later
                                // preset change asks before discarding those edits.
                                if (is_on_preset_selection() == false)
                                {
                                    m_is_allowing_prefab_changes = false;
                                }
                                // Awaited because the screen may animate the change; the preset is
                                // loaded only after the slider has moved.
                                yield return m_screen.DoAction("SelectRight");

                                if (is_on_preset_selection() == true)
                                {
                                    load_selected_preset();
                                }
                                show_appropriate_options_and_update_character();
                                m_copy_outfit_texture_next_frame = true;
                            }
                        }
                        else if (m_input_state.LEFT == true)
                        {
                            if (allow_right_left() == false)
                            {
                                yield return unlock_preset_change();

                                if (m_is_allowing_prefab_changes == true)
                                {
                                    load_selected_preset();
                                    show_appropriate_options_and_update_character();
                                    m_copy_outfit_texture_next_frame = true;
                                }
                            }
                            else
                            {
                                if (is_on_preset_selection() == false)
                                {
                                    m_is_allowing_prefab_changes = false;
                                }
                                yield return m_screen.DoAction("SelectLeft");

                                if (is_on_preset_selection() == true)
                                {
                                    load_selected_preset();
                                }
                                show_appropriate_options_and_update_character();
                                m_copy_outfit_texture_next_frame = true;
                            }
                        }
                        else if (m_input_state.ACCEPT_BTN == true)
                        {
                            // Which picker opens depends on the highlighted row's id; rows that
                            // are neither a picker nor a name play a bonk sound.
                            if (is_color_picker() == true)
                            {
                                // Instead of ClearInput() do this
                                m_state = CCHState.COLOR_PICKER;
                                yield return m_screen.DoAction("ModifyPaintColor");

                                determine_button_prompts(m_state);
                            }
                            else if (is_decal_picker() == true)
                            {
                                // Instead of ClearInput() do this
                                m_state = CCHState.DECAL_PICKER;
                                yield return m_screen.DoAction("ModifyDecal");

                                determine_button_prompts(m_state);
                            }
                            else if (is_name_entry() == true)
                            {
                                play_sound(HandlerAction.HA_ACCEPT);
                                string name = null;
                                // The row id is "FirstName" or "LastName"; its current name is
                                // kept so a cancelled keyboard leaves the field unchanged.
                                string id = m_screen.GetValue<string>("CurrentSelection");
                                string old_name = m_screen.GetValue<string, string>("GetNameById", id);

                                var screen_darkener = UI_Attach.Instance.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();
                                // Screen darkened while the platform keyboard is up; it is popped
                                // once a name is settled.
                                screen_darkener.PushDarkener("SAFETY_DARKENER", false);

                                // Repeats until a non-empty name is accepted or the keyboard is
                                // cancelled; an empty accept shows an error and opens the keyboard
                                // again, and any other exit state also reopens it.
                                while (true)
                                {
                                    var keyboard = PlatformProxy.platformUserFeatures.GetKeyboard();
                                    yield return keyboard.ShowKeyboard("Name Entry", "Please enter your name for Career", NAME_SIZE_LIMIT);

                                    if (keyboard.GetLastResult().exit_state == PlatformKeyboardExitState.ACCEPTED)
                                    {
                                        name = keyboard.GetLastResult().text;

                                        if (string.IsNullOrEmpty(name) == true)
                                        {
                                            MachPopupHandler popupHandler = new MachPopupHandler(
                                                HandlerAction.HA_ERROR,
                                                "Missing Name",
                                                "The name field cannot be blank. Please enter a new name.");
                                            yield return MachUIWindowManager.DoScreen(popupHandler);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else if (keyboard.GetLastResult().exit_state == PlatformKeyboardExitState.CANCELED)
                                    {
                                        name = old_name;
                                        break;
                                    }
                                }

                                if (string.IsNullOrEmpty(name) == false)
                                {

                                    // Removes angle brackets, slashes and double quotes, e.g.
                                    // "<Ace/>" becomes "Ace"; the text shown uses rich-text style
                                    // tags built from these characters.
                                    name = name.Replace("<", string.Empty);
                                    name = name.Replace(">", string.Empty);
                                    name = name.Replace("/", string.Empty);
                                    name = name.Replace("\"", string.Empty);
                                }
                                screen_darkener.PopDarkener("SAFETY_DARKENER");

                                m_screen.DoImmediateAction("SetName", new NamePacket(id, name));
                            }
                            else
                            {
                                DORNEMEXAudio.PlayUISound(UISound.Bonk);
                            }
                        }
                        else if (m_input_state.RIGHT_BUMPER == true)
                        {
                            // The screen gets the refresh as a callback to run when the page
                            // changes; the camera is re-picked a frame later, once GetPage reports
                            // the new page.
                            m_screen.DoImmediateAction("RightBumper", new Action(show_appropriate_options_and_update_character));
                            yield return null;
                            animate_camera();

                        }
                        else if (m_input_state.LEFT_BUMPER == true)
                        {
                            m_screen.DoImmediateAction("LeftBumper", new Action(show_appropriate_options_and_update_character));
                            yield return null;
                            animate_camera();

                        }

                        // Developer keys, only outside release builds: N writes the state as a new
                        // preset, S overwrites the selected one, L switches to driver-character
                        // presets.
                        if (Policy.IsReleaseBuild() == false)
                        {
                            if (InputSys.Global().Debug_GetKeyHit(DORNEMEXKeyCode.N) == true)
                            {
                                string file = string.Empty;

                                if (m_working_on_driver_characters)
                                {
                                    file = get_next_driver_character();
                                }
                                else
                                {
                                    // Next number after the highest found by repopulate_presets,
                                    // e.g. with files 000 to 004 the new file is
                                    // CharacterPreset005.txt.
                                    last_saved_number++;
                                    string filename = get_preset_filename(last_saved_number);

                                    string path = get_saved_preset_path();

                                    file = Path.Combine(path, filename).Replace("\\", "/");
                                }

                                CharacterState.WriteCharacterStateToFile(m_character_state, file);
                                // Rescans so the new file is listed, then selects and loads it.
                                repopulate_presets();
                                select_this_file(file);

                                m_is_allowing_prefab_changes = true;
                            }

                            if (InputSys.Global().Debug_GetKeyHit(DORNEMEXKeyCode.S) == true)
                            {
                                // hit 'S' to save
                                string file = string.Empty;

                                // Overwrites the selected preset; with none listed it targets
                                // CharacterPreset000.txt, but only if the preset folder already
                                // exists.
                                if (preset_files.Length > 0)
                                {
                                    int payload = m_screen.GetValue<string, int>("GetPayloadById", "Preset");
                                    file = preset_files[payload];
                                }
                                else
                                {
                                    string path = Path.Combine(PlatformStreamingAssetsHelper.GetPath(PlatformStreamingAssetsHelper.Location.Common), "CharacterPresets");
                                    if (Directory.Exists(path))
                                    {
                                        file = Path.Combine(path, "CharacterPreset000.txt");
                                    }
                                }
                                m_is_allowing_prefab_changes = true;
                                CharacterState.WriteCharacterStateToFile(m_character_state, file);
                            }
                            if (InputSys.Global().Debug_GetKeyHit(DORNEMEXKeyCode.L) == true)
                            {
                                m_working_on_driver_characters = true;
                                repopulate_presets();
                            }
                        }
                        break;
                    #endregion MAIN_MODE

                    #region COLOR_PICKER
                    // While the colour picker is open, Accept and Cancel are passed to it and the
                    // mode returns to MAIN_MODE only once the screen reports PickColorDone, so a
                    // multi-step picker can use several presses.
                    case CCHState.COLOR_PICKER:
                        if (m_input_state.ACCEPT_BTN == true)
                        {
                            // Input is cleared before the awaited action so the same press is not
                            // read again after the await.
                            ClearInput();
                            yield return m_screen.DoAction("PickColorAcceptButton");
                            // Reads the picker's colour back into the row so the refresh below
                            // applies it to the model.
                            m_screen.DoImmediateAction("PickColorUpdateColor");

                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;

                            if (m_screen.GetValue<bool>("PickColorDone") == true)
                            {
                                m_state = CCHState.MAIN_MODE;
                                determine_button_prompts(m_state);
                            }
                        }
                        else if (m_input_state.CANCEL_BTN == true)
                        {
                            ClearInput();
                            yield return m_screen.DoAction("PickColorBackButton");
                            m_screen.DoImmediateAction("PickColorUpdateColor");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;

                            if (m_screen.GetValue<bool>("PickColorDone") == true)
                            {
                                m_state = CCHState.MAIN_MODE;
                                determine_button_prompts(m_state);
                            }
                        }
                        else if (m_input_state.UP == true)
                        {
                            // Up and down change the colour live, and the model is refreshed each
                            // step before the player confirms.
                            m_screen.DoImmediateAction("PickColorUp");
                            m_screen.DoImmediateAction("PickColorUpdateColor");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;
                        }
                        else if (m_input_state.DOWN == true)
                        {
                            m_screen.DoImmediateAction("PickColorDown");
                            m_screen.DoImmediateAction("PickColorUpdateColor");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;
                        }
                        break;
                    #endregion COLOR_PICKER

                    #region DECAL_PICKER
                    // While the decal picker is open, Accept keeps the choice and Cancel backs
                    // out; both go straight back to MAIN_MODE.
                    case CCHState.DECAL_PICKER:
                        if (m_input_state.ACCEPT_BTN == true)
                        {
                            ClearInput();
                            yield return m_screen.DoAction("AcceptDecalSelect");
                            show_appropriate_options_and_update_character();
                            m_state = CCHState.MAIN_MODE;
                            determine_button_prompts(m_state);
                        }
                        else if (m_input_state.CANCEL_BTN == true)
                        {
                            ClearInput();
                            yield return m_screen.DoAction("CancelDecalSelect");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;
                            m_state = CCHState.MAIN_MODE;
                            determine_button_prompts(m_state);
                        }
                        else if (m_input_state.UP == true)
                        {
                            m_screen.DoImmediateAction("PickDecalUp");
                            // Each step stores the decal in its slot at once, so the refresh shows
                            // it on the model before the player confirms.
                            m_screen.DoImmediateAction("SaveDecalSlot");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;
                        }
                        else if (m_input_state.DOWN == true)
                        {
                            m_screen.DoImmediateAction("PickDecalDown");
                            m_screen.DoImmediateAction("SaveDecalSlot");
                            show_appropriate_options_and_update_character();
                            m_copy_outfit_texture_next_frame = true;
                        }
                        else if (m_input_state.RIGHT_BUMPER == true)
                        {
                            // Bumpers switch decal sets only when more than one set exists.
                            if (PaintKitCarTextureBuilder.Instance.GetTotalDecalSets() > 1)
                            {
                                m_screen.DoImmediateAction("NextDecalSet");
                            }
                        }
                        else if (m_input_state.LEFT_BUMPER == true)
                        {
                            if (PaintKitCarTextureBuilder.Instance.GetTotalDecalSets() > 1)
                            {
                                m_screen.DoImmediateAction("PrevDecalSet");
                            }
                        }
                        break;
                        #endregion DECAL_PICKER
                }

                // Camera and model motion runs only while a model exists and the save path has not
                // started.
                if (get_character_edit_instance() != null && get_character_edit_instance().GetGameObject() != null)
                {
                    // Player index 0 is passed, but the existing comment notes the parameter is
                    // not used.
                    IPlayerControls check_active_player = InputSys.Global().GetPlayerControls(0); // doesn't use param
                    IGameControllerState gamepad_state = check_active_player.GetGameControllerState();

                    if (m_save_outfit_after_transition_off == false)
                    {
                        // if we are not transitioning off set to normal view distance for the animator
                        if (auto_zoom == true)
                        {
                            // zoom_t counts down from TIME_OF_FORCE_ROTATE; the ratio runs 1 to 0,
                            // so SmoothStep moves from zoom_from_amt to desired_zoom_amt, e.g. 0.3
                            // to 0.9 halfway through gives 0.6.
                            if (zoom_t>0)
                            {
                                zoom_t -= Time.deltaTime;
                                // On the last step the zoom snaps to the exact target and the
                                // glide ends.
                                if (zoom_t<0)
                                {
                                    active_zoom_amt = desired_zoom_amt;
                                    zoom_t = 0;
                                    auto_zoom = false;
                                }
                                else
                                {
                                    active_zoom_amt = Mathf.SmoothStep(desired_zoom_amt,zoom_from_amt,zoom_t / TIME_OF_FORCE_ROTATE);
                                    
                                }
                                m_camera_animator.Play(normal_anim, 0, active_zoom_amt);
                            }

                            
                        }
                        else
                        {
                            // Stick zoom only when no glide is running; values within 0.3 of
                            // centre are ignored.
                            float zoom_factor = gamepad_state.GetAnalog(GameAnalogControlType.UI_ZOOM_IN_OUT);

                            if (Mathf.Abs(zoom_factor) > 0.3f)
                            {
                                // GamePlayCamera limits zoom?  Do it ourselves.
                                active_zoom_amt += zoom_factor * -0.01f;
                                if (active_zoom_amt > 1.0f)
                                {
                                    active_zoom_amt = 1.0f;
                                }
                                if (active_zoom_amt < 0.0f)
                                {
                                    active_zoom_amt = 0.0f;
                                }

                                m_camera_animator.Play(normal_anim, 0, active_zoom_amt);
                            }
                        }
                        
                        // Rotation glide: the elapsed fraction (T - t) / T is eased with
                        // SmoothStep, then Lerp runs from start to end on the raw degree values,
                        // e.g. halfway from 353 to 173 gives 263.
                        if (m_y_rot_t > 0.0f)
                        {
                            m_y_rot_t -= Time.deltaTime;
                            if (m_y_rot_t < 0.0f)
                            {
                                m_y_rot_t = 0.0f;
                            }

                            force_character_rotation(Mathf.Lerp(m_y_rotation_start, m_y_rotation_end, Mathf.SmoothStep(0.0f, 1.0f, (TIME_OF_FORCE_ROTATE - m_y_rot_t) / TIME_OF_FORCE_ROTATE)));
                        }
                        else
                        {
                            // Free rotation runs only when no glide is active, with the same 0.3
                            // dead zone as zoom.
                            float rotation_factor = gamepad_state.GetAnalog(GameAnalogControlType.UI_ROTATE_LEFT_RIGHT);

                            if (Mathf.Abs(rotation_factor) > 0.3f)
                            {
                                Vector3 character_rotation = m_character_rotater_object.transform.localEulerAngles;

                                // Turns by 100 degrees per second at full stick, in the direction
                                // opposite to the stick sign, then wraps into 0..360, e.g. 359 + 3
                                // becomes 2.
                                character_rotation.y += rotation_factor * Time.deltaTime *-100.0f;
                                if (character_rotation.y > 360.0f)
                                {
                                    character_rotation.y -= 360.0f;
                                }
                                if (character_rotation.y < 0.0f)
                                {
                                    character_rotation.y += 360.0f;
                                }
                                m_character_rotater_object.transform.localEulerAngles = character_rotation;
                            }
                        }
                        // Runs every frame so the model's Z offset follows the current zoom.
                        adjust_our_pivot();
                    }
                }

                // Clears input at the end of every frame so each press is handled once.
                ClearInput();

                yield return null;
            }
        }

        /// <summary>
        /// Main mode shows whichever of Cancel or Alt1 exits in the current mode; the pickers
        /// always show Cancel, since Cancel closes them.
        /// </summary>
        void determine_button_prompts(CCHState given_state)
        {
            switch (given_state)
            {
                case CCHState.MAIN_MODE:
                    m_screen.DoImmediateAction("ShowCancelButton", m_is_career == false);
                    m_screen.DoImmediateAction("ShowAlt1Button", m_is_career == true);
                    break;
                case CCHState.COLOR_PICKER:
                case CCHState.DECAL_PICKER:
                    m_screen.DoImmediateAction("ShowCancelButton", true);
                    m_screen.DoImmediateAction("ShowAlt1Button", false);
                    break;
            }
        }

        /// <summary>
        /// Resets every trigger saved at setup so no queued trigger fires after the camera state
        /// changes.
        /// </summary>
        void clear_cam_animator_triggers()
        {
            if (m_camera_animator != null)
            {
                for (int i = 0; i < m_render_cam_animator_triggers.Count; i++)
                {
                    m_camera_animator.ResetTrigger(m_render_cam_animator_triggers[i]);
                }
            }
        }

        /// <summary>
        /// Only records the glide; mach_update moves the model over the next TIME_OF_FORCE_ROTATE
        /// seconds, starting from the current angle.
        /// </summary>
        void smooth_force_character_rotation(float y_rot)
        {
            Vector3 character_rotation = m_character_rotater_object.transform.localEulerAngles;
            m_y_rotation_start = character_rotation.y;
            m_y_rotation_end = y_rot;
            m_y_rot_t = TIME_OF_FORCE_ROTATE;
        }
        /// <summary>
        /// Sets the angle at once, with no glide, and re-pivots the model.
        /// </summary>
        void force_character_rotation(float y_rot)
        {
            Vector3 character_rotation = m_character_rotater_object.transform.localEulerAngles;
            character_rotation.y = y_rot;
            m_character_rotater_object.transform.localEulerAngles = character_rotation;
            adjust_our_pivot();
        }

        /// <summary>
        /// Immediate mode stops any glide and records the target without touching active_zoom_amt;
        /// otherwise a glide starts from the current zoom and lasts TIME_OF_FORCE_ROTATE seconds.
        /// </summary>
        void set_zoom_level(float zoom_amt, bool immediate)
        {
            desired_zoom_amt = zoom_amt;

            if (immediate)
            {
                auto_zoom = false;
                zoom_from_amt = zoom_amt;
                zoom_t = 0;
            }
            else
            {
                auto_zoom = true;
                zoom_from_amt = active_zoom_amt;
                zoom_t = TIME_OF_FORCE_ROTATE;
            }
        }

        /// <summary>
        /// Does nothing when the state is unchanged, so repeated calls do not restart a glide;
        /// otherwise it clears triggers and starts the angle and zoom glides for the new view.
        /// </summary>
        void change_camera_state(CCCameraAnimState new_state)
        {
            if (m_camera_state != new_state)
            {
                m_camera_state = new_state;
                clear_cam_animator_triggers();

                if (m_camera_state == CCCameraAnimState.FULL_BODY_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(BODY_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.PRESET_SELECT_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(PRESET_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.CHEST_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(CHEST_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.BACK_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_BACK);
                    set_zoom_level(CHEST_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.RIGHT_SHOULDER_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_RIGHT_SHOULDER);
                    set_zoom_level(SHOULDER_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.LEFT_SHOULDER_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_LEFT_SHOULDER);
                    set_zoom_level(SHOULDER_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.REGULAR_ROTATE_FORWARD_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(NORMAL_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.REGULAR_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(NORMAL_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.FACE_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_STRAIGHT_AHEAD);
                    set_zoom_level(FACE_VIEW_DISTANCE, false);
                }
                else if (m_camera_state == CCCameraAnimState.HAIR_AND_NOSE_VIEW)
                {
                    smooth_force_character_rotation(DRIVER_ROTATION_SHOW_HAIR);
                    set_zoom_level(FACE_VIEW_DISTANCE, false);
                }

                adjust_our_pivot();
            }
        }
        /// <summary>
        /// Picks a framing: the decal rows and the Preset row have their own views, and every other
        /// row uses the page's default, e.g. a colour row on page 1 gives
        /// REGULAR_ROTATE_FORWARD_VIEW.
        /// </summary>
        void animate_camera()
        {
            CCCameraAnimState default_given_view = CCCameraAnimState.REGULAR_VIEW;
            switch (m_screen.GetValue<int>("GetPage"))
            {
                case 2:
                    default_given_view = CCCameraAnimState.FULL_BODY_VIEW;
                    break;
                case 1:
                    default_given_view = CCCameraAnimState.REGULAR_ROTATE_FORWARD_VIEW;
                    break;
                // Any page number other than 1 or 2 falls through to the preset framing.
                default:
                case 0:
                    default_given_view = CCCameraAnimState.PRESET_SELECT_VIEW;
                    break;
            }

            switch (m_screen.GetValue<string>("CurrentSelection"))
            {
                case "Preset":
                    change_camera_state(CCCameraAnimState.PRESET_SELECT_VIEW);
                    break;
                case "  Chest":
                    change_camera_state(CCCameraAnimState.CHEST_VIEW);
                    break;
                case "  Right Shoulder":
                    change_camera_state(CCCameraAnimState.RIGHT_SHOULDER_VIEW);
                    break;
                case "  Left Shoulder":
                    change_camera_state(CCCameraAnimState.LEFT_SHOULDER_VIEW);
                    break;
                case "  Back":
                    change_camera_state(CCCameraAnimState.BACK_VIEW);
                    break;
                default:
                    change_camera_state(default_given_view);
                    break;
            }
        }

        /// <summary>
        /// True for the six outfit and hat colour rows, the ones that open the colour picker on
        /// Accept.
        /// </summary>
        bool is_color_picker()
        {
            string current_selection = m_screen.GetValue<string>("CurrentSelection");

            if (current_selection == ("Outfit Color 1").ToString() ||
                current_selection == ("Outfit Color 2").ToString() ||
                current_selection == ("Outfit Color 3").ToString() ||
                current_selection == ("Hat Color 1").ToString() ||
                current_selection == ("Hat Color 2").ToString() ||
                current_selection == ("Hat Color 3").ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for the five decal rows; "  Helmet Decal" opens the picker but has no camera view
        /// of its own in animate_camera.
        /// </summary>
        bool is_decal_picker()
        {
            string current_selection = m_screen.GetValue<string>("CurrentSelection");

            if (current_selection == ("  Chest").ToString() ||
                current_selection == ("  Right Shoulder").ToString() ||
                current_selection == ("  Left Shoulder").ToString() ||
                current_selection == ("  Back").ToString() ||
                current_selection == ("  Helmet Decal").ToString())
            {
                return true;
            }

            return false;
        }

        bool is_name_entry()
        {
            string current_selection = m_screen.GetValue<string>("CurrentSelection");

            return current_selection == "FirstName" ||
                   current_selection == "LastName";
        }

        /// <summary>
        /// Career only: copies both name fields from the screen into career progress, then lets the
        /// driver name builder refresh if it exists.
        /// </summary>
        IEnumerator store_name()
        {
            ICareerProgress cp = GameState.GSProxy.gameState.GetCareerProgress();

            if (cp == null)
            {
                yield break;
            }

            string first_name = m_screen.GetValue<string, string>("GetNameById", "FirstName");
            string last_name = m_screen.GetValue<string, string>("GetNameById", "LastName");


            cp.SetCharacterName(first_name, last_name);

            if (BaseMonoSingleton<CustomDriverNameBuilder, CustomDriverNameBuilder>.isInstantiated == true)
            {
                yield return BaseMonoSingleton<CustomDriverNameBuilder, CustomDriverNameBuilder>.Instance.MaybeUpdateDriverName();
            }
        }

        /// <summary>
        /// Reads the selected index of the row with the given id.
        /// </summary>
        int get_value(string slider)
        {
            return m_screen.GetValue<string, int>("GetPayloadById", slider);
        }

        /// <summary>
        /// Pushes m_character_state into every menu row, so the first refresh reads back the same
        /// values; requires preset_files to be filled already.
        /// </summary>
        void initialize_list_options()
        {
            update_slider("Outfit Style", PaintKitCarTextureBuilder.Instance.GetOutfitStyleCount(), get_character_state().OutfitMatIdx);
            update_switch("Hat Pinstripe", "  Style", PaintKitCarTextureBuilder.Instance.GetHatStyleCount(), CharacterStateConsts.convert_array_idx_to_selection(get_character_state().HatMatIdx, CharacterStateConsts.HAT_PINSTRIPES), CharacterStateConsts.HAT_PINSTRIPES);

            // With no presets the Preset row is hidden, not shown as an empty slider.
            if (preset_files.Length > 0)
            {
                update_slider("Preset", preset_files.Length, 0);
            }
            else
            {
                m_screen.DoImmediateAction("HidePresets");
            }

            m_screen.DoImmediateAction("HideThirdColorOptions");

            update_colorpicker("Outfit Color 1", m_character_state.OutfitColor1);
            update_colorpicker("Outfit Color 2", m_character_state.OutfitColor2);
            update_colorpicker("Outfit Color 3", m_character_state.OutfitColor3);
            update_colorpicker("Hat Color 1", m_character_state.HatColor1);
            update_colorpicker("Hat Color 2", m_character_state.HatColor2);
            update_colorpicker("Hat Color 3", m_character_state.HatColor3);

            // Decal indexes 0 to 4 are chest, right shoulder, left shoulder, back and helmet, the
            // same order the refresh writes back through DecalWhich.
            m_screen.DoImmediateAction("SetSFDById", new Common_CharacterCreator.SFDValueSetter("  Chest", m_character_state.decals[0]));
            m_screen.DoImmediateAction("SetSFDById", new Common_CharacterCreator.SFDValueSetter("  Right Shoulder", m_character_state.decals[1]));
            m_screen.DoImmediateAction("SetSFDById", new Common_CharacterCreator.SFDValueSetter("  Left Shoulder", m_character_state.decals[2]));
            m_screen.DoImmediateAction("SetSFDById", new Common_CharacterCreator.SFDValueSetter("  Back", m_character_state.decals[3]));
            m_screen.DoImmediateAction("SetSFDById", new Common_CharacterCreator.SFDValueSetter("  Helmet Decal", m_character_state.decals[4]));
        }

        void update_slider(string menu_option, int total_values, int cur_value)
        {
            m_screen.DoImmediateAction("SetSliderMaxAndValue", new Common_CharacterCreator.SliderValueSetter(menu_option, total_values, cur_value));
        }
        void update_switch(string menu_option_id, string menu_option_label, int total_values, int cur_value, CC_LabelMapPair[] labels)
        {
            m_screen.DoImmediateAction("UpdateSwitchOptions", new Common_CharacterCreator.SwitchOptionsSetter(menu_option_id, menu_option_label, total_values, cur_value, labels));
        }
        void update_colorpicker(string menu_option, DORNEMEXColorPickerColor cur_value)
        {
            m_screen.DoImmediateAction("SetColorValue", new Common_CharacterCreator.ColorValueSetter(menu_option, cur_value));
        }
        void update_value(string menu_option, int cur_value)
        {
            m_screen.DoImmediateAction("SetValue", new Common_CharacterCreator.SwitchValueSetter(menu_option, cur_value));
        }

        /// <summary>
        /// Turns a shape row's selection into an array index through the given map, reads the
        /// strength row's raw value, and passes both as floats to the setter.
        /// </summary>
        void do_shape_change(string shape_id, string strength_id, int[] array_to_map, Action<float,float> set_shape)
        {
            int shape = CharacterStateConsts.convert_selection_to_array_idx(m_screen.GetValue<string, int>("GetPayloadById", shape_id), array_to_map);
            int strength = m_screen.GetValue<string, int>("GetPayloadById", strength_id);

            set_shape((float)shape, (float)strength);
        }

        void do_shape_change(string shape_id, string strength_id, CC_LabelMapPair[] array_to_map, Action<float, float> set_shape)
        {
            int shape = CharacterStateConsts.convert_selection_to_array_idx(m_screen.GetValue<string, int>("GetPayloadById", shape_id), array_to_map);
            int strength = m_screen.GetValue<string, int>("GetPayloadById", strength_id);

            set_shape((float)shape, (float)strength);
        }

        /// <summary>
        /// Career only: shows the name rows, fills them with the current names, and writes those
        /// names to career progress at once; outside career the rows are hidden.
        /// </summary>
        IEnumerator set_up_name_entry()
        {
            ICareerProgress cp = GameState.GSProxy.gameState.GetCareerProgress();
            m_screen.DoImmediateAction("ShowNameEntry", cp != null);
            if (cp == null)
            {
                yield break;
            }
            m_screen.DoImmediateAction("SetName", new NamePacket("FirstName", first_name));
            m_screen.DoImmediateAction("SetName", new NamePacket("LastName", last_name));

            cp.SetCharacterName(first_name, last_name);

            if (BaseMonoSingleton<CustomDriverNameBuilder, CustomDriverNameBuilder>.isInstantiated == true)
            {
                yield return BaseMonoSingleton<CustomDriverNameBuilder, CustomDriverNameBuilder>.Instance.MaybeUpdateDriverName();
            }
        }

        //Spriteselection decal stuff starts
        PaintKitCarTextureBuilder.SpriteFinderData get_sfd(string control_id)
        {
            // The screen's decal data is not stored itself; a new SpriteFinderData is built from
            // it, and null stays null.
            PaintKitCarTextureBuilder.SpriteFinderData sfd_out = m_screen.GetValue<string, PaintKitCarTextureBuilder.SpriteFinderData>("GetSFDById", control_id);
            return sfd_out == null ? null : new PaintKitCarTextureBuilder.SpriteFinderData(sfd_out);
        }
        //Spriteselection decal stuff ends

        void show_appropriate_options_and_update_character()
        {
            m_character_state.OutfitMatIdx = get_value("Outfit Style");

            // The hat row stores a selection number, converted here through HAT_PINSTRIPES to the
            // material index the state uses.
            m_character_state.HatMatIdx = CharacterStateConsts.convert_selection_to_array_idx(get_value("Hat Pinstripe"), CharacterStateConsts.HAT_PINSTRIPES);

            m_character_state.decals[(int)CharacterStateConsts.DecalWhich.CHEST] = get_sfd("  Chest");
            m_character_state.decals[(int)CharacterStateConsts.DecalWhich.RIGHT_SHOULDER] = get_sfd("  Right Shoulder");
            m_character_state.decals[(int)CharacterStateConsts.DecalWhich.LEFT_SHOULDER] = get_sfd("  Left Shoulder");
            m_character_state.decals[(int)CharacterStateConsts.DecalWhich.BACK] = get_sfd("  Back");
            m_character_state.decals[(int)CharacterStateConsts.DecalWhich.HELM_DECAL] = get_sfd("  Helmet Decal");

            m_character_state.OutfitColor1 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Outfit Color 1");
            m_character_state.OutfitColor2 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Outfit Color 2");
            m_character_state.OutfitColor3 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Outfit Color 3");
            m_character_state.HatColor1 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Hat Color 1");
            m_character_state.HatColor2 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Hat Color 2");
            m_character_state.HatColor3 = m_screen.GetValue<string, DORNEMEXColorPickerColor>("GetColorById", "Hat Color 3");

            get_character_edit_instance().UpdateCharacter(m_character_state);
            
            // The Accept prompt says what Accept will open: a colour picker, a decal picker, or
            // nothing.
            if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveColorSwatch") == true)
            {
                m_screen.DoImmediateAction("SetAButtonPrompt", "Set Color");
            }
            else if (m_screen.GetValue<bool>("DoesCurrentSelectionHaveSpriteSelector") == true)
            {
                m_screen.DoImmediateAction("SetAButtonPrompt", "Set Decal");
            }
            else
            {
                m_screen.DoImmediateAction("SetAButtonPrompt", string.Empty);
            }

            m_screen.DoImmediateAction("SetOutfitOverride");
        }

        CharacterState get_character_state()
        {
            return m_character_state;
        }
        #region Character Edit
        ICharacterEditInstance get_character_edit_instance()
        {
            return m_character_edit_instance;
        }

        void init_character_state()
        {
            m_character_state = new CharacterState();
        }

        /// <summary>
        /// Without a valid career character presets stay unlocked; with one, they unlock only if it
        /// is still the default, so a customised career driver is not replaced by a preset without
        /// asking.
        /// </summary>
        void load_career_character()
        {
            m_is_allowing_prefab_changes = true;

            if (CareerCharacterState.IsValid() == true)
            {
                m_character_state = CareerCharacterState.GetCharacterState();
                m_is_allowing_prefab_changes = CareerCharacterState.IsDefaultCharacter();              
                // Cast to the concrete CareerProgress to read the stored first and last names.
                CareerProgress cp = (CareerProgress)GameState.GSProxy.gameState.GetCareerProgress();

                if (cp != null)
                {
                    first_name = cp.GetCharacterFirstName();
                    last_name = cp.GetCharacterLastName();
                }
            }
        }

        /// <summary>
        /// Creates the model from the current state and parents it under the rotater, keeping its
        /// local transform so it sits at the rotater's origin.
        /// </summary>
        void init_character_edit_instances()
        {
            UIGarageScene garage_scene = UIGarage.GetGarageUIScript();
            m_character_edit_instance = CharacterManager.CharacterManager.CreateEditCharacter(m_character_state);
            m_character_rotater_object = garage_scene.GetCharacterCreatorRotaterPlacement();
            m_character_edit_instance.GetGameObject().transform.SetParent(m_character_rotater_object.transform, false);
            adjust_our_pivot();
        }
        #endregion Character Edit
        /// <summary>
        /// Polls once per frame until the character manager can provide assets.
        /// </summary>
        IEnumerator wait_for_character_edit_load()
        {
            while (CharacterManager.CharacterManager.IsReadyToProvideAssets() == false)
            {
                yield return null;
            }
        }

        #region Snapshot
        /// <summary>
        /// Temporary ARGB32 target with mipmaps and no depth buffer, sized to match the snapshot
        /// texture so ReadPixels copies it pixel for pixel.
        /// </summary>
        RenderTexture create_snapshot_render_texture(int wid, int hit)
        {
            RenderTextureDescriptor rt_desc = new RenderTextureDescriptor(wid, hit, RenderTextureFormat.ARGB32);
            rt_desc.autoGenerateMips = true;
            rt_desc.depthBufferBits = 0;
            rt_desc.dimension = UnityEngine.Rendering.TextureDimension.Tex2D;
            rt_desc.enableRandomWrite = false;
            rt_desc.useMipMap = true;
            rt_desc.autoGenerateMips = true;
            RenderTexture out_texture = RenderTexture.GetTemporary(rt_desc);

            return out_texture;
        }

        /// <summary>
        /// Returns the texture to Unity's temporary pool and nulls the caller's reference so it
        /// cannot be reused.
        /// </summary>
        void destroy_snapshot_render_texture(ref RenderTexture rt)
        {
            RenderTexture.ReleaseTemporary(rt);
            rt = null;
        }

        /// <summary>
        /// Poses the model, renders it with a snapshot camera into a temporary texture, copies that
        /// into a Texture2D, masks the alpha, and stores the result as the career snapshot.
        /// </summary>
        IEnumerator take_snapshot()
        {
            //reset char rotation
            Vector3 character_rotation = m_character_rotater_object.transform.localEulerAngles;
            character_rotation.y = original_rotation_y;
            m_character_rotater_object.transform.localEulerAngles = character_rotation;

            ////reset camera and render texture
            set_zoom_level(NORMAL_VIEW_DISTANCE, true);
            yield return null;
            // Waits for the pose to settle: about one frame plus one second inside
            // stop_character_animations.
            yield return stop_character_animations();

            Camera cam = instantiate_snapshot_camera();
            Texture2D snapshot = CharacterSnapshotCamera.CreateSnapshotTexture(CharacterSnapshotCamera.TextureUsage.SAVE);

            RenderTexture rt = create_snapshot_render_texture(snapshot.width, snapshot.height);

            cam.targetTexture = rt;

            // Waiting for the end of the frame lets the snapshot camera render into rt before the
            // pixels are read.
            yield return new WaitForEndOfFrame();

            // ReadPixels reads from the active render texture, so the camera's target must be made
            // active first.
            RenderTexture.active = cam.targetTexture;
            snapshot.ReadPixels(new Rect(0, 0, snapshot.width, snapshot.height), 0, 0);
            snapshot.Apply();

            

            Color[] pixels;
            pixels = snapshot.GetPixels();

            // Sets alpha per column: columns x_min to x_max inclusive become opaque, the rest
            // transparent; on a 512-wide texture that keeps 317 columns.
            for (int i = 0; i < snapshot.height; i++)
            {
                //the 512x512 projection on the rt ranges from 98 -> 414 including the border
                const int x_min = 98;
                const int x_max = 414;
                if (x_min < x_max)
                    for (int j = 0; j < snapshot.width; j++)
                    {
                        if (j >= x_min && j <= x_max)
                            pixels[j + (i * snapshot.width)].a = 1;
                        else
                            pixels[j + (i * snapshot.width)].a = 0;
                    }
            }
            snapshot.SetPixels(pixels);
            snapshot.Apply();

            // Clears the active render texture before the temporary one is released.
            RenderTexture.active = null;
            CareerCharacterState.SetCharacterSnapshot(snapshot);

            if (rt.IsCreated() == true)
            {
                cam.targetTexture = null;
                destroy_snapshot_render_texture(ref rt);
            }
            
            UnityEngine.Object.Destroy(cam.gameObject);
        }

        /// <summary>
        /// Restarts the model's current animation, turns its head a frame later, and after one
        /// second freezes the animator at speed 0 so the snapshot is still; it does nothing if the
        /// model is inactive.
        /// </summary>
        IEnumerator stop_character_animations()
        {
            GameObject driver_model = m_character_edit_instance.GetGameObject();
            if (driver_model.activeInHierarchy == true)
            {
                // Stop the AI Idle force_fired animation (Some animations are set to not loop...)
                Animator cc_anim = driver_model.GetComponent<Animator>();

                cc_anim.playbackTime = 0.0f;

                yield return null;

                ICharacterEditInstance instance = m_character_edit_instance;
                instance.TurnHeadSide();

                yield return new WaitForSeconds(1.0f);

                if (cc_anim != null)
                {
                    cc_anim.speed = 0.0f;
                }
            }
        }

        /// <summary>
        /// Creates the snapshot camera and lets the garage scene attach it at the photo booth
        /// placement.
        /// </summary>
        Camera instantiate_snapshot_camera()
        {
            Camera cam = CharacterSnapshotCamera.InstaniateCamPrefab();
            UIGarageScene garage_scene = UIGarage.GetGarageUIScript();
            garage_scene.PhotoBoothAttachCamera(cam.transform);

            return cam;
        }
        #endregion Snapshot

        /// <summary>
        /// Exit value built with the exit action and no selection set.
        /// </summary>
        public override Common_CharacterCreatorReturn GetExitValue()
        {
            return new Common_CharacterCreatorReturn(HandlerAction.HA_EXIT);
        }

        bool m_copy_outfit_texture_next_frame = false;
        bool m_is_career = false;

        /// <summary>
        /// Replaced in mach_init with the live shadow distance before it is lowered, and restored
        /// on transition off.
        /// </summary>
        float m_prev_shadow_distance = 450.0f;

        /// <summary>
        /// Stores the return value with the given selection and action; it always returns true, so
        /// callers can assign its result straight to should_exit.
        /// </summary>
        bool exit_screen(Common_CharacterCreatorReturn.ReturnValue return_value, HandlerAction action_to_exit)
        {
            Common_CharacterCreatorReturn ret_val = new Common_CharacterCreatorReturn(action_to_exit);
            ret_val.selection = return_value;
            SetReturnValue(ret_val);
            return true;
        }
    }
}
