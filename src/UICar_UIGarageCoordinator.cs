/*
 * Switches the garage scene between camera modes for the UI. Init creates one handler object per
 * mode and they are reused; SetMode leaves the current handler before entering the requested one.
 * Each Enter is a coroutine that turns the garage on and picks lighting, animation, render texture
 * and post-process profile, and Leave undoes part of that. Character creator and paint-kit modes
 * share their enter and leave steps, and they keep the camera's parent and field of view between
 * Enter and Leave.
 */
using DORNEMEX;
using DORNEMEX.UI;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using System.Collections;

// Abstracts the Garage and camera modes away from UI.
public class UICar_UIGarageCoordinator {
    /// <summary>
    /// Assets supplied by the caller. The full-screen texture is the camera target in championship,
    /// character creator and paint-kit modes. The driver-selection texture is the target in driver
    /// selection and after leaving those three modes.
    /// </summary>
    public class Resources {
        public PostProcessProfile basic_garage_profile;
        public PostProcessProfile character_creator_garage_profile;
        public RenderTexture garage_full_screen_texture;
        public RenderTexture garage_driver_selection_texture;
    }

    /// <summary>
    /// If neither the camera nor its children has a PostProcessVolume, nothing changes. Otherwise
    /// any animation helper acquires its layer component again after the profile swap.
    /// </summary>
    static void set_ppv_profile(Camera camera, PostProcessProfile p) {
        var PPV = camera.GetComponentInChildren<PostProcessVolume>();
        if(PPV == null) { return; }
        PPV.profile = p;

        var PPAnimationHelper = camera.GetComponent<PostProcessingAnimationHelper>();
        if(PPAnimationHelper != null)
            PPAnimationHelper.AcquirePostProcessLayerComponent();
    }

    //For Character Creator and PaintKit.
    static IEnumerator enter_character_creator_or_paintkit_mode(Resources r, System.Action<UIGarageScene> lighting_efx_configuration_op) {
        var UIGScript = UIGarage.GetGarageUIScript();
        UIGScript.ToggleGarage(true);

        // The lighting delegate runs after the garage is turned on and before the camera animator
        // is disabled. Callers parent and place the camera only after this coroutine ends.
        lighting_efx_configuration_op(UIGScript);
        UIGScript.EnableGarageCameraAnimator(false);

        var cam = UIGScript.GetMainCamera();
        cam.targetTexture = r.garage_full_screen_texture;

        // Field of view 40 and the helper values are applied one frame after the target texture is
        // set.
        yield return null;
        cam.fieldOfView = 40;

        var ppah = cam.GetComponent<PostProcessingAnimationHelper>();
        if(ppah != null) {
            ppah.SetValues(1.0f, 5.6f, 5.0f, KernelSize.Medium);
        }
    }

    static void leave_character_creator_or_paintkit_mode(
        Resources r, Transform original_cam_xform, float original_fov
    ) {
        var UIGScript = UIGarage.GetGarageUIScript();

        var cam = UIGScript.GetMainCamera();
        // Restores the parent and field of view saved by the mode's Enter. The paint-kit lighting
        // is applied when leaving either mode.
        cam.gameObject.transform.parent = original_cam_xform;
        cam.fieldOfView = original_fov;

        UIGScript.EnableGarageCameraAnimator(true);
        cam.targetTexture = r.garage_driver_selection_texture;
        UIGScript.ToggleGarage(false);
        UIGScript.SwitchToPaintKitLightingAndEffects();
    }


    /// <summary>
    /// Enter is a coroutine and may span frames, while Leave runs at once. GetMode names the mode
    /// the handler serves.
    /// </summary>
    interface ModeHandler {
        IEnumerator Enter(Resources r);
        void Leave(Resources r);
        UICarCameraMode GetMode();
    }

    //Paintkit is just below character creator because it is basically the same thing.
    class CharacterCreatorMode : ModeHandler {
        Transform m_garage_cams_original_parent;
        float m_garage_cam_original_fov;

        UICarCameraMode ModeHandler.GetMode() { return UICarCameraMode.CHARACTER_CREATOR; }
        IEnumerator ModeHandler.Enter(Resources r) {
            var gs = UIGarage.GetGarageUIScript();
            var cam = gs.GetMainCamera();
            // The parent and field of view are saved before the shared enter step sets the field
            // of view to 40, so leaving restores the values from before entering.
            m_garage_cams_original_parent = cam.gameObject.transform.parent;
            m_garage_cam_original_fov = cam.fieldOfView;

            yield return enter_character_creator_or_paintkit_mode(r, (UIGarageScene g) => {
                g.SwitchToCharacterCreatorLightingAndEffects();
            });

            // The camera is attached after the shared step, one frame later, with zero local
            // rotation and an offset of 0.25 on local x.
            gs.CharacterCreatorAttachCamera(cam.gameObject.transform);
            cam.gameObject.transform.localEulerAngles = Vector3.zero;
            cam.gameObject.transform.localPosition = new Vector3(-0.25f, 0.0f, 0.0f);

            set_ppv_profile(cam, r.character_creator_garage_profile);
        }

        void ModeHandler.Leave(Resources r) {
            leave_character_creator_or_paintkit_mode(r, m_garage_cams_original_parent, m_garage_cam_original_fov);
        }
    }

    class PaintkitMode : ModeHandler {
        Transform m_garage_cams_original_parent;
        float m_garage_cam_original_fov;

