/*
 * Turns physics wheel packets into instanced wheel, pace-car wheel and shadow-imposter draws for
 * one or two viewports. AddWheel hands out GfxWheel handles car by car, and game code writes pose,
 * flags and visibility into them. On each relayed late update, do_late_update swaps the current
 * and previous matrix arrays, rebuilds matrices for every registered wheel, packs the shadows of
 * enabled wheels and uploads per-wheel data to global compute buffers. It then sorts drawable
 * wheels into rows by viewport, wheel slot and slow or fast graphics, uploads the index rows once,
 * and issues instanced draws plus per-camera motion-vector command buffers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;
using DORNEMEX.CarManager;
using DORNEMEX.Types;
using DORNEMEX.TrackSupport;
using RaceCameras;

public class WheelGraphicsData
{
    public Mesh mesh;
    /// <summary>
    /// One material per submesh: index 0 draws submesh 0 and index 1 draws submesh 1.
    /// </summary>
    public Material[] mats = new Material[2];
};
public class WheelGraphics
{
    /// <summary>
    /// normal is drawn while the wheel is slow; speed is drawn when its packet sets the full-lock
    /// flag.
    /// </summary>
    public WheelGraphicsData normal = new WheelGraphicsData();
    public WheelGraphicsData speed = new WheelGraphicsData();

};

public class DORNEMEXWheelDrawer : MonoSingleton<DORNEMEXWheelDrawer> {

    // NOTE: The shader must define these constants identically.
    private const int MAX_CARS = 41;
    private const int WHEELS_PER_CAR = 4;
    private const int WHEEL_STATES = 2;
    /// <summary>
    /// Together these give 2 * 2 * 4 = 16 rows, each holding up to MAX_CARS instances.
    /// </summary>
    private const int VIEWPORT_COUNT = 2;

    // These are row indices in m_classified_xforms.
    private const int SLOW = 0;
    private const int FAST = 1;
    private const int SUBMESH_0 = 0;
    private const int SUBMESH_1 = 1;
    /// <summary>
    /// Shader pass used for the motion-vector command buffer draws.
    /// </summary>
    private const int MOTION_VECTOR_PASS = 0;
    // Use these to refer to rows in m_classified_xforms.
    //    ret 8 * viewport + 2 * gfx_wheel + {FAST|SLOW}
    // This index is implicitly encoded in m_indices.
    // m_indices gives the static (across frames) organization of all the transforms.
    // m_classified_xforms holds the current frame's culled transforms at the vertex
    // scale.

    private static readonly int WHEEL_GROUP_ID = Shader.PropertyToID("wheelGroup");
    private static readonly int TRANSPARENCY_ID = Shader.PropertyToID("_EnableClipTransparency");
    private static readonly int PREVIOUS_M_ID = Shader.PropertyToID("_PreviousM");
    private static readonly int NONJITTERED_VP_ID = Shader.PropertyToID("_NonJitteredVP");
    private static readonly int PREVIOUS_VP_ID = Shader.PropertyToID("_PreviousVP");

    [SerializeField]
    private Mesh m_shadow_imposter_mesh;
    [SerializeField]
    private Material m_shadow_imposter_mat;
    
    private WheelGraphics[] m_wheel_gfx;
    private WheelGraphics[] m_pacecar_wheel_gfx;
    // This is the end of the "normal" wheels.
    private int m_normal_wheels_end;
    private bool m_contains_pacecar;

    /// <summary>
    /// Packed densely each late update with one entry per enabled wheel, so only the first
    /// m_shadow_count entries, and the matching m_shadow_opacities, are current.
    /// </summary>
    private Matrix4x4[] m_shadow_imposter_xforms;
    private float[] m_shadow_opacities;

    // Number of wheels (out of max) to render into some viewport.
    private int m_shadow_count;

    // indexed by [viewport][wheeltype][speed,slow]
    private Matrix4x4[][] m_classified_xforms;

    // Per viewport-[wheeltype][speed,slow] counts of how many instances are
    // being rendered at each index.
    private int[] m_counts;

    // indexed by [wheel]
    private Matrix4x4[] m_xforms;
    /// <summary>
    /// Swapped with m_xforms at the start of each late update, so it holds last frame's wheel
    /// matrices for motion vectors while m_xforms is rebuilt.
    /// </summary>
    private Matrix4x4[] m_prev_xforms;

    // Indexed by [viewport][wheeltype][speed,slow]
    // Same dimensions as m_classified_xforms
    private int[] m_indices;
    // Indexed by [wheel]
    private float[] m_clip_transparencies;

    // indexed by [wheel]
    private WheelInstanceData[] m_texture_indices;

    /// <summary>
    /// Global shader buffers, bound by name once in Start: previous matrices at 64 bytes each,
    /// instance indices, texture data, clip transparencies and shadow opacities.
    /// </summary>
    ComputeBuffer m_prev_xforms_buffer;
    ComputeBuffer m_index_buffer;
    ComputeBuffer m_clip_transparency_buffer;
    ComputeBuffer m_texture_index_buffer;
    ComputeBuffer m_shadow_opacity_buffer;

    // Reusable, these are per-call constants baked into a short-lived object
    private MaterialPropertyBlock m_mpb;
    private int m_layer;
    // Motion vector commands
    // The one-to-one mapping between motion vector cmdbufs and cameras avoids race conditions.
    private CommandBuffer[] m_motion_vector_commands;

    // Global gfx index into race state (then_ccar/LWheelPackets).
    // Indexed and resized on a per-car basis.
    private List<List<GfxWheel>> m_wheels = new List<List<GfxWheel>>( MAX_CARS );

    /// <summary>
    /// Per-wheel state that game code writes through IGfxWheel and the drawer reads each late
    /// update.
    /// </summary>
    private class GfxWheel : IGfxWheel
    {

        // boolean: whether we are visible
        // boolean: whether we will get re rendered or updated
        public Vector3 m_pos;
        public Quaternion m_rot;
        public int m_car_idx;
        public int m_player_idx;
        public bool m_fast_gfx;
        public float m_clip_transparency;
        public Matrix4x4 m_shadow_imposter_matrix;
        public float m_shadow_opacity;
        /// <summary>
        /// In split mode m_visible can be overridden per viewport; m_enabled false removes the
        /// wheel from the instanced draws and drops its shadow imposter.
        /// </summary>
        public bool m_visible = true;
        public bool m_enabled = true;
        public float m_shadow_scale_x;
        public float m_shadow_scale_z;

        const float BLUR_SPEED = 30f;


        public GfxWheel( int car_idx, int player_idx )
        {

            m_rot = Quaternion.identity;
            m_car_idx = car_idx;
            m_player_idx = player_idx;
        }

        // This will be called by either the game
        // driver or our driver, possibly multiple
        // times between rendering.
        public void SetWheelPacket( PhysType.LWheelPacket wp )
        {

            m_pos = wp.f.pos.Convert();
            m_rot = wp.f.q.Convert();
            // Full lock selects the speed graphics for this wheel.
            m_fast_gfx = ( wp.wheel_flags & PhysType.LWheelFlags.kFullLock ) != 0;

            bool on_ground = ( wp.wheel_flags & PhysType.LWheelFlags.kOnGround ) != 0;

            if (on_ground)
            {
                m_shadow_opacity = 1.0f;
            }
            else
            {
                float dt = Time.deltaTime;
                // Off the ground the shadow fades at 4 per second: at 60 frames per second each
                // call subtracts about 0.067, so full opacity reaches 0 after 15 calls.
                m_shadow_opacity = Mathf.Max(0, m_shadow_opacity - 4f * dt);
            }

            var contact_point = wp.contact_point.Convert();
            var car_up = DORNEMEXPhysXProvider.GetGlobal().GetCarTransform(m_car_idx).up;

            var wheel_right = m_rot * Vector3.right;
            // Forward is taken perpendicular to the wheel's right axis and the car's up, so the
            // shadow basis ignores wheel spin about the axle.
            var wheel_forward = Vector3.Cross(wheel_right, car_up);

            // Columns: scaled right, unscaled car up, scaled forward, then the contact point as
            // the translation.
            m_shadow_imposter_matrix.SetColumn(0, wheel_right * m_shadow_scale_x);
            m_shadow_imposter_matrix.SetColumn(1, car_up);
            m_shadow_imposter_matrix.SetColumn(2, wheel_forward * m_shadow_scale_z);
            
            m_shadow_imposter_matrix.SetColumn(3, new Vector4(
                        contact_point.x, contact_point.y, contact_point.z, 1));
        }

        // This will be called at an arbitrary time
        public void SetTransparent( bool b )
        {

            if( JalvoTixMaster.GetGlobal().IsSpectatorMode() )
            {

                // Spectator mode always forces opaque wheels, whatever the caller asks.
                b = false;
            }

            m_clip_transparency = b ? 1.0f : 0.0f;
        }

        // This will be called at an arbitrary time
        public void SetVis( bool b )
        {
            m_visible = b;
        }

        public void SetEnabled( bool b )
        {
            m_enabled = b;
        }

    } // class GfxWheel

    void Start () 
    {
        var tl = CarManager.GetTireLoader();

        m_layer = LayerMask.NameToLayer("CarGfxPrefab");

        m_wheel_gfx = new WheelGraphics[4];
        m_pacecar_wheel_gfx = new WheelGraphics[4];
        
        for( int wheel_n = 0; wheel_n < 4; ++wheel_n )
        {
            // The league type is re-read for each of the 4 wheel slots; the pace car graphics do
            // not depend on it.
            var lt = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.
                GetCurrentLeagueInfo().leagueType;
            m_wheel_gfx[wheel_n] = tl.GetWheelGraphicsForInstancing(lt, wheel_n);
            m_pacecar_wheel_gfx[wheel_n] = tl.GetWheelGraphicsForPacecar(wheel_n);
        }

        m_shadow_imposter_xforms = new Matrix4x4[MAX_CARS * WHEELS_PER_CAR];
	    // 16 rows, each sized for MAX_CARS matrices, so one row can hold that wheel slot for every
	    // car.
	    m_classified_xforms = new Matrix4x4[ VIEWPORT_COUNT * WHEEL_STATES * WHEELS_PER_CAR ][];
	    m_counts = new int[ VIEWPORT_COUNT * WHEEL_STATES * WHEELS_PER_CAR ];
        
        for( int i = 0; i <  m_classified_xforms.Length; ++i )
        {
            m_classified_xforms[i] = new Matrix4x4[ MAX_CARS ];
        }

        // Flat copy of the rows: row r, slot n lives at MAX_CARS * r + n, for 41 * 16 = 656 ints
        // uploaded with a 4-byte stride.
        m_indices = new int[ VIEWPORT_COUNT * WHEEL_STATES * WHEELS_PER_CAR * MAX_CARS ];
        m_index_buffer = new ComputeBuffer( VIEWPORT_COUNT * WHEEL_STATES * WHEELS_PER_CAR * MAX_CARS, 4);

        m_xforms = new Matrix4x4[ MAX_CARS * WHEELS_PER_CAR ];
        m_prev_xforms = new Matrix4x4[ MAX_CARS * WHEELS_PER_CAR ];
        m_clip_transparencies = new float[ MAX_CARS * WHEELS_PER_CAR ];
        m_texture_indices = new WheelInstanceData[ MAX_CARS * WHEELS_PER_CAR ];
        m_shadow_opacities = new float[ MAX_CARS * WHEELS_PER_CAR ];

        m_prev_xforms_buffer = new ComputeBuffer( MAX_CARS * WHEELS_PER_CAR, /*float4x4*/ 64 );
        m_clip_transparency_buffer = new ComputeBuffer( MAX_CARS * WHEELS_PER_CAR, /*float*/ 4 );
        m_texture_index_buffer = new ComputeBuffer( MAX_CARS * WHEELS_PER_CAR, 
                /*float_r, float_g*/ Marshal.SizeOf(typeof(WheelInstanceData)) );
        m_shadow_opacity_buffer = new ComputeBuffer( MAX_CARS * WHEELS_PER_CAR, /*float*/ 4 );

        m_mpb = new MaterialPropertyBlock();

        m_motion_vector_commands = new CommandBuffer[VIEWPORT_COUNT];
        for (int i = 0; i < m_motion_vector_commands.Length; i++) {
            m_motion_vector_commands[i] = new CommandBuffer();
            m_motion_vector_commands[i].name = "Draw tire motion vectors";
        }
        // These get set once, because the renderer MPB gets synced whenever we do Draw*
        m_mpb.SetFloat("wheelGroupSize", MAX_CARS);
        Shader.SetGlobalBuffer("wheelPrevXforms", m_prev_xforms_buffer);
        Shader.SetGlobalBuffer("wheelInstanceIndices", m_index_buffer);
        Shader.SetGlobalBuffer("wheelTextureIndices", m_texture_index_buffer);
        Shader.SetGlobalBuffer("wheelClipTransparencies", m_clip_transparency_buffer);
        Shader.SetGlobalBuffer("Opacities", m_shadow_opacity_buffer);

        // Frame work runs from the race relayer's late update; OnDestroy removes the handler.
        DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate += do_late_update;
    }

    /// <summary>
    /// Rules in order: a disabled wheel never draws and a visible wheel always draws. A hidden
    /// wheel stays hidden in single-camera mode. In split mode it still draws in a viewport whose
    /// focus car is another car, unless its player's pit tasks animation is playing.
    /// </summary>
    private bool should_draw_wheel_in_viewport(GfxWheel wheel, int cam_idx)
    {

        if (!wheel.m_enabled)
        {
            return false;
        }

        if( wheel.m_visible )
        {
            return true;
        }

        if( RaceCameraPackage.Instance.GetMode() == RaceCameraPackage.CameraMode.SINGLE )
        {
            return false;
        }

        bool doing_tasks = false;
        
        if (DORNEMEXPitboxController.isInstantiated && DORNEMEXPitboxController.IsPlayingTasksAnimation(wheel.m_player_idx))
        {
            doing_tasks = true;
        }

        // Disable rendering at desired viewport when localPlayer do the Task Entire
        // or else the wheels are not properly spinning.

        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();

        int wheel_car = gm.GetPlayerCar(wheel.m_player_idx);
        int focus_car = gm.GetFocusCar(cam_idx);

        return focus_car != wheel_car && !doing_tasks;
    }

    /// <summary>
    /// Rebuilds both rows of each wheel slot for one viewport from the current m_xforms. Example:
    /// camera 1, wheel 2 gives slow row 8*1 + 2*2 = 12 and fast row 13. A fast wheel of car 5 has
    /// index 4*5 + 2 = 22, written to m_indices[41*13 + n], with its matrix in
    /// m_classified_xforms[13][n].
    /// </summary>
    private void update_xforms_and_indices_for_camera(int cam_idx)
    {

        for (int wheel_n = 0; wheel_n < WHEELS_PER_CAR; ++wheel_n)
        {
            int slow_row = WHEELS_PER_CAR * WHEEL_STATES * cam_idx + WHEEL_STATES * wheel_n;
            int fast_row = WHEELS_PER_CAR * WHEEL_STATES * cam_idx + WHEEL_STATES * wheel_n + FAST;
            m_counts[slow_row] = 0;
            m_counts[fast_row] = 0;
            // Stops at m_normal_wheels_end, so pace car wheels never enter these rows;
            // draw_pacecar_wheel draws them instead.
            for( int car_idx = 0; car_idx < m_normal_wheels_end; ++car_idx)
            {
                var wheel = m_wheels[car_idx][wheel_n];
                if (should_draw_wheel_in_viewport(wheel, cam_idx))
                {
                    int fullidx = WHEELS_PER_CAR * car_idx + wheel_n;
                    if( wheel.m_fast_gfx )
                    {
                        int n = m_counts[fast_row];
                        m_indices[MAX_CARS * fast_row + n] = fullidx;
                        m_classified_xforms[fast_row][n] = m_xforms[fullidx];
                        m_counts[fast_row] = n + 1;
                    }
                    else
                    {
                        int n = m_counts[slow_row];
                        m_indices[MAX_CARS * slow_row + n] = fullidx;
                        m_classified_xforms[slow_row][n] = m_xforms[fullidx];
                        m_counts[slow_row] = n + 1;
                    }
                } 
            }
        }
    }
    
    // m_classified_xforms has been populated by now.
    private void draw_instanced_wheels(WheelGraphicsData gfx, int cam_idx, int wheel_n, int speed, Camera cam)
    {

        // Uses the same row formula as the classification step, and wheelGroup hands this row
        // number to the shader alongside the shared index buffer; count may be 0.
        int row = WHEELS_PER_CAR * WHEEL_STATES * cam_idx + WHEEL_STATES * wheel_n + speed;

        // Transform array for current viewport only.
        Matrix4x4[] xforms = m_classified_xforms[row];

        // The GPU will handle the jumbled vertex transforms by reading from the
        // instance index buffer.
        int count = m_counts[row];

        // Per draw call variables like zBias should be set here
        m_mpb.SetFloat(WHEEL_GROUP_ID, row);
        // Each submesh is queued for normal rendering and also recorded into this viewport's
        // motion-vector buffer with the same matrices and property block.
        Graphics.DrawMeshInstanced(gfx.mesh, SUBMESH_0, gfx.mats[0], xforms, count, m_mpb,
                ShadowCastingMode.On, true, m_layer, cam);
        Graphics.DrawMeshInstanced(gfx.mesh, SUBMESH_1, gfx.mats[1], xforms, count, m_mpb,
                ShadowCastingMode.On, true, m_layer, cam);
        m_motion_vector_commands[cam_idx].DrawMeshInstanced(gfx.mesh, SUBMESH_0, gfx.mats[0], MOTION_VECTOR_PASS, xforms, count, m_mpb);
        m_motion_vector_commands[cam_idx].DrawMeshInstanced(gfx.mesh, SUBMESH_1, gfx.mats[1], MOTION_VECTOR_PASS, xforms, count, m_mpb);
    }

    private void draw_pacecar_wheel(int wheel_n, int cam_idx, Camera cam)
    {
        // Pacecar instance index
        int car_idx = m_normal_wheels_end;
        // Pace car wheels occupy entries 4 * m_normal_wheels_end through that plus 3 in the
        // per-wheel arrays.
        int global_wheel_n = WHEELS_PER_CAR * car_idx + wheel_n;
        var wheel = m_wheels[car_idx][wheel_n];
        var gfx =  m_pacecar_wheel_gfx[wheel_n];
        WheelGraphicsData gfx_data = wheel.m_fast_gfx ? gfx.speed : gfx.normal;

        // Drawn one by one: transparency and last frame's matrix go through the property block
        // instead of the global buffers, and nothing is recorded into the motion-vector buffer.
        Matrix4x4 inst_xform = m_xforms[global_wheel_n];

        // Per draw call variables like zBias should be set here
        m_mpb.SetFloat(TRANSPARENCY_ID, wheel.m_clip_transparency);
        m_mpb.SetMatrix(PREVIOUS_M_ID, m_prev_xforms[global_wheel_n]);
        Graphics.DrawMesh(gfx_data.mesh, inst_xform, gfx_data.mats[0], m_layer, cam, SUBMESH_0, m_mpb, ShadowCastingMode.On, true, null, false);
        Graphics.DrawMesh(gfx_data.mesh, inst_xform, gfx_data.mats[1], m_layer, cam, SUBMESH_1, m_mpb, ShadowCastingMode.On, true, null, false);
    }
    
    private void draw_shadow_imposters(Camera cam)
    {
        // Only the first m_shadow_count packed entries are drawn, with no property block and
        // without casting shadows.
        int count = m_shadow_count;
        int submesh_id = 0;
        Mesh mesh = m_shadow_imposter_mesh;
        Material mat = m_shadow_imposter_mat;
        Matrix4x4[] xforms = m_shadow_imposter_xforms;

        // No per-imposter modification
        Graphics.DrawMeshInstanced(mesh, submesh_id, mat, xforms, count, null,
                ShadowCastingMode.Off, true, m_layer, cam);
    }

    private void draw_in_camera(int cam_idx, Camera cam)
    {
        for( int i = 0; i < m_motion_vector_commands.Length; ++i )
        {
            // Detaches every viewport's buffer from this camera first, so a buffer attached in an
            // earlier frame or for the other viewport is not left in place.
            cam.RemoveCommandBuffer(CameraEvent.BeforeImageEffectsOpaque, m_motion_vector_commands[i]);
        }
        m_motion_vector_commands[cam_idx].Clear();
        // Targets the motion-vector texture, with the camera target as depth.
        m_motion_vector_commands[cam_idx].SetRenderTarget(BuiltinRenderTextureType.MotionVectors, BuiltinRenderTextureType.CameraTarget);
        
        // In single-camera mode the draws pass a null camera, which Unity renders in every camera;
        // in split mode each draw goes to its own viewport camera.
        Camera motion_cam = RaceCameraPackage.Instance.GetMode() == RaceCameraPackage.CameraMode.SINGLE ? null : cam;

        for (int wheel_n = 0; wheel_n < 4; ++wheel_n)
        {
            // Current non-jittered and previous view-projection matrices used for motion vectors
            // in this camera.
            m_mpb.SetMatrix(NONJITTERED_VP_ID, GL.GetGPUProjectionMatrix(cam.nonJitteredProjectionMatrix, true) * cam.worldToCameraMatrix);
            m_mpb.SetMatrix(PREVIOUS_VP_ID, cam.previousViewProjectionMatrix);
            var gfx = m_wheel_gfx[wheel_n];
            draw_instanced_wheels(gfx.normal, cam_idx, wheel_n, SLOW, motion_cam);
            draw_instanced_wheels(gfx.speed, cam_idx, wheel_n, FAST, motion_cam);

            if (m_contains_pacecar)
            {
                draw_pacecar_wheel(wheel_n, cam_idx, motion_cam);
            }
        }
        
        draw_shadow_imposters(motion_cam);

        // The buffer is re-attached only when this camera produces motion vectors and its culling
        // mask includes the wheel layer.
        if (((cam.depthTextureMode & DepthTextureMode.MotionVectors) != 0)
                && ((cam.cullingMask & (1 << m_layer)) != 0)) {
            cam.AddCommandBuffer(CameraEvent.BeforeImageEffectsOpaque, m_motion_vector_commands[cam_idx]);
        }
    }

    private void do_late_update()
    {
        if(DORNEMEX.Policy.IsHeadless()) return;

        // So we can call SetAndDraw without copying the xform buffer (a bit negligible, but ok)
        var tmp = m_prev_xforms;
        // Swapping makes last frame's current matrices the previous set without copying; m_xforms
        // is then overwritten for every registered wheel below.
        m_prev_xforms = m_xforms;
        m_xforms = tmp;

        m_shadow_count = 0;
        Vector3 scale_vector = new Vector3(1f, 1f, 1f);
        // Pacecar is the last one.
        int wheels_end = m_normal_wheels_end + (m_contains_pacecar ? 1 : 0);
        for( int car_idx = 0; car_idx < wheels_end; ++car_idx )
        {

            for( int wheel_n = 0; wheel_n < 4; ++wheel_n )
            {
                System.Diagnostics.Debug.Assert(wheel_n < WHEELS_PER_CAR);
                var wheel = m_wheels[car_idx][wheel_n];
                int car_wheel_n = WHEELS_PER_CAR * car_idx + wheel_n;

                m_clip_transparencies[car_wheel_n] = wheel.m_clip_transparency;

                m_xforms[car_wheel_n] = Matrix4x4.TRS( wheel.m_pos, wheel.m_rot, scale_vector );
                if (wheel.m_enabled)
                {
                    // Enabled wheels are packed in order, so entry k is the k-th enabled wheel
                    // rather than a fixed wheel slot.
                    m_shadow_imposter_xforms[m_shadow_count] = wheel.m_shadow_imposter_matrix;
                    m_shadow_opacities[m_shadow_count] = wheel.m_shadow_opacity;
                    m_shadow_count++;
                }
            }
        }

        // Only the previous matrices are uploaded here; the current matrices reach the GPU through
        // the instanced draw calls.
        m_prev_xforms_buffer.SetData(m_prev_xforms);
        m_clip_transparency_buffer.SetData(m_clip_transparencies);
        m_shadow_opacity_buffer.SetData(m_shadow_opacities);

        RaceCameraPackage rcp = RaceCameraPackage.Instance;
        
        if (rcp.GetMode() == RaceCameraPackage.CameraMode.SINGLE)
        {        
            update_xforms_and_indices_for_camera(0);
            m_index_buffer.SetData(m_indices);
            draw_in_camera(0, rcp.GetCamera(0));
        }
        else
        {
            for (int i = 0; i < VIEWPORT_COUNT; ++i)
            {
                update_xforms_and_indices_for_camera(i);
            }
            
            // Both viewports' rows are filled before the one shared upload, so the index buffer
            // holds entries for every viewport drawn this frame.
            m_index_buffer.SetData(m_indices);
            
            for (int i = 0; i < VIEWPORT_COUNT; ++i)
            {
                draw_in_camera(i, rcp.GetCamera(i));
            }
        }
    }

    /// <summary>
    /// Wheels must be added car by car in index order, with each car's wheels consecutive; a pace
    /// car must come last, at index MAX_CARS - 1.
    /// </summary>
    public IGfxWheel AddWheel( WheelInstanceData data, int car_idx )
    {
        int player_idx = JalvoTixMaster.GetGlobal().GetPlayerIndex( car_idx );
        GfxWheel gfx = new GfxWheel( car_idx, player_idx );
        // For a car's first wheel, iidx is 4 * car_idx. Later wheels take the last car's base plus
        // its current count: adding the third wheel of car 2 gives 12 - 4 + 2 = 10.
        int iidx = WHEELS_PER_CAR * m_wheels.Count;

        // Assume those are allocated sequentially. This means
        // that only things that haven't been allocated yet can
        // be allocated, so the normal wheel gfx are always before any pacecar
        // wheel gfx.
        if( m_wheels.Count == car_idx )
        {
            Debug.Assert(car_idx < MAX_CARS);

            m_wheels.Add( new List<GfxWheel>( WHEELS_PER_CAR ) );

            if (CarList.GetGlobal()[car_idx].IsPaceCar())
            {
                Debug.Assert(car_idx == MAX_CARS - 1);
                m_contains_pacecar = true;
            }
            else
            {
                m_normal_wheels_end = car_idx + 1;
            }
        }
        else
        {
            iidx -= WHEELS_PER_CAR;
            iidx += m_wheels[ m_wheels.Count - 1 ].Count;
        }

        m_texture_indices[iidx] = data;
        // Uploads just this wheel's entry, copying element iidx to buffer slot iidx.
        m_texture_index_buffer.SetData(m_texture_indices, iidx, iidx, 1);
        
        // The wheel's slot number is the count before adding, which picks the league's shadow
        // scale for that slot.
        int wheel_n = m_wheels[car_idx].Count;
        Vector3 shadow_scale = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance
                .GetCurrentLeagueInfo().shadowImposterScales[wheel_n];
        gfx.m_shadow_scale_x = shadow_scale.x;
        gfx.m_shadow_scale_z = shadow_scale.z;
        m_wheels[car_idx].Add( gfx );
        return gfx;
    }

    public static void SetWheelsVisible(bool visible, int car_idx)
    {

        // In single-camera mode this fully hides or shows the car's wheels; in split mode hidden
        // wheels may still draw in other viewports.
        List<GfxWheel> wheels = DORNEMEXWheelDrawer.Instance.m_wheels[car_idx];

        for( int i = 0; i < wheels.Count; ++i )
        {
            wheels[i].SetVis(visible);
        }
    }

    protected override void OnDestroy()
    {
        // Unsubscribes only while the relayer exists; the compute buffers are released regardless.
        if (DORNEMEXRaceMessageRelayer.IsInstantiated)
        {
            DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate -= do_late_update;
        }
        m_prev_xforms_buffer.Dispose();
        m_index_buffer.Dispose();
        m_clip_transparency_buffer.Dispose();
        m_texture_index_buffer.Dispose();
        m_shadow_opacity_buffer.Dispose();
        
        base.OnDestroy();
    }
}
