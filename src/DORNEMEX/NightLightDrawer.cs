/*
 * Draws the directional lights of night-time track objects into a camera through a command buffer
 * that runs before lighting. SetNightObjects gathers the lights and sizes the color and direction
 * arrays. While the drawer is enabled, do_late_update runs on the relayer's late update event. It
 * refreshes those arrays, publishes them as global shader arrays with a light count, and rebuilds
 * each viewport's buffer to draw one full-screen quad with its own multi-light material. The
 * single viewport is bound to the rear view mirror camera once that camera exists. Enabling turns
 * on the global ENABLE_MULTILIGHT keyword; disabling turns it off and empties the buffers.
 */
using UnityEngine;
using Rendering = UnityEngine.Rendering;
using System.Collections.Generic;

using DORNEMEX.TrackSupport;
using DORNEMEX.Types;

namespace DORNEMEX
{
    public class NightLightDrawer : MonoSingleton<NightLightDrawer>
    {
        private const string SHADER_KEYWORD = "ENABLE_MULTILIGHT";
        /// <summary>
        /// Index of the one viewport slot, which is bound to the rear view mirror camera.
        /// </summary>
        private const int FAKE_RVM_VIEWPORT_IDX = 0;

        private static readonly int ID_LightColors = Shader.PropertyToID( "_LightColors" );
        private static readonly int ID_LightDirections = Shader.PropertyToID( "_LightDirections" );
        private static readonly int ID_StencilRead = Shader.PropertyToID( "_StencilRead" );
        private static readonly int ID_SrcBlend = Shader.PropertyToID( "_SrcBlend" );
        private static readonly int ID_DstBlend = Shader.PropertyToID( "_DstBlend" );
        private static readonly int ID_LightCount = Shader.PropertyToID( "_LightCount" );

        /// <summary>
        /// Per-viewport state: the camera the buffer is attached to (null until bound), the quad, a
        /// material instance and the command buffer.
        /// </summary>
        private class NightLightViewport
        {
            public Camera camera;
            public Mesh mesh;
            public Material mat;
            public Rendering.CommandBuffer command_buffer;
        }

        private bool m_enabled = false;
        /// <summary>
        /// Sized 1, so every loop over the viewports runs once.
        /// </summary>
        private NightLightViewport[] m_viewports = new NightLightViewport[1];
        private List<Light> m_lights = new List<Light>();
        private Vector4[] m_colors = new Vector4[0];
        private Vector4[] m_directions = new Vector4[0];
        private Vector3[] m_frustum_corners = new Vector3[4];
        /// <summary>
        /// Starts with all bits set. SetNightObjects replaces it with a light's culling mask, and
        /// do_late_update turns it into the stencil read value.
        /// </summary>
        private int m_culling_mask = unchecked( (int) 0xFFFFFFFF );

        /// <summary>
        /// The color is light color times intensity, with RGB converted from gamma to linear space;
        /// alpha is scaled but not converted. For example, color (1, 0.5, 0) at intensity 1 is
        /// stored as about (1, 0.21, 0). A disabled light, or one under an inactive object, writes
        /// a clear color but still writes its direction, so it keeps its slot in the count.
        /// </summary>
        void update_light( int idx, Light light )
        {
            if ( light.enabled && light.gameObject.activeInHierarchy )
            {
                Vector4 c = light.color * light.intensity;
                c.x = Mathf.GammaToLinearSpace( c.x );
                c.y = Mathf.GammaToLinearSpace( c.y );
                c.z = Mathf.GammaToLinearSpace( c.z );
                m_colors[idx] = c;
            }
            else
            {
                m_colors[idx] = Color.clear;
            }

            m_directions[idx] = light.transform.forward;
        }

