/*
 * Lays depth of field over the viewport 0 race camera during replay playback. GetGlobal creates
 * one shared instance on its first call. Startup does anything only when the player's
 * replayDepthOfFieldEnabled setting is not 0: it builds an unfocused DOF object, listens for
 * replay status and enables at once. While enabled, a camera change re-attaches the DOF and turns
 * it on only for TV cameras, and each late update refocuses it. set_camera keeps the camera's
 * previous DOF and writes it back when the camera is replaced or cleared.
 */
using DORNEMEX.TrackSupport;
using UnityEngine;

namespace DORNEMEX {

public class ReplayCameraEffects {

    /// <summary>
    /// Every camera lookup uses this viewport, and camera changes on any other viewport are
    /// ignored.
    /// </summary>
    const int VIEWPORT_IDX = 0;

    const float DOF_UNFOCUSED_DISTANCE = 30f;
    const float DOF_UNFOCUSED_APERTURE = 6f;
    const float DOF_UNFOCUSED_FOCAL_LENGTH = 165f;

    const float DOF_FOCUSED_APERTURE = 6f;
    const float DOF_FOCUSED_FOCAL_LENGTH = 275f;

    Camera m_camera;
    Transform m_camera_xform;
    PostFX m_camera_postfx;
    /// <summary>
    /// The DOF the current camera had before m_dof was put in its place; set_camera writes it back
    /// before switching cameras.
    /// </summary>
    DepthOfFieldSettings m_old_dof;
    DepthOfFieldSettings m_dof;
    bool m_enabled;

    static ReplayCameraEffects g_global = null;

    public static ReplayCameraEffects GetGlobal() {
        if( g_global == null ) {
            g_global = new ReplayCameraEffects();
        }
        return g_global;
    }

    public ReplayCameraEffects() {
        
    }

    public void Startup() {
        bool turnOn = true;
        DORNEMEX.GameState.Settings.Data dataSettings = DORNEMEX.GameState.GSProxy.playerState.GetSettingsData();
        // A stored 0 leaves m_dof null, so no listener is added and enable never runs.
        if (dataSettings.replayDepthOfFieldEnabled == 0)
        {
            turnOn = false;
        }
        if (turnOn)
        {
            m_dof = new DepthOfFieldSettings();
            // Starts off; cb_cam_change_event turns it on only when the new camera is a TV camera.
            m_dof.enabled = false;
            m_dof.focusDistance = DOF_UNFOCUSED_DISTANCE;
            m_dof.aperture = DOF_UNFOCUSED_APERTURE;
            m_dof.focalLength = DOF_UNFOCUSED_FOCAL_LENGTH;

            DORNEMEXReplayController replay = DORNEMEXReplayController.GetGlobal();
            replay.StatusListener += cb_replay_status;

            // Enables whatever the current replay mode is; the next status change decides from
            // then on.
            enable();
        }
    }

    public void Shutdown() {
        // After a Startup that did nothing, removing the handler from the event has no effect and
        // disable returns early because m_enabled is false.
        shutdown();
    }
        
    /// <summary>
    /// Any mode other than Playback detaches the effect.
    /// </summary>
    void cb_replay_status( DORNEMEXReplayController.Mode mode ) {
        if( mode == DORNEMEXReplayController.Mode.Playback ) {
            enable();
        } else {
            disable();
        }
    }

    void cb_cam_change_event( int viewport, CamTypeProperties props ) {
        if( viewport != VIEWPORT_IDX ) {
            return;
        }

        if( m_dof != null )  {
            // Fetches the camera again because the viewport may now hold a different Camera;
            // set_camera returns early if it is the same one.
            set_camera( get_camera() );
            m_dof.enabled = props.IsTVCamera();
        }
    }
        
    void cb_update_camera_state() {
        if( m_dof == null ) {
            return;
        }

        JalvoTixMaster game_master = JalvoTixMaster.GetGlobal();
        if( game_master.GetCameraProperties( VIEWPORT_IDX ).IsCamFocusedOnCar() ) {
            DORNEMEXPhysXProvider physx = DORNEMEXPhysXProvider.GetGlobal();
            int focus_car = game_master.GetFocusCar( VIEWPORT_IDX );
            Transform focus_xform = physx.GetCarTransform( focus_car );
            // Focuses at the camera-to-car distance, e.g. camera at (0,0,0) and car at (3,4,0)
            // give a focus distance of 5.
            m_dof.focusDistance = (m_camera_xform.position - focus_xform.position).magnitude;
            m_dof.aperture = DOF_FOCUSED_APERTURE;
            m_dof.focalLength = DOF_FOCUSED_FOCAL_LENGTH;
        } else {
            m_dof.focusDistance = DOF_UNFOCUSED_DISTANCE;
            m_dof.aperture = DOF_UNFOCUSED_APERTURE;
            m_dof.focalLength = DOF_UNFOCUSED_FOCAL_LENGTH;
        }
    }

    void shutdown() {
        DORNEMEXReplayController replay = DORNEMEXReplayController.GetGlobal();
        replay.StatusListener -= cb_replay_status;

        disable();

        m_dof = null;
    }

    void enable() {        
        if( m_enabled ) {
            return;
        }

        // Attaches the camera before subscribing, so m_camera_xform is set before the first late
        // update reads it.
        set_camera( get_camera() );

        DORNEMEXRaceMessageRelayer relayer = DORNEMEXRaceMessageRelayer.Instance;
        relayer.e_OnLateUpdate += cb_update_camera_state;

        JalvoTixMaster game_master = JalvoTixMaster.TryGlobal();
        game_master.CameraChangedEvent += cb_cam_change_event;

        m_enabled = true;
    }
        
    void disable() {
        if( !m_enabled ) {
            return;
        }

        // Passing null writes the saved DOF back to the camera and clears the cached transform and
        // PostFX.
        set_camera( null );

        DORNEMEXRaceMessageRelayer relayer = DORNEMEXRaceMessageRelayer.Instance;
        relayer.e_OnLateUpdate -= cb_update_camera_state;

        JalvoTixMaster game_master = JalvoTixMaster.TryGlobal();
        game_master.CameraChangedEvent -= cb_cam_change_event;

        m_enabled = false;
    }

    void set_camera( Camera cam ) {
        // Returning early for the same camera keeps m_old_dof from being overwritten with m_dof
        // itself.
        if( cam == m_camera ) {
            return;
        }

        // restore old camera
        if( m_camera_postfx != null ) {
            PostFXSettings settings = m_camera_postfx.GetSettings();
            settings.depthOfField = m_old_dof;
        }

        m_camera = cam;
        if( m_camera != null ) {            
            m_camera_xform = m_camera.transform;
            m_camera_postfx = m_camera.GetComponent<PostFX>();

            if( m_camera_postfx != null ) {
                m_camera_postfx.EnsureInitialized();

                PostFXSettings settings = m_camera_postfx.GetSettings();

                // save old DOF settings
                m_old_dof = settings.depthOfField;

                // set new DOF
                settings.depthOfField = m_dof;
            }
        } else {
            m_camera_xform = null;
            m_camera_postfx = null;
        }
    }

    Camera get_camera() {
        return RaceCameras.RaceCameraPackage.Instance.GetCamera( VIEWPORT_IDX );
    }
}

}
