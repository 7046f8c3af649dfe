/*
 * Feeds a native render plugin with per-camera state and switches native static geometry groups on
 * and off. NativeCamera sets up a command buffer and an optional render-state fixup child once,
 * and attaches the buffer to its camera's G-buffer commands while enabled. Before each cull it
 * sends view, projection, depth and ambient data under its viewport index. SetViewport refills the
 * buffer with plugin event 1 carrying that index. NativeStaticGroup holds visibility changes back
 * until the race start event, then forwards its enabled state for its group index.
 */
using UnityEngine;
using UnityEngine.Rendering;

using System;
using DORNEMEX.Types;
using DORNEMEX.TrackSupport;

namespace DORNEMEX {
    [RequireComponent(typeof(Camera))]
    public class NativeCamera : MonoBehaviour {
        /// <summary>
        /// Lets Awake and SetViewport both run the setup, in either order, without building a
        /// second command buffer or fixup object.
        /// </summary>
        private bool m_initialized = false;
        /// <summary>
        /// Sent with every SetCameraParams call; it stays 0 until SetViewport sets it.
        /// </summary>
        private int m_viewport_index;
        private IntPtr m_callback;
        private Camera m_camera;
        private GameObject m_fixup;
        private CommandBuffer m_gbuffer_cmds;

        private void ensure_initialized() {
            if(!m_initialized) {
                IPlatformRenderer renderer = PlatformProxy.platformFeatures.GetRenderer();
                m_callback = renderer.GetRenderEventCallback();
                m_camera = GetComponent<Camera>();

                m_gbuffer_cmds = new CommandBuffer();
                m_gbuffer_cmds.name = "Native Render Plugin GBuffer";

                // May be null; each later use checks for that.
                m_fixup = NativeTrackLoader.Instance.ConstructRenderstateFixupObject();
                if (m_fixup != null) {
                    m_fixup.transform.SetParent(this.gameObject.transform);
                    // Held 5 units along the camera's local forward axis, so it moves with the
                    // camera.
                    m_fixup.transform.localPosition = new Vector3(0, 0, 5);
                }

                m_initialized = true;
            }
        }

        private void do_enable() {
            if (m_fixup != null) {
                m_fixup.SetActive(true);
            }
            PlatformProxy.platformFeatures.GetRenderer().AttachGBufferCommands(m_camera, m_gbuffer_cmds);
        }
        private void do_disable() {
            if (m_fixup != null) {
                m_fixup.SetActive(false);
            }
            // Skips the detach if the camera was never fetched or the platform proxy singleton no
            // longer exists.
            if (m_camera != null && BaseSingleton<PlatformProxy>.isInstantiated) {
                PlatformProxy.platformFeatures.GetRenderer().DetachGBufferCommands(m_camera, m_gbuffer_cmds);
            }
        }

        private void Awake() {
            ensure_initialized();
        }

        private void OnEnable() {
            do_enable();
        }
        private void OnDisable() {
            do_disable();
        }

        // Do your culling when the camera prepares to cull.
        // It's later than OnRenderObject, but happens before culling, so no
        // Unity-induced 1-frame lag.
        // Update this code by changing the struct (possibly the field order, too)
        // on both sides.
        private void OnPreCull() {
            // Compute both vp and vp_culling
            SphericalHarmonicsL2 harmonics;
            // Ambient light is sampled at the world origin, not at the camera position.
            LightProbes.GetInterpolatedProbe(Vector3.zero, null, out harmonics);

            Matrix4x4 view = m_camera.worldToCameraMatrix;
            Matrix4x4 projection = m_camera.projectionMatrix;
            Matrix4x4 gpu_projection = GL.GetGPUProjectionMatrix(projection, true);
            // The plugin receives the GPU-adjusted projection for drawing, while culling uses the
            // plain projection times view.
            Matrix4x4 culling = projection * view;

            Vector3 pos = transform.position;
            float near = m_camera.nearClipPlane;
            float far = m_camera.farClipPlane;
            Vector4 zparams;
            // Example: near 0.1 and far 1000 give x = 9999, with y fixed at 1.
            zparams.x = far/near - 1.0f;
            zparams.y = 1.0f;
            zparams.z = 0.0f;
            zparams.w = 0.0f;

            CameraParameters cam = new CameraParameters();
            cam.culling_matrix = culling;
            cam.projection_matrix = gpu_projection;
            cam.view_matrix = view;
            cam.camera_position = new Vector4(pos.x, pos.y, pos.z, 0);
            cam.zbuffer_params = zparams;
            cam.camera_width = (uint)m_camera.pixelWidth;
            cam.camera_height = (uint)m_camera.pixelHeight;
            cam.ambient_probe = new LightProbe(harmonics);
            cam.hdr = m_camera.allowHDR;

            IPlatformRenderer renderer = PlatformProxy.platformFeatures.GetRenderer();
            renderer.SetCameraParams(m_viewport_index, ref cam);
        }

        private void OnDestroy() {
            // Repeats the OnDisable detach, then destroys the fixup child created in
            // ensure_initialized.
            do_disable();
            if (m_fixup != null) {
                GameObject.Destroy(m_fixup);
                m_fixup = null;
            }
        }

        public void SetViewport(int viewport) {
            ensure_initialized();
            this.m_viewport_index = viewport;
            // The viewport number is carried as the pointer value itself, not as an address.
            IntPtr viewport_ptr = new IntPtr(viewport);
            // Clearing first leaves exactly one plugin event in the buffer, for the newest
            // viewport.
            m_gbuffer_cmds.Clear();
            m_gbuffer_cmds.IssuePluginEventAndData(m_callback, 1, viewport_ptr);
        }
        
    }

    public class NativeStaticGroup : MonoBehaviour {
        // Dummy group index to let the inspector
        // display none, one or more dropdowns.
        [SerializeField, HideInInspector]
        private int m_group_idx;
        /// <summary>
        /// m_started turns true on the race start event; m_enabled mirrors OnEnable and OnDisable.
        /// </summary>
        private bool m_started;
        private bool m_enabled;

        private void update_vis() {
            if(BaseSingleton<PlatformProxy>.isInstantiated) {
                PlatformProxy.platformFeatures.GetRenderer().
                    SetStaticGroupVisibility(m_group_idx, m_enabled);
            }
        }

        // Due to the nature of OnStart/OnEnable, we need some way
        // to notify us of when the game has actually started,
        // so we don't send commands to an uninitialized state.
        // PlatformFeatures._init_done can tolerate one-or-both orders
        // for its two stages.
        private void Awake() {
            m_started = false;
            m_enabled = false;
            // Subscribing in Awake lets the start event arrive even while the component is
            // disabled.
            DORNEMEXRaceMessageRelayer.Instance.e_OnStart += do_start;

        }
        private void do_start() {
            // Sends the state recorded before start: an OnEnable that runs before the event only
            // sets m_enabled, and this call delivers it.
            m_started = true;
            update_vis();
        }

        private void OnEnable() {
            m_enabled = true;
            if (m_started) {
                update_vis();
            }
        }

        private void OnDisable() {
            m_enabled = false;
            if (m_started) {
                update_vis();
            }
        }
    }
}