        UICarCameraMode ModeHandler.GetMode() { return UICarCameraMode.PAINTKIT; }
        IEnumerator ModeHandler.Enter(Resources r) {
            var gs = UIGarage.GetGarageUIScript();
            var cam = gs.GetMainCamera();
            m_garage_cams_original_parent = cam.gameObject.transform.parent;
            m_garage_cam_original_fov = cam.fieldOfView;

            yield return enter_character_creator_or_paintkit_mode(r, (UIGarageScene g) => {
                g.SwitchToPaintKitLightingAndEffects();
            });

            // Unlike character creator, this sets up the reflection camera, uses the basic profile
            // and offsets the camera 0.85 on local x.
            gs.SetupReflectionCamera(cam);

            gs.PaintKitAttachCamera(cam.gameObject.transform);
            cam.gameObject.transform.localEulerAngles = Vector3.zero;
            cam.gameObject.transform.localPosition = new Vector3(-0.85f, 0.0f, 0.0f);
            set_ppv_profile(cam, r.basic_garage_profile);
        }

        void ModeHandler.Leave(Resources r) {
            leave_character_creator_or_paintkit_mode(r, m_garage_cams_original_parent, m_garage_cam_original_fov);
        }
    }

    class ChampionshipMode : ModeHandler {
        UICarCameraMode ModeHandler.GetMode() { return UICarCameraMode.CHAMPIONSHIP; }
        IEnumerator ModeHandler.Enter(Resources r) {
            var UIGScript = UIGarage.GetGarageUIScript();
            UIGScript.ToggleGarage(true);

            UIGScript.SwitchToChampionshipAnim();
            var cam = UIGScript.GetMainCamera();
            cam.targetTexture = r.garage_full_screen_texture;
            set_ppv_profile(cam, r.basic_garage_profile);
            // Enter finishes without waiting a frame.
            yield break;
        }

        void ModeHandler.Leave(Resources r) {
            var UIGScript = UIGarage.GetGarageUIScript();
            UIGScript.GetMainCamera().targetTexture = r.garage_driver_selection_texture;
            UIGScript.ToggleGarage(false);
        }
    }

    class DriverSelectionMode : ModeHandler {
        /// <summary>
        /// Every league except CUP gets the wide car-chooser animation.
        /// </summary>
        static bool use_wide_anim(LeagueType l) {
            return l != LeagueType.CUP; }

        UICarCameraMode ModeHandler.GetMode() { return UICarCameraMode.DRIVERSELECT; }
        IEnumerator ModeHandler.Enter(Resources r) {
            var UIGScript = UIGarage.GetGarageUIScript();
            UIGScript.ToggleGarage(true);

            var cam = UIGScript.GetMainCamera();
            cam.targetTexture = r.garage_driver_selection_texture;
            UIGScript.SwitchToPaintKitLightingAndEffects();
            UIGScript.SwitchToCarChooserAnim(use_wide_anim(DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType));
            UIGScript.SetupReflectionCamera(cam);
            set_ppv_profile(cam, r.basic_garage_profile);
            yield break;
        }

        /// <summary>
        /// Only the garage is turned off; the camera keeps the driver-selection texture set on
        /// entry.
        /// </summary>
        void ModeHandler.Leave(Resources r) {
            var gs = UIGarage.GetGarageUIScript();
            gs.ToggleGarage(false);
        }
    }


    /// <summary>
    /// SetMode compares handlers by reference, so m_mode is always null or one of these
    /// Init-created instances.
    /// </summary>
    Resources m_resources = null;
    ModeHandler m_mode = null;
    DriverSelectionMode m_driver_selection_mode = null;
    ChampionshipMode m_championship_mode = null;
    CharacterCreatorMode m_character_creator_mode = null;
    PaintkitMode m_paintkit_mode = null;

    /// <summary>
    /// NONE and any unlisted value give null, which SetMode treats as leaving without entering.
    /// </summary>
    ModeHandler get_handler_for_mode(UICarCameraMode m) {
        switch(m) {
            case UICarCameraMode.NONE: return null;
            case UICarCameraMode.CHARACTER_CREATOR: return m_character_creator_mode;
            case UICarCameraMode.PAINTKIT: return m_paintkit_mode;
            case UICarCameraMode.CHAMPIONSHIP: return m_championship_mode;
            case UICarCameraMode.DRIVERSELECT: return m_driver_selection_mode;
            default: return null;
        }
    }


    /// <summary>
    /// Calling Init again replaces all handlers, and the saved parent and field of view go with
    /// them.
    /// </summary>
    public void Init(Resources r) {
        m_resources = r;
        m_mode = null;
        m_driver_selection_mode = new DriverSelectionMode();
        m_championship_mode = new ChampionshipMode();
        m_character_creator_mode = new CharacterCreatorMode();
        m_paintkit_mode = new PaintkitMode();
    }

    public UICarCameraMode GetMode() {
        return m_mode == null ? UICarCameraMode.NONE : m_mode.GetMode();
    }

    /// <summary>
    /// When no mode is active, this does nothing.
    /// </summary>
    public IEnumerator LeaveMode() {
        return SetMode(UICarCameraMode.NONE);
    }

    /// <summary>
    /// As an iterator, this does nothing until enumerated, for example by StartCoroutine.
    /// Requesting the current mode returns without re-entering it. m_mode is set before Enter
    /// finishes, so GetMode reports the new mode throughout a multi-frame Enter.
    /// </summary>
    public IEnumerator SetMode(UICarCameraMode cm) {
        var new_mh = get_handler_for_mode(cm);
        if((new_mh == m_mode)) {
            yield break;
        }

        if(m_mode != null)
            m_mode.Leave(m_resources);

        m_mode = new_mh;

        if(m_mode != null)
            yield return m_mode.Enter(m_resources);
    }

    public void FadeCareerCarCamera(bool b) {
        UIGarage.GetGarageUIScript().ForceFadeGarageCamera(b);
    }
}