        public void SetNightObjects( GameObject[] objs )
        {
            m_lights.Clear();

            // Null entries are skipped. GetComponentsInChildren without includeInactive finds only
            // lights on active objects.
            for ( int i = 0; i < objs.Length; ++i )
            {
                if ( objs[i] == null )
                {
                    continue;
                }

                m_lights.AddRange( objs[i].GetComponentsInChildren<Light>() );
            }

            // Walks backwards so that RemoveAt never shifts an entry that hasn't been checked yet.
            for ( int i = m_lights.Count - 1; i >= 0; --i )
            {
                if ( m_lights[i].type != LightType.Directional )
                {
                    m_lights.RemoveAt( i );
                }
            }

            // Only the first remaining light's mask is used. With no lights, the previous mask is
            // kept.
            if ( m_lights.Count > 0 )
            {
                m_culling_mask = m_lights[0].cullingMask;
            }

            // Reallocated to exactly the light count, so update_light can index the arrays by list
            // position.
            m_colors = new Vector4[m_lights.Count];
            m_directions = new Vector4[m_lights.Count];

            for ( int i = 0; i < m_lights.Count; ++i )
            {
                update_light( i, m_lights[i] );
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Corners at depth 0.5 in the order bottom-left, top-left, top-right, bottom-right.
            // Camera.CalculateFrustumCorners returns its corners in the same order, so each
            // vertex's normal later matches its own near-plane corner.
            Vector3[] verts = new Vector3[4] {
                new Vector3( -1.0f, -1.0f, 0.5f ),
                new Vector3( -1.0f, 1.0f, 0.5f ),
                new Vector3( 1.0f, 1.0f, 0.5f ),
                new Vector3( 1.0f, -1.0f, 0.5f )
            };

            int[] indices = new int[6] { 0, 2, 1, 0, 3, 2 };

            DORNEMEXPhysicsPrefabWarehouse physics_warehouse = DORNEMEXPhysicsPrefabWarehouse.GetGlobal();

            for ( int i = 0; i < m_viewports.Length; ++i )
            {
                m_viewports[i] = new NightLightViewport();
                m_viewports[i].mesh = new Mesh();
                m_viewports[i].mesh.vertices = verts;
                m_viewports[i].mesh.SetIndices( indices, MeshTopology.Triangles, 0 );
                // Each viewport gets its own material instance because the stencil and blend
                // floats are set per camera. OnDestroy destroys these instances.
                m_viewports[i].mat = physics_warehouse.InstantiateMultiLightMaterial();
                m_viewports[i].command_buffer = new Rendering.CommandBuffer();
                m_viewports[i].command_buffer.name = "NightTrackLights";
            }
        }

        private void OnEnable()
        {
            enable();
        }

        private void OnDisable()
        {
            disable();
        }

        protected override void OnDestroy()
        {
            disable();

            for ( int i = 0; i < m_viewports.Length; ++i )
            {
                Destroy( m_viewports[i].mesh );
                Destroy( m_viewports[i].mat );
            }

            base.OnDestroy();
        }

        /// <summary>
        /// The m_enabled guard keeps repeated calls from subscribing do_late_update twice or
        /// unsubscribing it when it is absent.
        /// </summary>
        private void enable()
        {
            if ( !m_enabled )
            {
                Shader.EnableKeyword( SHADER_KEYWORD );
                DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate += do_late_update;
                m_enabled = true;
            }
        }

        private void disable()
        {
            if ( m_enabled )
            {
                Shader.DisableKeyword( SHADER_KEYWORD );
                DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate -= do_late_update;

                for ( int i = 0; i < m_viewports.Length; ++i )
                {
                    // Clearing leaves the buffer attached to its camera but empty, so nothing is
                    // drawn while disabled.
                    m_viewports[i].command_buffer.Clear();
                }

                m_enabled = false;
            }
        }

        /// <summary>
        /// Detaches the buffer from the stored camera (not old_cam), clears it, and attaches it to
        /// new_cam at BeforeLighting. A null new_cam leaves the viewport unbound.
        /// </summary>
        private void cb_camera_changed( int vp_idx, Camera old_cam, Camera new_cam )
        {
            NightLightViewport vp = m_viewports[vp_idx];

            if ( vp.camera != null )
            {
                vp.camera.RemoveCommandBuffer( Rendering.CameraEvent.BeforeLighting, vp.command_buffer );
            }

            vp.camera = new_cam;
            vp.command_buffer.Clear();

            if ( vp.camera != null )
            {
                vp.camera.AddCommandBuffer( Rendering.CameraEvent.BeforeLighting, vp.command_buffer );
            }
        }

        /// <summary>
        /// Fills corners with the camera-space corners of the near plane over the full viewport,
        /// for the mono eye.
        /// </summary>
        private static void get_near_frustum_corners( Vector3[] corners, Camera cam )
        {
            float cam_near = cam.nearClipPlane;
            Camera.MonoOrStereoscopicEye stereo_eye = Camera.MonoOrStereoscopicEye.Mono;
            cam.CalculateFrustumCorners( new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), cam_near, stereo_eye, corners );
        }

        private void do_late_update()
        {
            // Binding is retried every frame until the mirror camera appears. Once a camera is
            // stored, this branch is skipped.
            if ( m_viewports[FAKE_RVM_VIEWPORT_IDX].camera == null )
            {
                // Attach the lights to the rear view mirror camera once it exists.
                RearViewMirror rvm = RearViewMirror.TryGlobal();
                if ( rvm != null )
                {
                    Camera rvm_camera = rvm.GetCamera();
                    cb_camera_changed( FAKE_RVM_VIEWPORT_IDX, null, rvm_camera );
                }
            }

            int stencil_read = TimeOfDayToggle.GetGlobal().GetStencilReadMaskFromLightCullingMask( m_culling_mask );

            // With no lights, the global arrays keep their old contents, but _LightCount is still
            // set to 0 below.
            if ( m_lights.Count > 0 )
            {
                // Lights are read again each frame, so one switched on or off shows at once.
                for ( int i = 0; i < m_lights.Count; ++i )
                {
                    update_light( i, m_lights[i] );
                }

                Shader.SetGlobalVectorArray( ID_LightColors, m_colors );
                Shader.SetGlobalVectorArray( ID_LightDirections, m_directions );
            }

            Shader.SetGlobalFloat( ID_LightCount, m_lights.Count );

            for ( int i = 0; i < m_viewports.Length; ++i )
            {
                NightLightViewport vp = m_viewports[i];
                if ( vp.camera != null )
                {
                    vp.mat.SetFloat( ID_StencilRead, stencil_read );
                    // HDR targets add the light (One, One). LDR targets multiply the existing
                    // color by the output (DstColor, Zero).
                    if ( vp.camera.allowHDR )
                    {
                        vp.mat.SetFloat( ID_SrcBlend, (float)Rendering.BlendMode.One );
                        vp.mat.SetFloat( ID_DstBlend, (float)Rendering.BlendMode.One );
                    }
                    else
                    {
                        vp.mat.SetFloat( ID_SrcBlend, (float)Rendering.BlendMode.DstColor );
                        vp.mat.SetFloat( ID_DstBlend, (float)Rendering.BlendMode.Zero );
                    }

                    // Rebuilt from scratch each frame. The corners are fetched again and passed
                    // through the quad's normals, and the upload uses false so the mesh stays
                    // writable for the next frame.
                    vp.command_buffer.Clear();

                    get_near_frustum_corners( m_frustum_corners, vp.camera );

                    vp.mesh.normals = m_frustum_corners;
                    vp.mesh.UploadMeshData( false );
                    vp.command_buffer.DrawMesh( vp.mesh, Matrix4x4.identity, vp.mat, 0, 0 );
                }
            }
        }
    }
}
