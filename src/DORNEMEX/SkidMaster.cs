/*
 * Draws tire skid marks through one of two ISkidMaster back ends. CreateSkidMaster picks the
 * native path when the platform renderer returns a non-zero render event callback, and the managed
 * Unity path otherwise. Callers run Initialize first, then AddCar once per car, then UpdateSkids
 * each frame. Replay status, restart and new race mode events clear the marks, and replay shuttle
 * only stops or idles them. UnitySkidMaster keeps road, grass and dirt controllers for each wheel,
 * chooses each frame which of them lays a mark, and draws them on late update. NativeSkidMaster
 * hands material settings once, and car and wheel state every frame, to the native Render library.
 */
using DORNEMEX.TrackSupport;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX {

public class SkidMaster {
    /// <summary>
    /// Added to every surface's configured skidWidth in both back ends.
    /// </summary>
    const float EXTRA_SKID_WIDTH = 0.15f;

    public static ISkidMaster CreateSkidMaster() {
        IPlatformRenderer renderer = PlatformProxy.platformFeatures.GetRenderer();
        IntPtr render_event_ptr = renderer.GetRenderEventCallback();
        if( render_event_ptr == IntPtr.Zero ) {
            return new UnitySkidMaster();
        } else {
            return new NativeSkidMaster();
        }
    }

    class UnitySkidMaster : ISkidMaster {
        const int WHEEL_CNT = 4;
        /// <summary>
        /// Dirt marks appear only when skid_amount is above 0.25 and the wheel touches terrain.
        /// </summary>
        const float DIRT_SHOULD_SKID_AMT = 0.25f;

        class WheelSkidControllers {
            public DORNEMEXSkidController road;
            public DORNEMEXSkidController grass;
            public DORNEMEXSkidController dirt;
        }

        DORNEMEXPhysXProvider m_px;
        TireSkidSettings m_skid_settings;
        int m_car_count;
        /// <summary>
        /// One flat list with four entries per car, indexed WHEEL_CNT*car_idx + wheel: car 0 uses
        /// 0-3 and car 1 uses 4-7. AddCar appends to it.
        /// </summary>
        List< WheelSkidControllers > m_skid_controllers;
        /// <summary>
        /// Scratch array refilled for each car in turn, so the four wheels can be walked by index.
        /// </summary>
        PhysType.LWheelPacket[] m_wp;

        static DORNEMEXSkidController make_skid_controller( SkidSurfaceSettings settings ) {
            return new DORNEMEXSkidController( settings.material, settings.skidWidth + EXTRA_SKID_WIDTH );
        }

        static Vector3 get_skid_point( Vector3 contact, Vector3 normal ) {
            // Moves the mark point 0.0254 along the normal, e.g. contact (0,0,0) with normal
            // (0,1,0) gives (0,0.0254,0).
            return contact + normal * 0.0254f;
        }

        void update_skid_for_single_car( int car_idx ) {
            PhysType.LCarPacket cp = m_px.GetCarPacket( car_idx );
            // When bit 6 of status_flags is set, every controller of this wheel ends its current
            // mark before this frame's update; the native path sends the same bit as TELEPORTED.
            bool stopped = (cp.status_flags & (1 << 6)) != 0;
            // Fills in lf, rf, lr, rr order, so indices 2 and 3 are the rear wheels tested by
            // rear_tire.
            m_wp[0] = cp.wheel_lf;
            m_wp[1] = cp.wheel_rf;
            m_wp[2] = cp.wheel_lr;
            m_wp[3] = cp.wheel_rr;

            Vector3 car_up = m_px.GetCarTransform( car_idx ).up;
            for( int i=0; i<WHEEL_CNT; ++i ) {
                // Without terrain contact, the car's up vector stands in for the normal.
                bool on_ground = (m_wp[i].wheel_flags & PhysType.LWheelFlags.kTouchingTerrain) != 0;
                Vector3 contact_point = m_wp[i].contact_point.Convert();
                Vector3 normal = on_ground ? m_wp[i].contact_normal.Convert() : car_up;
                Vector3 skid_point = get_skid_point( contact_point, normal );

                // For example, car 2 wheel 3 maps to entry 11.
                int skid_idx = WHEEL_CNT*car_idx + i;
                DORNEMEXSkidController dirt_sc = m_skid_controllers[skid_idx].dirt;
                DORNEMEXSkidController road_sc = m_skid_controllers[skid_idx].road;
                DORNEMEXSkidController grass_sc = m_skid_controllers[skid_idx].grass; 

                if( stopped ) {
                    if( dirt_sc != null ) { dirt_sc.StopSkidding(); }
                    if( road_sc != null ) { road_sc.StopSkidding(); }
                    if( grass_sc != null ) { grass_sc.StopSkidding(); }
                }

                // Every controller gets an UpdateSkid call each frame, and the flag passed decides
                // whether it lays a mark. On dirt, road and grass get false.
                if( m_wp[i].surface == PhysType.SurfaceType.TERRAIN_TRACK_DIRT ) {
                    road_sc.UpdateSkid( false, 0f, skid_point, normal ); 
                    grass_sc.UpdateSkid( false, 0f, skid_point, normal ); 

                    // For example, a skid_amount of 0.3 on the ground lays dirt, while 0.2 does
                    // not.
                    bool on_dirt = on_ground && m_wp[i].skid_amount > DIRT_SHOULD_SKID_AMT;
                    dirt_sc.UpdateSkid( on_dirt, m_wp[i].skid_amount, skid_point, normal );
                } else {
                    dirt_sc.UpdateSkid( false, 0f, skid_point, normal );

                    // The skid flag gives road marks on any wheel.
                    bool front_skid = on_ground && ((m_wp[i].wheel_flags & PhysType.LWheelFlags.kSkidding) != 0);
                    float wheel_speed = m_wp[i].speed;
                    bool rear_tire = i >= 2;
                    // Grass marks need a rear wheel that is on grass, touching terrain and has a
                    // speed above 75 or below -22. A rear wheel on grass at 80 lays a mark; at 50
                    // it does not.
                    bool speed_skid = (wheel_speed > 75f) || (wheel_speed < -22f);
                    bool on_grass = m_wp[i].surface == PhysType.SurfaceType.TERRAIN_PENALTY_GRASS;
                    bool rear_skid = on_grass && on_ground && rear_tire && speed_skid;
                    
                    // The road controller follows the skid flag on every non-dirt surface, so a
                    // skidding wheel on grass can lay road and grass marks together.
                    road_sc.UpdateSkid( front_skid, m_wp[i].skid_amount, skid_point, normal );
                    grass_sc.UpdateSkid( rear_skid, m_wp[i].skid_amount, skid_point, normal );
                }
            }
        }

        void reset_all() {
            for( int i=0; i<m_skid_controllers.Count; ++i ) {
                m_skid_controllers[i].road.Reset();
                m_skid_controllers[i].grass.Reset();
                m_skid_controllers[i].dirt.Reset();
            }
        }

        /// <summary>
        /// Ends the current marks but keeps the ones already laid, whereas reset_all wipes them;
        /// shuttle and disallowed skids use this one.
        /// </summary>
        void stop_all() {
            for( int i=0; i<m_skid_controllers.Count; ++i ) {
                m_skid_controllers[i].road.StopSkidding();
                m_skid_controllers[i].grass.StopSkidding();
                m_skid_controllers[i].dirt.StopSkidding();
            }
        }

        void notify_replay_status( DORNEMEXReplayController.Mode mode ) {
            reset_all();
        }

        void notify_replay_restarted() {
            reset_all();
        }

        /// <summary>
        /// The shuttle step dt is not used.
        /// </summary>
        void notify_replay_shuttle( float dt ) {
            stop_all();
        }

        void notify_new_race_mode( PhysType.RaceMode rm ) {
            reset_all();
        }

        /// <summary>
        /// Runs on every late update from Initialize to Destroy, including frames where skids are
        /// not allowed, so old marks stay visible.
        /// </summary>
        void draw_skids() {
            for( int i=0; i<m_skid_controllers.Count; ++i ) {
                m_skid_controllers[i].road.DrawSkids();
                m_skid_controllers[i].grass.DrawSkids();
                m_skid_controllers[i].dirt.DrawSkids();
            }
        }

        /// <summary>
        /// Must run before AddCar, which reads m_skid_settings and appends to m_skid_controllers.
        /// </summary>
        void ISkidMaster.Initialize( TireSkidSettings settings ) {
            m_px = DORNEMEXPhysXProvider.GetGlobal();
            m_skid_settings = settings;
            m_car_count = 0;
            m_skid_controllers = new List< WheelSkidControllers >();
            m_wp = new PhysType.LWheelPacket[ WHEEL_CNT ];

            DORNEMEXReplayController replay = DORNEMEXReplayController.GetGlobal();
            replay.StatusListener += notify_replay_status;
            replay.PlaybackRestartedListener += notify_replay_restarted;
            replay.ShuttleListener += notify_replay_shuttle;

            JalvoTixMaster game_master = JalvoTixMaster.GetGlobal();
            game_master.RestartNewRaceModeEvent += notify_new_race_mode;

            DORNEMEXRaceMessageRelayer relayer = DORNEMEXRaceMessageRelayer.Instance;
            relayer.e_OnLateUpdate += draw_skids;
        }

        /// <summary>
        /// The index argument is not used, and UpdateSkids walks cars 0 to m_car_count-1. Each call
        /// appends four wheels' controllers.
        /// </summary>
        void ISkidMaster.AddCar( int car_idx ) {
            ++m_car_count;

            for( int i=0; i<WHEEL_CNT; ++i ) {
                WheelSkidControllers wc = new WheelSkidControllers();
                wc.road = make_skid_controller( m_skid_settings.road );
                wc.grass = make_skid_controller( m_skid_settings.grass );
                wc.dirt = make_skid_controller( m_skid_settings.dirt );
                m_skid_controllers.Add( wc );
            }
        }

        /// <summary>
        /// When skids are not allowed, no wheel is updated and all current marks are ended.
        /// </summary>
        void ISkidMaster.UpdateSkids() {
            if( m_px.AreSkidsAllowed() ) {
                for( int i = 0; i < m_car_count; ++i ) {
                    update_skid_for_single_car( i );
                }
            } else {
                stop_all();
            }
        }

        /// <summary>
        /// Removes the handlers before destroying the controllers, so no callback reaches a
        /// destroyed controller.
        /// </summary>
        void ISkidMaster.Destroy() {
            DORNEMEXReplayController replay = DORNEMEXReplayController.GetGlobal();
            replay.StatusListener -= notify_replay_status;
            replay.PlaybackRestartedListener -= notify_replay_restarted;
            replay.ShuttleListener -= notify_replay_shuttle;

            JalvoTixMaster game_master = JalvoTixMaster.GetGlobal();
            game_master.RestartNewRaceModeEvent -= notify_new_race_mode;

            DORNEMEXRaceMessageRelayer relayer = DORNEMEXRaceMessageRelayer.Instance;
            relayer.e_OnLateUpdate -= draw_skids;

            for( int i=0; i<m_skid_controllers.Count; ++i ) {
                m_skid_controllers[i].road.Destroy();
                m_skid_controllers[i].grass.Destroy();
                m_skid_controllers[i].dirt.Destroy();
            }
        }
    };

    [System.Security.SuppressUnmanagedCodeSecurity]
    class NativeSkidMaster : ISkidMaster {
        /// <summary>
        /// Shader property IDs looked up once and used to read each skid material's textures and
        /// values.
        /// </summary>
        static readonly int ID_MainTex = Shader.PropertyToID( "_MainTex" );
        static readonly int ID_BumpMap = Shader.PropertyToID( "_BumpMap" );
        static readonly int ID_SpecTex = Shader.PropertyToID( "_SpecTex" );
        static readonly int ID_Color = Shader.PropertyToID( "_Color" );
        static readonly int ID_Metal = Shader.PropertyToID( "_Metal" );
        static readonly int ID_Specularity = Shader.PropertyToID( "_Specularity" );
        static readonly int ID_Roughness = Shader.PropertyToID( "_Roughness" );
        static readonly int ID_Occlusion = Shader.PropertyToID( "_Occlusion" );
        static readonly int ID_BumpScale = Shader.PropertyToID( "_BumpScale" );

        /// <summary>
        /// Native entry points. The structs go in by ref with sequential layout, so their field
        /// order and types must match what the Render library reads.
        /// </summary>
        [DllImport("Render")]
        static extern void SetCarInfo( int car_index, ref CarInfo info );
        [DllImport("Render")]
        static extern void SetWheelInfo( int wheel_index, ref WheelInfo info );
        [DllImport("Render")]
        static extern void SetSkidSettings( int skid_type, ref SkidSettings settings );
        [DllImport("Render")]
        static extern void IdleSkids();
        [DllImport("Render")]
        static extern void ClearSkids();
        [DllImport("Render")]
        static extern void UpdateSkids( float dt );

        enum CarFlags {
            ACTIVE = 1,
            TELEPORTED = 2
        };

        struct CarInfo {
            public int flags;
            public Vector3 up;
        }
    
        struct SkidSettings {
	        public IntPtr albedo_map;
	        public IntPtr normal_map;
	        public IntPtr material_map;
	        public Vector4 texture_st;
	        public Vector4 color;
	        public float metal;
	        public float specularity;
	        public float roughness;
	        public float occlusion;
	        public float bump_scale;	
            public float skid_width;
        }

        enum SkidType {
	        DIRT = 0,
	        GRASS = 1,
	        ASPHALT = 2,
	        MAX = 3
        };

        /// <summary>
        /// The values 1 to 3 name the surface as a whole value (3 equals 1|2), while 4 and 8 are
        /// separate bits ORed on top.
        /// </summary>
        enum WheelFlags {
	        TERRAIN_DIRT = 1,
	        TERRAIN_GRASS = 2,
	        TERRAIN_ASPHALT = 3,
	        ON_GROUND = 4,
	        SKIDDING = 8
        };

        struct WheelInfo {
            public int flags;
            public Vector3 contact_point;
            public Vector3 contact_normal;
		    public float skid_amount;
        }

        DORNEMEXPhysXProvider m_px;
        int m_car_count;

        static IntPtr get_native_texture( Material mat, int id ) {
            Texture t = mat.GetTexture( id );
            // A Unity Object tests false when null or destroyed, and then IntPtr.Zero is sent.
            if( t ) {
                return t.GetNativeTexturePtr();
            } else {
                return IntPtr.Zero;
            }
        }

        static SkidSettings convert_skid_settings( SkidSurfaceSettings settings ) {
            Material mat = settings.material;
            SkidSettings s;
            s.albedo_map = get_native_texture( mat, ID_MainTex );
		    s.normal_map = get_native_texture( mat, ID_BumpMap );
		    s.material_map = get_native_texture( mat, ID_SpecTex );
		    Vector2 scale = mat.mainTextureScale;
		    Vector2 offset = mat.mainTextureOffset;
		    // Packs the texture scale into xy and the offset into zw.
		    s.texture_st = new Vector4( scale.x, scale.y, offset.x, offset.y );
		    s.color = (Vector4)mat.GetColor( ID_Color );
		    s.metal = mat.GetFloat( ID_Metal );
		    s.specularity = mat.GetFloat( ID_Specularity );
		    s.roughness = mat.GetFloat( ID_Roughness );
		    s.occlusion = mat.GetFloat( ID_Occlusion );
		    s.bump_scale = mat.GetFloat( ID_BumpScale );
            s.skid_width = settings.skidWidth + EXTRA_SKID_WIDTH;
            return s;
        }

        static void set_skid_settings( SkidType type, SkidSurfaceSettings settings ) {
            SkidSettings cs = convert_skid_settings( settings );
            SetSkidSettings( (int)type, ref cs );
        }

        void notify_replay_status( DORNEMEXReplayController.Mode mode ) {
            ClearSkids();
        }

        void notify_replay_restarted() {
            ClearSkids();
        }

        void notify_replay_shuttle( float dt ) {
            IdleSkids();
        }

        void notify_new_race_mode( PhysType.RaceMode rm ) {
            ClearSkids();
        }

        void update_single_wheel( int wheel_idx, PhysType.LWheelPacket wp ) {
            bool on_ground = (wp.wheel_flags & PhysType.LWheelFlags.kTouchingTerrain) != 0;
            // Unlike the managed path, this flag is sent whether or not the wheel is on the
            // ground; ON_GROUND carries that state separately.
            bool front_skid = (wp.wheel_flags & PhysType.LWheelFlags.kSkidding) != 0;

            WheelInfo wi;

            // Any surface other than grass or asphalt, dirt included, is sent as TERRAIN_DIRT.
            switch( wp.surface ) {
                case PhysType.SurfaceType.TERRAIN_PENALTY_GRASS: wi.flags = (int)WheelFlags.TERRAIN_GRASS; break;
                case PhysType.SurfaceType.TERRAIN_TRACK_ASPHALT: wi.flags = (int)WheelFlags.TERRAIN_ASPHALT; break;
                default: wi.flags = (int)WheelFlags.TERRAIN_DIRT; break;
            }

            // For example, asphalt, on the ground and skidding gives 3|4|8 = 15.
            if( on_ground ) {
                wi.flags |= (int)WheelFlags.ON_GROUND;
            }

            if( front_skid ) {
                wi.flags |= (int)WheelFlags.SKIDDING;
            }

            wi.contact_point = wp.contact_point.Convert();
            // Sends the raw contact normal even off the ground; the car's up vector goes
            // separately through SetCarInfo.
            wi.contact_normal = wp.contact_normal.Convert();
            wi.skid_amount = wp.skid_amount;

            SetWheelInfo( wheel_idx, ref wi );
        }

        void update_cars() {
            int i;
            PhysType.LCarPacket cp;
            Transform trans;
            // One struct is reused for every car, so flags is set again on each pass.
            CarInfo ci = new CarInfo();
            for( i = 0; i < m_car_count; ++i ) {
                cp = m_px.GetCarPacket( i );
                trans = m_px.GetCarTransform( i );

                ci.flags = 0;
                if( m_px.IsCarEnabled( i ) ) {
                    // A disabled car gets 0 here and can still pick up TELEPORTED below.
                    ci.flags = (int)CarFlags.ACTIVE; 
                }

                bool stopped = (cp.status_flags & (1 << 6)) != 0;
                if( stopped ) {
                    ci.flags |= (int)CarFlags.TELEPORTED;
                }

                ci.up = trans.up;            
                SetCarInfo( i, ref ci );

                // wheels
                update_single_wheel( 4*i, cp.wheel_lf );
                // Wheel slots are 4*i to 4*i+3, e.g. car 1 fills 4 to 7, the same layout as the
                // managed list.
                update_single_wheel( 4*i+1, cp.wheel_rf );
                update_single_wheel( 4*i+2, cp.wheel_lr );
                update_single_wheel( 4*i+3, cp.wheel_rr );
            }
        }
        
        void ISkidMaster.Initialize( TireSkidSettings settings ) {
            m_px = DORNEMEXPhysXProvider.GetGlobal();
            m_car_count = 0;
        
            // Sent once; the road settings go to the ASPHALT slot.
            set_skid_settings( SkidType.DIRT, settings.dirt );
            set_skid_settings( SkidType.GRASS, settings.grass );
            set_skid_settings( SkidType.ASPHALT, settings.road );

            DORNEMEXReplayController replay = DORNEMEXReplayController.GetGlobal();
            replay.StatusListener += notify_replay_status;
            replay.PlaybackRestartedListener += notify_replay_restarted;
            replay.ShuttleListener += notify_replay_shuttle;

            JalvoTixMaster game_master = JalvoTixMaster.GetGlobal();
            game_master.RestartNewRaceModeEvent += notify_new_race_mode;
        }

        /// <summary>
        /// Only the count matters to the native path; the index is not used.
        /// </summary>
        void ISkidMaster.AddCar( int car_idx ) {
            ++m_car_count;
        }

        void ISkidMaster.UpdateSkids() {
            // Car and wheel state is sent every frame, but the native mark update runs only when
            // skids are allowed.
            update_cars();

            if( m_px.AreSkidsAllowed() ) {
                UpdateSkids( Time.deltaTime );
            }
        }

        void ISkidMaster.Destroy() {

        }
    };
}

}
