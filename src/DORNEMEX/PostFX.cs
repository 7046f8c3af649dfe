/*
 * Drives a camera's post-processing through two command buffers that are rebuilt every frame.
 * OnPreCull records ambient occlusion and fog into a buffer attached at BeforeImageEffectsOpaque.
 * OnRenderImage records the dynamic-object mask, temporal antialiasing, depth of field and motion
 * blur, then executes the buffer with one final full-screen draw. Each effect is a nested class
 * that reads its own section of the live settings. The effects hand the current colour target
 * forward through a shared PostFXContext, whose two alternating temporaries let a pass write
 * somewhere other than what it reads. Bloom, color grading and the lookup-table effect end by
 * setting textures, values and keywords on the final-pass material.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using DORNEMEX.TrackSupport;

namespace DORNEMEX
{
	//
	// The post-fx manager.
	//
	// Add this as a component to the main camera. In the Unity editor you can have
	// a specific profile asset selected. You can also turn off postfx entirely using
	// this component.
	//
	[RequireComponent( typeof( Camera ) )]
	public class PostFX : MonoBehaviour
	{
		/// <summary>
		/// Runs do_initialize once per component. Awake calls it, and other code may call it
		/// earlier so that m_camera, the command buffers and the effects exist before use. The flag
		/// is set only after do_initialize returns, so an exception inside it leaves the flag false
		/// and the next call tries again.
		/// </summary>
		public void EnsureInitialized()
		{
			if( !m_initialized ) {
				do_initialize();
				m_initialized = true;
			}
		}

		public bool HasProfile()
		{
			return m_profile != null;
		}

		/// <summary>
		/// Writes the Clone() result of the live settings into the profile asset. Does nothing when
		/// no profile is assigned.
		/// </summary>
		public void CopySettingsToProfile()
		{
			if( m_profile != null ) {
				m_profile.settings = m_settings.Clone();
			}
		}

		/// <summary>
		/// Replaces the live settings with the Clone() result of the profile's settings.
		/// do_initialize calls this, so with a profile assigned the serialized m_settings are
		/// overwritten at startup; without one they stay as serialized.
		/// </summary>
		public void RefreshSettingsFromProfile()
		{
			if( m_profile != null ) {
				m_settings = m_profile.settings.Clone();
			}
		}

		/// <summary>
		/// Returns the live settings object itself, not a Clone(). OnPreCull and OnRenderImage read
		/// this same object every frame, so changes made through the returned reference show up on
		/// the next rendered frame.
		/// </summary>
		public PostFXSettings GetSettings()
		{
			return m_settings;
		}

		/// <summary>
		/// Stores the Clone() result instead of the argument. A null argument throws a
		/// NullReferenceException at the Clone call and leaves m_settings unchanged.
		/// </summary>
		public void SetSettings( PostFXSettings settings )
		{
			m_settings = settings.Clone();
		}

		/// <summary>
		/// Only sets a flag in the antialiasing, depth-of-field and motion blur effects; each acts
		/// on it during its next RecordCommands. TAA and the CoC filter then start from the current
		/// frame instead of blending with stored history, and motion blur skips one frame. SSAO,
		/// fog and bloom keep no history and are not touched.
		/// </summary>
		public void ResetTemporalEffects()
		{
			// Discard temporal state for all effects.
			m_antialiasing.ResetTemporal();
			m_depth_of_field.ResetTemporal();
			m_motion_blur.ResetTemporal();
		}

		// If TAA is enabled and active, returns the antialiased output of the last frame.
		// Otherwise, returns null.
		public RenderTexture GetPreviousFrame()
		{
			// Only the settings flag is checked here. GetMippedColorHistory still returns null on
			// a frame where the mipped history was just created, resized or recreated, or a reset
			// is pending. Otherwise it returns the half-size power-of-two copy with mips that the
			// last TAA pass filled.
			if( m_settings.antialiasing.enabled ) {
				return m_antialiasing.GetMippedColorHistory( m_camera.pixelWidth, m_camera.pixelHeight );
			} else {
				return null;
			}
		}

		/// <summary>
		/// The index is copied into the context at the next OnPreCull. The native SSAO path passes
		/// it to the plugin twice: as the viewport for SetOpaqueFXParams and as the data of the
		/// plugin event.
		/// </summary>
		public void SetViewport( int viewport )
		{
			m_viewport_index = viewport;
		}

		// Configuration

		[SerializeField] private PostFXResources m_resources;
		/// <summary>
		/// Optional asset. When set, do_initialize loads m_settings from it and
		/// CopySettingsToProfile writes them back.
		/// </summary>
		[SerializeField] private PostFXProfile m_profile;
		/// <summary>
		/// Live settings. Every per-frame method reads its enabled flags and values from here.
		/// </summary>
		[SerializeField] private PostFXSettings m_settings;
		
		bool m_initialized = false;
		int m_viewport_index = 0;
		// Native callback to drive SSAO.
		IntPtr m_native_callback = IntPtr.Zero;

		/// <summary>
		/// With this set and a JalvoTixMaster found, four fog values ramp from their start values;
		/// with it cleared, the regular fog settings are used directly.
		/// </summary>
		[SerializeField] bool m_enableFogRamp = true;

		/// <summary>
		/// Half-float RGBA, used for intermediate passes, TAA history and the DoF blur buffers, so
		/// colour values above 1 are kept until the final pass.
		/// </summary>
		private const RenderTextureFormat DEFAULT_HDR_FORMAT = RenderTextureFormat.ARGBHalf;

		//
		// State passed to functions recording command buffers.
		// This manages intermediate temporary textures as well.
		// When we no longer need an intermediate texture, it is possible
		// to just pass the destination render target as our target,
		// eliminating the need for an extra copy.
		//
		private class PostFXContext
		{
			// The camera this context was constructed with.
			public Camera camera;
			// Cache the transform of camera. As of this writing,
			// we see a HW breakpoint exception trying to access Camera.transform
			// thousands of times per frame.
			public Transform cam_xform;

			// The dimensions of the render target prior to construction
			// of this context.
			public int width;
			public int height;

			// True if and only if temporal antialiasing is active this frame.
			public bool taaActive;

			// Camera projection jitter for TAA.
			// If TAA is not active, these values are both 0.
			public Vector2 taaJitter;

			// Blending factor between stationary and dynamic samples.
			public float taaMotionBlending;

			// A texture storing dynamicity along the alpha channel.
			// More dynamic = closer to 1.0, more static = closer to 0.0f.
			// Currently half resolution. This is used by the antialiasing effect
			// to evaluate how much static and dynamic samples should be blended.
			public RenderTexture dynamicMask;

			// The material used to perfom the final pass blend.
			// Effects may add extra shader stages to it.
			public Material finalPassMaterial;

			// Native plugin callback.
			public IntPtr callback;

			// Current viewport index.
			public int viewport;

			/// <summary>
			/// The colour target the next pass should read or draw on. It is CameraTarget during
			/// OnPreCull, then src in OnRenderImage, then TAA's write history or an intermediate
			/// temporary as passes replace it.
			/// </summary>
			public RenderTargetIdentifier GetTarget()
			{
				return m_target;
			}

			/// <summary>
			/// Switches to an externally owned target. If the current target is one of this
			/// context's temporaries, its release is recorded into cmds first, because nothing else
			/// tracks it. A temporary that is still current when OnRenderImage ends is therefore
			/// released by the next OnPreCull call, inside the opaque buffer.
			/// </summary>
			public void ReplaceTarget( CommandBuffer cmds, RenderTargetIdentifier target )
			{
				if( m_target_is_temporary ) {
					cmds.ReleaseTemporaryRT( m_temp_target );
					m_target_is_temporary = false;
				}
				m_target = target;
			}

			/// <summary>
			/// Sets src to the current target and records allocation of dst at the context's full
			/// width and height in the HDR format. The caller draws src into dst and must then call
			/// EndIntermediatePass with the same pair.
			/// </summary>
			public void BeginIntermediatePass( CommandBuffer cmds, out RenderTargetIdentifier src, out int dst )
			{
				src = m_target;
				var format = DEFAULT_HDR_FORMAT;
				var descriptor = new RenderTextureDescriptor( width, height, format, 0, 1 )
				{
					autoGenerateMips = false,
					useMipMap        = false,
					dimension        = TextureDimension.Tex2D,
					volumeDepth      = 1,
					msaaSamples      = 1,
					enableRandomWrite = false,
					sRGB             = false
				};

				// The index points at the name that is not the current temporary, so dst never
				// aliases a temporary src it is reading. EndIntermediatePass flips the index.
				dst = INTERMEDIATE_NAMES[ m_temp_name_idx ];
				cmds.GetTemporaryRT( dst, descriptor, FilterMode.Bilinear );
			}

			/// <summary>
			/// Makes dst the current target and releases the temporary it replaces; src is not
			/// used. Trace with depth of field then motion blur: DoF gets _IntermediateRT0, and its
			/// end keeps RT0 and flips the index to 1. Motion blur reads RT0 into _IntermediateRT1;
			/// its end releases RT0, sets RT1 as target and sets the index back to 0.
			/// </summary>
			public void EndIntermediatePass( CommandBuffer cmds, RenderTargetIdentifier src, int dst )
			{
				if( m_target_is_temporary ) {
					cmds.ReleaseTemporaryRT( m_temp_target );
				}
				m_temp_target = dst;
				m_target = dst;
				m_target_is_temporary = true;

				// The & 1 keeps the index at 0 or 1.
				m_temp_name_idx = ( m_temp_name_idx + 1 ) & 1;
			}

			/// <summary>
			/// Two names are enough because only one intermediate is current as the target while
			/// the next is being written.
			/// </summary>
			static readonly int[] INTERMEDIATE_NAMES = new int[] {
				Shader.PropertyToID( "_IntermediateRT0" ),
				Shader.PropertyToID( "_IntermediateRT1" )
			};

			/// <summary>
			/// True when m_target is m_temp_target, which this context must release.
			/// </summary>
			bool m_target_is_temporary;
			RenderTargetIdentifier m_target;
			int m_temp_target;
			int m_temp_name_idx = 0;
		}

		//
		// Fog post-fx.
		//
		class FogEffect
		{
			/// <summary>
			/// Creates the fog material and hooks race-mode changes. When no global JalvoTixMaster
			/// exists yet, cb_init waits for the relayer's start event. Until then m_gm is null and
			/// compute_fog_amount returns the fixed settings.
			/// </summary>
			public FogEffect( PostFXResources resources )
			{
				m_frustum_corners = new Vector4[ 3 ];

				m_mat = new Material( resources.fogShader );

				// Subscribe now if the game master exists, otherwise once the race starts.
				if( JalvoTixMaster.TryGlobal() != null ) {
					cb_init( );
				} else {
					DORNEMEXRaceMessageRelayer.Instance.e_OnStart += cb_init;
				}
			}

			/// <summary>
			/// Caches the global master and subscribes to its race-mode restarts. m_is_race stays
			/// false until the first such event, which selects the 60-second ramp.
			/// </summary>
			private void cb_init( )
			{
				m_gm = JalvoTixMaster.GetGlobal();
				m_gm.RestartNewRaceModeEvent += cb_new_race_mode;
			}

			public void Release()
			{
				destroy_if_exists( ref m_mat );
			}

			/// <summary>
			/// Only RM_RACE counts as a race; every other mode gets the longer ramp.
			/// </summary>
			void cb_new_race_mode( PhysType.RaceMode rm )
			{
				m_is_race = rm == PhysType.RaceMode.RM_RACE;
			}

			/// <summary>
			/// The four fog values that ramp over time; the other FogSettings fields are used as
			/// set.
			/// </summary>
			private struct FogAmount
			{
				public float heightDensity;
				public float distanceDensity;
				public float maxHeightFog;
				public float maxDistanceFog;
			}

			/// <summary>
			/// Returns the regular values when there is no master or ramping is off. Otherwise the
			/// factor is (physics tick - 600) / (60 * ramp seconds), clamped to 0..1, and the start
			/// values are blended toward the regular ones. In a race, tick 1350 gives 750 / 1500 =
			/// 0.5, halfway. Any tick up to 600 gives 0, so the start values hold, and from tick
			/// 2100 on the regular values apply.
			/// </summary>
			private FogAmount compute_fog_amount( FogSettings fog, bool ramp )
			{
				FogAmount fa;

				if( m_gm == null || !ramp )
				{
					fa = new FogAmount();
					fa.heightDensity = fog.heightDensity;
					fa.distanceDensity = fog.distanceDensity;
					fa.maxHeightFog = fog.maxHeightFog;
					fa.maxDistanceFog = fog.maxDistanceFog;
					return fa;
				}

				//
				// Start of race idea.
				// At the start of the race the fog uses the start values from the
				// settings. After a short delay it ramps linearly to the regular
				// settings over 25 seconds in a race (60 seconds otherwise).
				//
				float seconds = m_is_race ? 25 : 60;
				int ticks = m_gm.GetPhysicsPacket().gameinfo.tick - 600 /* Let traffic catch up. */;
				// 60 * seconds is a float, so this is float division. The negative results before
				// tick 600 are clamped to 0 below.
				float ticks2sec = ticks  / (60 * seconds);

				ticks2sec = Mathf.Clamp01(ticks2sec);

				// The factor is already clamped, so LerpUnclamped stays between the start and
				// regular values.
				fa.heightDensity = Mathf.LerpUnclamped(fog.startHeightDensity, fog.heightDensity, ticks2sec);
				fa.distanceDensity = Mathf.LerpUnclamped(fog.startDistanceDensity, fog.distanceDensity, ticks2sec);
				fa.maxHeightFog = Mathf.LerpUnclamped(fog.startMaxHeightFog, fog.maxHeightFog, ticks2sec);
				fa.maxDistanceFog = Mathf.LerpUnclamped(fog.startMaxDistanceFog, fog.maxDistanceFog, ticks2sec);

				return fa;
			}

			/// <summary>
			/// Sets the fog material and global shader values immediately, at recording time. It
			/// then records a three-vertex procedural draw of pass 0 onto the context's current
			/// target, which is CameraTarget in OnPreCull. With fog disabled nothing is recorded
			/// and the previous frame's globals stay in place.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, FogSettings fog, bool ramp )
            {
				if( !fog.enabled ) {
					return;
				}

                cmds.BeginSample( "Fog" );

				Camera cam = ctx.camera;
				Transform cam_xform = ctx.cam_xform;
				float cam_far = cam.farClipPlane;

                // The far plane's half extents are far * tan(vfov / 2) vertically and that times
                // aspect horizontally. For far 1000, a 60° vfov and aspect 16/9 this gives about
                // 577 up and 1026 right.
                float tan_half_vfov = PostFX.calculate_tan_half_vfov( cam );
				float aspect = cam.aspect;

				// Corners of far frustum in world space.
				Vector4 center = cam_xform.forward * cam_far;
				Vector4 up = cam_xform.up * ( cam_far * tan_half_vfov );
				Vector4 right = cam_xform.right * ( cam_far * tan_half_vfov * aspect );

				// The corners sit at (-1,-3), (-1,1) and (3,1) in units of those half extents.
				// That triangle encloses the whole far-plane rectangle from (-1,-1) to (1,1).
				m_frustum_corners[ 0 ] = center - 3.0f*up - right;
				m_frustum_corners[ 1 ] = center +      up - right;
				m_frustum_corners[ 2 ] = center +      up + 3.0f*right;

				Vector3 cam_pos = cam_xform.position;

				m_mat.SetVector( ID_CameraWS, cam_pos );
				m_mat.SetVectorArray( ID_FrustumCornersWS, m_frustum_corners );

				// Actual fog parameters we'll be using in the shader.
				float cam_height = cam_pos.y - fog.height;

				// Scene-nominated fog params.
                FogMode scene_fog_mode = RenderSettings.fogMode;
                float fog_density = RenderSettings.fogDensity;
                float fog_start = RenderSettings.fogStartDistance;
                float fog_end = RenderSettings.fogEndDistance;

                // Packing z = -1 / (end - start) and w = end / (end - start) gives the linear fog
                // factor (end - d) / (end - start) as d * z + w. For start 10 and end 110, z =
                // -0.01 and w = 1.1, so d = 60 gives 0.5. When start and end are within 0.0001,
                // inv_diff is 0 and both terms are 0.
                float diff = fog_end - fog_start;
                float inv_diff = Mathf.Abs( diff ) > 0.0001f ? 1.0f / diff : 0.0f;

				// Ramped or fixed values, as chosen by compute_fog_amount.
				FogAmount fa = compute_fog_amount(fog, ramp);

				Vector4 height_fog_params;
				height_fog_params.x = fog.height;
				height_fog_params.y = cam_height;
				height_fog_params.z = fa.maxHeightFog;
				height_fog_params.w = 0.5f * fa.heightDensity;

				Vector4 distance_fog_params;
				// Negative start distances are clamped to 0.
				distance_fog_params.x = Mathf.Max( fog.startDistance, 0.0f );
				distance_fog_params.y = fa.distanceDensity;
				distance_fog_params.z = fa.maxDistanceFog;
				distance_fog_params.w = fog.maxTotalFog;

                const float inv_sqrt_ln2 = 1.2011224f;
                const float log2e = 1.442695f;

				Vector4 scene_fog_params;
				// x and y carry the scene fog density scaled by each constant above. The scene fog
				// mode is passed alongside as an int.
				scene_fog_params.x = fog_density * inv_sqrt_ln2;
				scene_fog_params.y = fog_density * log2e;
				scene_fog_params.z = -inv_diff;
				scene_fog_params.w = fog_end * inv_diff;

				// Shader.SetGlobal* takes effect immediately, unlike the cmds.SetGlobal* calls
				// used elsewhere, so these values are already in place when the buffer runs.
				Shader.SetGlobalVector( ID_FogHeightParams, height_fog_params );
				Shader.SetGlobalVector( ID_FogDistanceParams, distance_fog_params );
				Shader.SetGlobalVector( ID_SceneFogParams, scene_fog_params );
				Shader.SetGlobalFloat( ID_FogSkyboxFactor, fog.skyboxFactor );
				Shader.SetGlobalInt( ID_SceneFogMode, (int)scene_fog_mode );

				//
				// Draw fog.
				//
				int pass = 0;

				// Draws straight onto the current target, with no intermediate texture.
				cmds.SetRenderTarget( ctx.GetTarget() );

				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

                cmds.EndSample( "Fog" );
			}

			Vector4[] m_frustum_corners;
			Material m_mat;
			JalvoTixMaster m_gm;
			bool m_is_race;
		};

		//
		// Native SSAO implementation.
		// This one uses platform graphics APIs directly in order to
		// do interesting things like using RWTexture syntax even if the
		// platform shader language does not support it.
		//
		class NativeSSAOEffect : ISSAOEffect
		{
			/// <summary>
			/// Five size levels. Level 0 is full resolution, and level i is the full size divided
			/// by 2^i, rounded up.
			/// </summary>
			private const int PYRAMID_SIZE = 5;
			/// <summary>
			/// Event id passed to IssuePluginEventAndData for the plugin's occlusion step.
			/// </summary>
			private const int COMPUTE_OPAQUE_FX_MSVO_EVENT = 2;
			private readonly int[] m_widths = new int[PYRAMID_SIZE];
			private readonly int[] m_heights = new int[PYRAMID_SIZE];

			/// <summary>
			/// Each texture names its format, whether it is a 16-slice array, and the pyramid level
			/// that sets its size. Occlusion and linear depth are full size, the low-depth textures
			/// 1/2 and 1/4, and the tiled arrays 1/8 and 1/16.
			/// </summary>
			AORenderTexture m_msvocclusion = new AORenderTexture( RenderTextureFormat.R8, false, 0, "MSVOcclusion" );
			AORenderTexture m_linear_depth = new AORenderTexture( RenderTextureFormat.RHalf, false, 0, "Linear Depth" );
			AORenderTexture m_low_depth1 = new AORenderTexture( RenderTextureFormat.RFloat, false, 1, "Low Depth1" );
			AORenderTexture m_low_depth2 = new AORenderTexture( RenderTextureFormat.RFloat, false, 2, "Low Depth2" );
			AORenderTexture m_tiled_depth1 = new AORenderTexture( RenderTextureFormat.RHalf, true, 3, "Tiled Depth1" );
			AORenderTexture m_tiled_depth2 = new AORenderTexture( RenderTextureFormat.RHalf, true, 4, "Tiled Depth2" );

			/// <summary>
			/// A persistent texture plus the native pointer handed to the plugin. native_ptr has to
			/// be read again whenever rt is created again, which check_rt does.
			/// </summary>
			private class AORenderTexture
			{
				public RenderTexture rt;
				public IntPtr native_ptr;
				public readonly RenderTextureFormat format;
				public readonly bool is_array;
				public readonly int size_index;
				public readonly string name;

				public AORenderTexture( RenderTextureFormat format, bool is_array, int size_idx, string name )
				{
					this.format = format;
					this.is_array = is_array;
					this.size_index = size_idx;
					this.name = name;
				}
			}

			Material m_mat;
			ComputeShader m_downsample;
			int m_downsample_kernel;

			/// <summary>
			/// Recreates the texture when rt is null or its size differs from this frame's level
			/// size. If only the GPU resource was lost, it calls Create again instead. In both
			/// cases it reads a fresh native pointer; when nothing changed, the old pointer is
			/// kept.
			/// </summary>
			private void check_rt( AORenderTexture rt )
			{
				int w = m_widths[ rt.size_index ];
				int h = m_heights[ rt.size_index ];

				if( rt.rt == null || rt.rt.width != w || rt.rt.height != h ) {
					destroy_if_exists( ref rt.rt );

					var texture = new RenderTexture( w, h, 0, rt.format, RenderTextureReadWrite.Linear )
					{
						name             = rt.name,
						dimension        = rt.is_array ? TextureDimension.Tex2DArray : TextureDimension.Tex2D,
						filterMode       = FilterMode.Bilinear,
						wrapMode         = TextureWrapMode.Clamp,
						anisoLevel       = 0,
						enableRandomWrite = true,
						volumeDepth      = rt.is_array ? 16 : 1,
						autoGenerateMips = false,
						useMipMap        = false,
						hideFlags        = HideFlags.HideAndDontSave
					};

					rt.rt = texture;
					rt.rt.Create();
					rt.native_ptr = rt.rt.GetNativeTexturePtr();
				} else if( !rt.rt.IsCreated() ) {
					rt.rt.Create();
					rt.native_ptr = rt.rt.GetNativeTexturePtr();
				}
			}

			/// <summary>
			/// Creates the composite material and looks up the one Unity-side downsample kernel.
			/// The occlusion itself is produced by the plugin event.
			/// </summary>
			void ISSAOEffect.Init( PostFXResources resources )
			{
				m_mat = new Material( resources.multiScaleVOShader );

				m_downsample = resources.multiScaleVODownsample1;
				m_downsample_kernel = m_downsample.FindKernel( "MultiScaleVODownsample1" );
			}

			void ISSAOEffect.Release()
			{
				destroy_if_exists( ref m_mat );
				destroy_if_exists( ref m_linear_depth.rt );
				destroy_if_exists( ref m_low_depth1.rt );
				destroy_if_exists( ref m_low_depth2.rt );
				destroy_if_exists( ref m_tiled_depth1.rt );
				destroy_if_exists( ref m_tiled_depth2.rt );
				destroy_if_exists( ref m_msvocclusion.rt );
			}

			/// <summary>
			/// Sizes and allocates the pyramid only when SSAO is enabled, but always sends this
			/// viewport's parameters to the plugin, so a disabled frame still reports enabled =
			/// false. When enabled it records, in order: the compute downsample from resolved
			/// depth, the plugin event, and a composite draw onto the current target.
			/// </summary>
			void ISSAOEffect.RecordCommands( CommandBuffer cmds, PostFXContext ctx, SSAOSettings ssao )
			{
				if( ssao.enabled ) {
					// Compute texture sizes for this frame.
					m_widths[ 0 ] = ctx.width;
					m_heights[ 0 ] = ctx.height;

					for( int i = 1; i < PYRAMID_SIZE; ++i ) {
						int sz = 1 << i;
						// Division rounding up. Width 1920 gives 960, 480, 240 and 120 for levels
						// 1 to 4; width 1921 gives 961, 481, 241 and 121.
						m_widths[ i ] = ( m_widths[ 0 ] + sz - 1 ) / sz;
						m_heights[ i ] = ( m_heights[ 0 ] + sz - 1 ) / sz;
					}

					// Allocate/check all textures.
                    check_rt( m_msvocclusion );
					check_rt( m_linear_depth );
					check_rt( m_low_depth1 );
					check_rt( m_low_depth2 );
					check_rt( m_tiled_depth1 );
					check_rt( m_tiled_depth2 );
				}

				// Send this frame's parameters to the native plugin.
				var linear = ssao.color.linear;
				// The texture pointers are zero until check_rt has run once, and otherwise hold
				// the values from the last allocation. The colour is sent in linear space.
				OpaqueFXParams p = new OpaqueFXParams {
					linear_depth     = m_linear_depth.native_ptr,
					low_depth1       = m_low_depth1.native_ptr,
					low_depth2       = m_low_depth2.native_ptr,
					tiled_depth1     = m_tiled_depth1.native_ptr,
					tiled_depth2     = m_tiled_depth2.native_ptr,
					msvocclusion     = m_msvocclusion.native_ptr,
					ssao = {
						enabled = ssao.enabled,
						intensity = ssao.intensity,
						color = new Vector3( linear.r, linear.g, linear.b ),
						thickness_modifier = ssao.thicknessModifier,
						noise_filter_tolerance = ssao.noiseFilterTolerance,
						blur_tolerance = ssao.blurTolerance,
						upsample_tolerance = ssao.upsampleTolerance
					}
				};

				// Submit parameters.
				IPlatformRenderer rend = PlatformProxy.platformFeatures.GetRenderer();
				// Sent at recording time, keyed by the viewport index, ahead of the plugin event
				// recorded below.
				rend.SetOpaqueFXParams( ctx.viewport, ref p );

				if( ssao.enabled ) {
					cmds.BeginSample( "Native SSAO" );

					var cs = m_downsample;
					int k = m_downsample_kernel;
					cmds.SetComputeTextureParam( cs, k, IDLinearZ, m_linear_depth.rt );
					cmds.SetComputeTextureParam( cs, k, IDDS2x, m_low_depth1.rt );
					cmds.SetComputeTextureParam( cs, k, IDDS4x, m_low_depth2.rt );
					cmds.SetComputeTextureParam( cs, k, IDDS2xAtlas, m_tiled_depth1.rt );
					cmds.SetComputeTextureParam( cs, k, IDDS4xAtlas, m_tiled_depth2.rt );
					cmds.SetComputeVectorParam( cs, IDZBufferParams, calculate_zbuffer_params( ctx.camera ) );
					cmds.SetComputeTextureParam( cs, k, IDDepth, BuiltinRenderTextureType.ResolvedDepth );
					// Group counts use the level-4 (1/16) size, for example 120 x 68 for a 1920 x
					// 1080 target.
					cmds.DispatchCompute( cs, k, m_widths[ 4 ], m_heights[ 4 ], 1 );

					// The viewport index travels as the event's data argument, cast from an int to
					// IntPtr.
					cmds.IssuePluginEventAndData( ctx.callback, COMPUTE_OPAQUE_FX_MSVO_EVENT, (IntPtr)ctx.viewport );

					int pass = 0;

					// The material gets white minus the occlusion colour, alpha included: black
					// (0,0,0,1) becomes (1,1,1,0).
					m_mat.SetVector( ID_AOColor, Color.white - ssao.color );

					cmds.SetGlobalTexture( ID_MSVOcclusionTexture, m_msvocclusion.rt );
					cmds.SetRenderTarget( ctx.GetTarget() );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

					cmds.EndSample( "Native SSAO" );
				}
			}
		}

		//
		// Unity SSAO implementation.
		// Used as the fallback when no native render plugin callback
		// is available.
		//
		class UnitySSAOEffect : ISSAOEffect
		{
			/// <summary>
			/// Seven levels, down to 1/64 of full resolution. That is two more than the native
			/// path, because both compute downsample stages run here.
			/// </summary>
			private const int PYRAMID_SIZE = 7;
			/// <summary>
			/// Twelve sample offsets, shared by the thickness, weight and inverse-thickness tables.
			/// </summary>
			private const int TABLE_SIZE = 12;

			/// <summary>
			/// Entry i is sqrt(1 - x² - y²) for a sample offset (x, y) on a 0.2 grid, the height of
			/// a unit sphere above that offset. Entry 0 is sqrt(0.96) ≈ 0.98 and entry 11 is
			/// sqrt(0.28) ≈ 0.53.
			/// </summary>
			private readonly float[] m_SampleThickness = new float[ TABLE_SIZE ]
			{
				Mathf.Sqrt( 1.0f - 0.2f * 0.2f ),
				Mathf.Sqrt( 1.0f - 0.4f * 0.4f ),
				Mathf.Sqrt( 1.0f - 0.6f * 0.6f ),
				Mathf.Sqrt( 1.0f - 0.8f * 0.8f ),
				Mathf.Sqrt( 1.0f - 0.2f * 0.2f - 0.2f * 0.2f ),
				Mathf.Sqrt( 1.0f - 0.2f * 0.2f - 0.4f * 0.4f ),
				Mathf.Sqrt( 1.0f - 0.2f * 0.2f - 0.6f * 0.6f ),
				Mathf.Sqrt( 1.0f - 0.2f * 0.2f - 0.8f * 0.8f ),
				Mathf.Sqrt( 1.0f - 0.4f * 0.4f - 0.4f * 0.4f ),
				Mathf.Sqrt( 1.0f - 0.4f * 0.4f - 0.6f * 0.6f ),
				Mathf.Sqrt( 1.0f - 0.4f * 0.4f - 0.8f * 0.8f ),
				Mathf.Sqrt( 1.0f - 0.6f * 0.6f - 0.6f * 0.6f )
			};

			/// <summary>
			/// Filled once in Init and normalized so the entries sum to 1.
			/// </summary>
			private readonly float[] m_SampleWeightTable = new float[ TABLE_SIZE ];
			/// <summary>
			/// Rewritten before every render_interleaved dispatch, because it depends on the width
			/// of each level.
			/// </summary>
			private readonly float[] m_InvThicknessTable = new float[ TABLE_SIZE ];

			private readonly int[] m_widths = new int[ PYRAMID_SIZE ];
			private readonly int[] m_heights = new int[ PYRAMID_SIZE ];

			Material m_mat;
			ComputeShader m_downsample1;
			ComputeShader m_downsample2;
			ComputeShader m_render;
			ComputeShader m_upsample;
			int m_downsample1_kernel;
			int m_downsample2_kernel;
			int m_render_kernel;
			int m_upsample_kernel;
			int m_upsample_blendout_kernel;
			/// <summary>
			/// Read from the render kernel so that dispatch counts match its declared group size.
			/// </summary>
			Vector3Int m_render_kernel_threadgroup_size;

			public UnitySSAOEffect()
			{
			}

			void ISSAOEffect.Init( PostFXResources resources )
			{
				m_mat = new Material( resources.multiScaleVOShader );

				// Get the compute shaders.
				m_downsample1 = resources.multiScaleVODownsample1;
				m_downsample2 = resources.multiScaleVODownsample2;
				m_render = resources.multiScaleVORender;
				m_upsample = resources.multiScaleVOUpsample;

				// Get kernel indices from compute shaders.
				m_downsample1_kernel = m_downsample1.FindKernel( "MultiScaleVODownsample1" );
				m_downsample2_kernel = m_downsample2.FindKernel( "MultiScaleVODownsample2" );
				m_render_kernel = m_render.FindKernel( "MultiScaleVORender_interleaved" );
				m_upsample_kernel = m_upsample.FindKernel( "MultiScaleVOUpSample" );
				m_upsample_blendout_kernel = m_upsample.FindKernel( "MultiScaleVOUpSample_blendout" );

				// Get thread group size from the interleaved render shader.
				m_render.GetKernelThreadGroupSizes( m_render_kernel, out uint thread_w, out uint thread_h, out uint thread_z );
				m_render_kernel_threadgroup_size = new Vector3Int( (int)thread_w, (int)thread_h, (int)thread_z );

				//
				// Setup sample weight table.
				//
				m_SampleWeightTable[ 0 ] = 4 * m_SampleThickness[ 0 ];
				// Each thickness is multiplied by 4 or 8. After the zeroing below, the non-zero
				// entries are 1, 3, 4, 6, 8, 10 and 11, with multipliers 4, 4, 4, 8, 4, 8 and 4.
				m_SampleWeightTable[ 1 ] = 4 * m_SampleThickness[ 1 ];
				m_SampleWeightTable[ 2 ] = 4 * m_SampleThickness[ 2 ];
				m_SampleWeightTable[ 3 ] = 4 * m_SampleThickness[ 3 ];
				m_SampleWeightTable[ 4 ] = 4 * m_SampleThickness[ 4 ];
				m_SampleWeightTable[ 5 ] = 8 * m_SampleThickness[ 5 ];
				m_SampleWeightTable[ 6 ] = 8 * m_SampleThickness[ 6 ];
				m_SampleWeightTable[ 7 ] = 8 * m_SampleThickness[ 7 ];
				m_SampleWeightTable[ 8 ] = 4 * m_SampleThickness[ 8 ];
				m_SampleWeightTable[ 9 ] = 8 * m_SampleThickness[ 9 ];
				m_SampleWeightTable[ 10 ] = 8 * m_SampleThickness[ 10 ];
				m_SampleWeightTable[ 11 ] = 4 * m_SampleThickness[ 11 ];

				// Zero out weights that are not used.
				m_SampleWeightTable[ 0 ] = 0;
				// Entries 0, 2, 5, 7 and 9 get weight 0. Their thickness values still reach the
				// shader through the inverse-thickness table.
				m_SampleWeightTable[ 2 ] = 0;
				m_SampleWeightTable[ 5 ] = 0;
				m_SampleWeightTable[ 7 ] = 0;
				m_SampleWeightTable[ 9 ] = 0;

				// Make sure the weights sum up to 1.
				float sum_weights = 0;

				// Sum, then divide, so the seven remaining weights add up to 1. The sum is
				// positive because every kept thickness and multiplier is positive.
				for( int i = 0; i < m_SampleWeightTable.Length; ++i ) {
					sum_weights += m_SampleWeightTable[ i ];
				}

				for( int i = 0; i < m_SampleWeightTable.Length; ++i ) {
					m_SampleWeightTable[ i ] /= sum_weights;
				}
			}

			void ISSAOEffect.Release()
			{
				destroy_if_exists( ref m_mat );
			}

			/// <summary>
			/// Records a point-filtered 2D temporary under a property id. uav sets random-write
			/// access, and every call here passes true.
			/// </summary>
			private static void alloc( CommandBuffer cmds, int id, int w, int h, RenderTextureFormat format, bool uav )
			{
				var desc = new RenderTextureDescriptor( w, h, format, 0, 1 )
				{
					autoGenerateMips  = false,
					useMipMap         = false,
					dimension         = TextureDimension.Tex2D,
					volumeDepth       = 1,
					msaaSamples       = 1,
					enableRandomWrite = uav,
					sRGB              = false
				};

				cmds.GetTemporaryRT( id, desc, FilterMode.Point );
			}

			/// <summary>
			/// Same as alloc, but a 16-slice 2D array, matching the 16 z-slices render_interleaved
			/// dispatches over.
			/// </summary>
			private static void alloc_array( CommandBuffer cmds, int id, int w, int h, RenderTextureFormat format, bool uav )
			{
				var desc = new RenderTextureDescriptor( w, h, format, 0, 16 )
				{
					autoGenerateMips  = false,
					useMipMap         = false,
					dimension         = TextureDimension.Tex2DArray,
					volumeDepth       = 16,
					msaaSamples       = 1,
					enableRandomWrite = uav,
					sRGB              = false
				};

				cmds.GetTemporaryRT( id, desc, FilterMode.Point );
			}

			private static void release_rt( CommandBuffer cmds, int id )
			{
				cmds.ReleaseTemporaryRT( id );
			}

			/// <summary>
			/// Recomputes the inverse-thickness table for this level, sets both tables and the
			/// per-level values, then dispatches enough groups to cover src_size in x and y and all
			/// 16 slices. Example: a 240-wide level at a 90° hfov gives pixels_per_unit = 2 * 1 *
			/// 10 / 240 ≈ 0.083, an inverse of 12, so entry 0 becomes 12 / 0.98 ≈ 12.2.
			/// </summary>
			private void render_interleaved( CommandBuffer cmds, int src, int dst, float src_size_x, float src_size_y, float tan_half_fov, SSAOSettings ssao )
			{
				float pixels_per_unit = 2.0f * tan_half_fov * 10.0f / src_size_x;
				float inv_pixels_per_unit = 1.0f / pixels_per_unit;

				for( int i = 0; i < TABLE_SIZE; ++i ) {
					m_InvThicknessTable[ i ] = inv_pixels_per_unit / m_SampleThickness[ i ];
				}

				var cs = m_render;
				int k = m_render_kernel;
				Vector2 slice_dims = new Vector2( 1.0f / src_size_x, 1.0f / src_size_y );
				// x is -1 / thicknessModifier, so a modifier of 2 gives -0.5; y is the intensity.
				Vector2 additional_params = new Vector2( -1.0f / ssao.thicknessModifier, ssao.intensity );

				cmds.SetComputeFloatParams( cs, IDgInvThicknessTable, m_InvThicknessTable );
				cmds.SetComputeFloatParams( cs, IDgSampleWeightTable, m_SampleWeightTable );
				cmds.SetComputeVectorParam( cs, IDgInvSliceDimension, slice_dims );
				cmds.SetComputeVectorParam( cs, IDAdditionalParams, additional_params );
				cmds.SetComputeTextureParam( cs, k, IDDepthTex, src );
				cmds.SetComputeTextureParam( cs, k, IDOcclusion, dst );

				int thread_w = m_render_kernel_threadgroup_size.x;
				int thread_h = m_render_kernel_threadgroup_size.y;
				int thread_z = m_render_kernel_threadgroup_size.z;
				// Division rounding up. With an 8 x 8 x 1 group size, a 240 x 135 level needs 30 x
				// 17 groups, and 16 groups in z.
				int thread_groups_x = ( (int)src_size_x + thread_w - 1 ) / thread_w;
				int thread_groups_y = ( (int)src_size_y + thread_h - 1 ) / thread_h;
				int thread_groups_z = ( 16 + thread_z - 1 ) / thread_z;

				cmds.DispatchCompute( cs, k, thread_groups_x, thread_groups_y, thread_groups_z );
			}

			/// <summary>
			/// Merges a coarser occlusion level into the next finer one using both depth levels,
			/// writing dst at the finer size. The blendout kernel also reads the finer level's own
			/// occlusion through high_res_ao. The last call passes -1 and false, so that binding is
			/// skipped.
			/// </summary>
			private void upsample( CommandBuffer cmds, int low_res_depth, int interleaved_ao, int high_res_depth, int high_res_ao, bool output_high_res_ao,
								   RenderTargetIdentifier dst, float low_res_depth_size_x, float low_res_depth_size_y, float high_res_depth_size_x, float high_res_depth_size_y, SSAOSettings ssao )
			{
				var cs = m_upsample;
				int k = output_high_res_ao ? m_upsample_blendout_kernel : m_upsample_kernel;

				const float COARSE_DEPTH_MULTIPLIER = 1920.0f;
				// Scales with the coarse width: a 120-wide coarse level gives 1920 / 120 = 16.
				float depth_threshold_reciprocal = COARSE_DEPTH_MULTIPLIER / low_res_depth_size_x;
				// With blurTolerance -5 and a value of 16: 1 - 1e-5 * 16 = 0.99984, squared ≈
				// 0.99968.
				float edge_decay_reciprocal = 1.0f - Mathf.Pow( 10.0f, ssao.blurTolerance ) * depth_threshold_reciprocal;
				edge_decay_reciprocal *= edge_decay_reciprocal;

				float upsample_tolerance = Mathf.Pow( 10.0f, ssao.upsampleTolerance );
				// With noiseFilterTolerance -3 and upsampleTolerance -7: 1 / (0.001 + 0.0000001) ≈
				// 999.9.
				float noise_filter_weight = 1.0f / ( Mathf.Pow( 10.0f, ssao.noiseFilterTolerance ) + upsample_tolerance );

				Vector2 inv_low_res = new Vector2( 1.0f / low_res_depth_size_x, 1.0f / low_res_depth_size_y );
				Vector2 inv_high_res = new Vector2( 1.0f / high_res_depth_size_x, 1.0f / high_res_depth_size_y );
				Vector4 additional_params = new Vector4( noise_filter_weight, depth_threshold_reciprocal, edge_decay_reciprocal, upsample_tolerance );

				cmds.SetComputeVectorParam( cs, IDInvLowResolution, inv_low_res );
				cmds.SetComputeVectorParam( cs, IDInvHighResolution, inv_high_res );
				cmds.SetComputeVectorParam( cs, IDAdditionalParams, additional_params );
				cmds.SetComputeTextureParam( cs, k, IDLoResDB, low_res_depth );
				cmds.SetComputeTextureParam( cs, k, IDHiResDB, high_res_depth );
				cmds.SetComputeTextureParam( cs, k, IDLoResAO1, interleaved_ao );

				if( output_high_res_ao ) {
					cmds.SetComputeTextureParam( cs, k, IDHiResAO, high_res_ao );
				}

				cmds.SetComputeTextureParam( cs, k, IDAoResult, dst );

				// (size + 17) / 16 groups, so a 1920-wide target gets 121, one more than 1920 /
				// 16.
				int thread_groups_x = ( (int)high_res_depth_size_x + 15 + 2 ) / 16;
				int thread_groups_y = ( (int)high_res_depth_size_y + 15 + 2 ) / 16;

				cmds.DispatchCompute( cs, k, thread_groups_x, thread_groups_y, 1 );
			}

			/// <summary>
			/// All work happens in temporaries allocated and released inside this call. The
			/// full-size occlusion is the exception: it is released only after the composite draw
			/// that samples it. Order: two downsample dispatches from resolved depth, occlusion for
			/// four tiled levels, four upsample steps from 1/16 back to full size, then the
			/// composite onto the current target. Disabled SSAO records nothing, not even profiling
			/// samples.
			/// </summary>
			void ISSAOEffect.RecordCommands( CommandBuffer cmds, PostFXContext ctx, SSAOSettings ssao )
			{
				if( !ssao.enabled ) {
					return;
				}

				cmds.BeginSample( "Unity SSAO" );

				var cam = ctx.camera;

				//
				// Compute texture sizes for this frame.
				//
				m_widths[ 0 ] = ctx.width;
				m_heights[ 0 ] = ctx.height;

				// Same rounding-up sizes as the native path, extended to 1/32 and 1/64; 1920 x
				// 1080 gives 30 x 17 at level 6.
				for( int i = 1; i < 7; ++i ) {
					int sz = 1 << i;
					m_widths[ i ] = ( m_widths[ 0 ] + sz - 1 ) / sz;
					m_heights[ i ] = ( m_heights[ 0 ] + sz - 1 ) / sz;
				}

				// Full-size output of the last upsample, later sampled by the composite pass.
				alloc( cmds, ID_MSVOcclusionTexture, m_widths[ 0 ], m_heights[ 0 ], RenderTextureFormat.R8, true );

				alloc( cmds, ID_LinearDepth, m_widths[ 0 ], m_heights[ 0 ], RenderTextureFormat.RHalf, true );

				alloc( cmds, ID_LowDepth1, m_widths[ 1 ], m_heights[ 1 ], RenderTextureFormat.RFloat, true );
				alloc( cmds, ID_LowDepth2, m_widths[ 2 ], m_heights[ 2 ], RenderTextureFormat.RFloat, true );
				alloc( cmds, ID_LowDepth3, m_widths[ 3 ], m_heights[ 3 ], RenderTextureFormat.RFloat, true );
				alloc( cmds, ID_LowDepth4, m_widths[ 4 ], m_heights[ 4 ], RenderTextureFormat.RFloat, true );

				// Each tiled array sits two levels below the low-depth texture with the same
				// number: TiledDepth1 is 1/8 size, while LowDepth1 is 1/2.
				alloc_array( cmds, ID_TiledDepth1, m_widths[ 3 ], m_heights[ 3 ], RenderTextureFormat.RHalf, true );
				alloc_array( cmds, ID_TiledDepth2, m_widths[ 4 ], m_heights[ 4 ], RenderTextureFormat.RHalf, true );
				alloc_array( cmds, ID_TiledDepth3, m_widths[ 5 ], m_heights[ 5 ], RenderTextureFormat.RHalf, true );
				alloc_array( cmds, ID_TiledDepth4, m_widths[ 6 ], m_heights[ 6 ], RenderTextureFormat.RHalf, true );

				// Occlusion i matches LowDepth i, which is four times TiledDepth i in each
				// dimension. The 16 slices of the tiled size therefore hold the same number of
				// texels (4 x 4 = 16).
				alloc( cmds, ID_Occlusion1, m_widths[ 1 ], m_heights[ 1 ], RenderTextureFormat.R8, true );
				alloc( cmds, ID_Occlusion2, m_widths[ 2 ], m_heights[ 2 ], RenderTextureFormat.R8, true );
				alloc( cmds, ID_Occlusion3, m_widths[ 3 ], m_heights[ 3 ], RenderTextureFormat.R8, true );
				alloc( cmds, ID_Occlusion4, m_widths[ 4 ], m_heights[ 4 ], RenderTextureFormat.R8, true );

				// Combined i holds the merged result at LowDepth i's size. There is none for level
				// 4, whose occlusion is the coarsest input.
				alloc( cmds, ID_Combined1, m_widths[ 1 ], m_heights[ 1 ], RenderTextureFormat.R8, true );
				alloc( cmds, ID_Combined2, m_widths[ 2 ], m_heights[ 2 ], RenderTextureFormat.R8, true );
				alloc( cmds, ID_Combined3, m_widths[ 3 ], m_heights[ 3 ], RenderTextureFormat.R8, true );

				//
				// Compute
				//
				var cs = m_downsample1;
				int k = m_downsample1_kernel;
				cmds.SetComputeTextureParam( cs, k, IDLinearZ, ID_LinearDepth );
				cmds.SetComputeTextureParam( cs, k, IDDS2x, ID_LowDepth1 );
				cmds.SetComputeTextureParam( cs, k, IDDS4x, ID_LowDepth2 );
				cmds.SetComputeTextureParam( cs, k, IDDS2xAtlas, ID_TiledDepth1 );
				cmds.SetComputeTextureParam( cs, k, IDDS4xAtlas, ID_TiledDepth2 );
				cmds.SetComputeVectorParam( cs, IDZBufferParams, calculate_zbuffer_params( cam ) );
				cmds.SetComputeTextureParam( cs, k, IDDepth, BuiltinRenderTextureType.ResolvedDepth );
				// Reads resolved depth and writes linear depth, the 1/2 and 1/4 levels, and the
				// 1/8 and 1/16 arrays. Groups follow the 1/16 size.
				cmds.DispatchCompute( cs, k, m_widths[ 4 ], m_heights[ 4 ], 1 );

				cs = m_downsample2;
				k = m_downsample2_kernel;
				cmds.SetComputeTextureParam( cs, k, IDDS4x, ID_LowDepth2 );
				cmds.SetComputeTextureParam( cs, k, IDDS8x, ID_LowDepth3 );
				cmds.SetComputeTextureParam( cs, k, IDDS16x, ID_LowDepth4 );
				cmds.SetComputeTextureParam( cs, k, IDDS8xAtlas, ID_TiledDepth3 );
				cmds.SetComputeTextureParam( cs, k, IDDS16xAtlas, ID_TiledDepth4 );
				// Starts from the 1/4 texture and writes the 1/8 and 1/16 levels and the 1/32 and
				// 1/64 arrays, dispatched at 1/64 size.
				cmds.DispatchCompute( cs, k, m_widths[ 6 ], m_heights[ 6 ], 1 );

				// Read from the projection after OnPreCull's jitter, and shared by all four
				// levels.
				float tan_half_fov = calculate_tan_half_hfov( cam );

				render_interleaved( cmds, ID_TiledDepth1, ID_Occlusion1, m_widths[ 3 ], m_heights[ 3 ], tan_half_fov, ssao );
				render_interleaved( cmds, ID_TiledDepth2, ID_Occlusion2, m_widths[ 4 ], m_heights[ 4 ], tan_half_fov, ssao );
				render_interleaved( cmds, ID_TiledDepth3, ID_Occlusion3, m_widths[ 5 ], m_heights[ 5 ], tan_half_fov, ssao );
				render_interleaved( cmds, ID_TiledDepth4, ID_Occlusion4, m_widths[ 6 ], m_heights[ 6 ], tan_half_fov, ssao );

				// Coarse to fine: level 4 with level 3 into Combined3, Combined3 with level 2 into
				// Combined2, Combined2 with level 1 into Combined1, and finally Combined1 into the
				// full-size texture using linear depth alone.
				upsample( cmds, ID_LowDepth4, ID_Occlusion4, ID_LowDepth3, ID_Occlusion3, true,
						  ID_Combined3, m_widths[ 4 ], m_heights[ 4 ], m_widths[ 3 ], m_heights[ 3 ], ssao );
				upsample( cmds, ID_LowDepth3, ID_Combined3, ID_LowDepth2, ID_Occlusion2, true,
						  ID_Combined2, m_widths[ 3 ], m_heights[ 3 ], m_widths[ 2 ], m_heights[ 2 ], ssao );
				upsample( cmds, ID_LowDepth2, ID_Combined2, ID_LowDepth1, ID_Occlusion1, true,
						  ID_Combined1, m_widths[ 2 ], m_heights[ 2 ], m_widths[ 1 ], m_heights[ 1 ], ssao );
				upsample( cmds, ID_LowDepth1, ID_Combined1, ID_LinearDepth, -1, false,
						  ID_MSVOcclusionTexture, m_widths[ 1 ], m_heights[ 1 ], m_widths[ 0 ], m_heights[ 0 ], ssao );

				// The dispatches that read these textures are recorded above, so releasing them
				// here comes after their use in the buffer.
				release_rt( cmds, ID_LinearDepth );
				release_rt( cmds, ID_LowDepth1 );
				release_rt( cmds, ID_LowDepth2 );
				release_rt( cmds, ID_LowDepth3 );
				release_rt( cmds, ID_LowDepth4 );
				release_rt( cmds, ID_TiledDepth1 );
				release_rt( cmds, ID_TiledDepth2 );
				release_rt( cmds, ID_TiledDepth3 );
				release_rt( cmds, ID_TiledDepth4 );
				release_rt( cmds, ID_Occlusion1 );
				release_rt( cmds, ID_Occlusion2 );
				release_rt( cmds, ID_Occlusion3 );
				release_rt( cmds, ID_Occlusion4 );
				release_rt( cmds, ID_Combined1 );
				release_rt( cmds, ID_Combined2 );
				release_rt( cmds, ID_Combined3 );

				int pass = 0;

				m_mat.SetVector( ID_AOColor, Color.white - ssao.color );

				cmds.SetRenderTarget( ctx.GetTarget() );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				release_rt( cmds, ID_MSVOcclusionTexture );

				cmds.EndSample( "Unity SSAO" );
			}
		}

		/// <summary>
		/// The common shape of the two SSAO paths. do_initialize picks one by whether the native
		/// callback is zero and calls Init once.
		/// </summary>
		private interface ISSAOEffect
		{
			void Init( PostFXResources resources );
			void RecordCommands( CommandBuffer cmds, PostFXContext ctx, SSAOSettings ssao );
			void Release();
		}

		//
		// Antialiasing effect.
		// Adapted from the Unity PostProcessing stack.
		//
		class AntialiasingEffect
		{
			/// <summary>
			/// The jitter index wraps only after passing this value, so indices 0 to 8 are used:
			/// nine positions.
			/// </summary>
			private const int JITTER_SEQUENCE_LENGTH = 8;

			Material m_copy_mat;
			Material m_mat;
			/// <summary>
			/// Two full-size histories used in turn. One is read as last frame's result while the
			/// other is written, then the roles swap.
			/// </summary>
			RenderTexture[] m_history_textures = new RenderTexture[ 2 ];
			/// <summary>
			/// Half-size power-of-two copy of the newest history, with mips, returned through
			/// GetPreviousFrame.
			/// </summary>
			RenderTexture m_mipped_history;
			int m_history_read_idx;
			/// <summary>
			/// Set by ResetTemporal and cleared at the end of RecordCommands, after both history
			/// checks have seen it.
			/// </summary>
			bool m_reset;
			int m_jitter_idx;

			public AntialiasingEffect( PostFXResources resources )
			{
				m_copy_mat = new Material( resources.copyShader );
				m_mat = new Material( resources.temporalAntialiasingShader );
			}

			public void Release()
			{
				destroy_if_exists( ref m_mipped_history );

				for( int i = 0; i < m_history_textures.Length; ++i ) {
					destroy_if_exists( ref m_history_textures[ i ] );
				}

				destroy_if_exists( ref m_copy_mat );
				destroy_if_exists( ref m_mat );
			}

			public void ResetTemporal()
			{
				m_reset = true;
			}

			/// <summary>
			/// Takes the next Halton pair (bases 2 and 3), shifts it by -0.5, scales it by
			/// jitterSpread in pixels, and applies it to the camera projection after saving the
			/// unjittered matrix. OnPostRender resets the projection. Returns the offset divided by
			/// the camera's pixel size, so 0.25 px on a 1920-wide camera becomes about 0.00013.
			/// </summary>
			public Vector2 JitterCamera( Camera cam, AntialiasingSettings settings )
			{
				// Sequence positions 1 to 9 are used, since the index runs from 0 to 8.
				float x = HaltonSeq.Get( ( m_jitter_idx & 1023 ) + 1, 2 ) - 0.5f;
				float y = HaltonSeq.Get( ( m_jitter_idx & 1023 ) + 1, 3 ) - 0.5f;

				Vector2 jitter = new Vector2( x, y );
				jitter *= settings.jitterSpread;

				cam.nonJitteredProjectionMatrix = cam.projectionMatrix;
				cam.projectionMatrix = RuntimeUtilities.GetJitteredPerspectiveProjectionMatrix( cam, jitter );
				// Unity then renders transparent objects with the jittered matrix as well.
				cam.useJitteredProjectionMatrixForTransparentRendering = true;

				jitter.x /= cam.pixelWidth;
				jitter.y /= cam.pixelHeight;

				m_jitter_idx++;

				if( m_jitter_idx > JITTER_SEQUENCE_LENGTH ) {
					m_jitter_idx = 0;
				}

				return jitter;
			}

			/// <summary>
			/// Checks the size first. Returns null whenever the texture was just created, resized
			/// or recreated, or a reset is pending, because its contents then do not come from a
			/// finished frame.
			/// </summary>
			public RenderTexture GetMippedColorHistory( int w, int h )
			{
				if( check_mipped_history( w, h ) ) {
					return null;
				}

				return m_mipped_history;
			}

			private RenderTexture create_history_rt( int w, int h, bool mip )
			{
				var format = DEFAULT_HDR_FORMAT;
				var rt = new RenderTexture( w, h, 0, format, RenderTextureReadWrite.Linear )
				{
					name             = "History Texture",
					dimension        = TextureDimension.Tex2D,
					filterMode       = FilterMode.Bilinear,
					wrapMode         = TextureWrapMode.Clamp,
					anisoLevel       = 0,
					enableRandomWrite= false,
					volumeDepth      = 1,
					autoGenerateMips = false,
					useMipMap        = mip,
					hideFlags        = HideFlags.HideAndDontSave
				};

				rt.Create();

				return rt;
			}

			/// <summary>
			/// Makes sure history slot idx exists at w x h and is created on the GPU. The local
			/// clear becomes false when the slot was just made, resized or recreated, or a reset is
			/// pending. The result is true only in that case, and only for the slot being read this
			/// frame. On the first frame both slots are created; the read index is 0, so slot 0
			/// returns true and slot 1 false.
			/// </summary>
			private bool check_history( int w, int h, int idx )
			{
				var rt = m_history_textures[ idx ];
				bool clear = true;

				if( rt == null ) {
					rt = create_history_rt( w, h, false );
					m_history_textures[ idx ] = rt;

					clear = false;
				} else if( rt.width != w || rt.height != h ) {
					// Destroy is deferred to the end of the frame, while the slot gets its new
					// texture at once.
					GameObject.Destroy( rt );
					rt = create_history_rt( w, h, false );
					m_history_textures[ idx ] = rt;

					clear = false;
				} else if( !rt.IsCreated() ) {
					rt.Create();

					clear = false;
				} else if( m_reset ) {
					clear = false;
				}

				return !clear && idx == m_history_read_idx;
			}

			/// <summary>
			/// Takes the power of two nearest each dimension, then halves it. For 1920 x 1080: 2048
			/// is nearer than 1024 for 1920 (128 vs 896), and 1024 is nearer than 2048 for 1080 (56
			/// vs 968), so the texture is 1024 x 512. Returns true when the texture was just made,
			/// resized or recreated, or a reset is pending.
			/// </summary>
			private bool check_mipped_history( int w, int h )
			{
				// History for mipping is always a half-res power of two version of the main framebuffer.

				int w2 = Mathf.NextPowerOfTwo( w );
				int h2 = Mathf.NextPowerOfTwo( h );
				int w3 = w2 / 2;
				int h3 = h2 / 2;

				// Ties go to the lower power. A size that is already a power of two has w2 equal
				// to w and keeps it.
				int w4 = ( w2 - w < w - w3 ) ? w2 : w3;
				int h4 = ( h2 - h < h - h3 ) ? h2 : h3;

				int w5 = w4 / 2;
				int h5 = h4 / 2;

				bool clear = true;

				if( m_mipped_history == null ) {
					m_mipped_history = create_history_rt( w5, h5, true );
					clear = false;
				} else if( m_mipped_history.width != w5 || m_mipped_history.height != h5 ) {
					GameObject.Destroy( m_mipped_history );
					m_mipped_history = create_history_rt( w5, h5, true );
					clear = false;
				} else if( !m_mipped_history.IsCreated() ) {
					m_mipped_history.Create();
					clear = false;
				} else if( m_reset ) {
					clear = false;
				}

				return !clear;
			}

			/// <summary>
			/// Blends the current target with the read history into the write history. When the
			/// read history is new, it copies the target there instead. The result is copied into
			/// the mipped texture, which gets its mips. The write slot then becomes next frame's
			/// read slot and the context's target, so later passes read the antialiased image.
			/// Those passes write into their own intermediates, never into the history.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, AntialiasingSettings antialiasing )
			{
				RenderTargetIdentifier src = ctx.GetTarget();

				bool bOldTargetDestroyed = false;
				// check_history is evaluated before the ||, so both slots are always checked and
				// sized. Only the read slot can return true.
				bOldTargetDestroyed = check_history( ctx.width, ctx.height, 0 ) || bOldTargetDestroyed;
				bOldTargetDestroyed = check_history( ctx.width, ctx.height, 1 ) || bOldTargetDestroyed;
				// The result is ignored here; the texture only has to exist at the right size
				// before the copy below.
				check_mipped_history( ctx.width, ctx.height );
				int read_idx = m_history_read_idx;
				int write_idx = ( read_idx + 1 ) & 1;

				RenderTexture read_history = m_history_textures[ read_idx ];
				RenderTexture write_history = m_history_textures[ write_idx ];

				cmds.BeginSample( "TemporalAntialiasing" );

				if( bOldTargetDestroyed ) {
					// If the old read target has been destroyed, we need to
                    // re-create our blend textures.  Otherwise, blending
					// these new frames with the black textures we'll get from
					// a destroyed-and-recreated target just ends up causing
					// the image to smear on camera cuts/resets.  Note that doing
					// this causes one frame of pure aliasing with no AA at all...
					cmds.SetGlobalTexture(  ID_MainTex, src );
					cmds.SetRenderTarget( write_history );
					cmds.DrawProcedural( Matrix4x4.identity, m_copy_mat, 0, MeshTopology.Triangles, 3 );
				} else {
					// Stationary and motion blend amounts from the settings, with a fixed 6000 in
					// z and 0 in w.
					var blending = new Vector4( antialiasing.stationaryBlending,
												antialiasing.motionBlending,
												6000.0f,
												0.0f );

					// Material values are set at recording time. The buffer runs at the end of
					// this same OnRenderImage, before anything can change them.
					m_mat.SetVector( ID_Jitter, ctx.taaJitter );
					m_mat.SetFloat( ID_Sharpness, antialiasing.sharpness );
					m_mat.SetVector( ID_FinalBlendParameters, blending );
					m_mat.SetTexture( ID_HistoryTex, read_history );
					// The half-size mask that render_mask recorded earlier in the same buffer.
					m_mat.SetTexture( ID_DynamicMask, ctx.dynamicMask );

					cmds.SetGlobalTexture(  ID_MainTex, src );
					cmds.SetRenderTarget( write_history );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, 0, MeshTopology.Triangles, 3 );
				}

				// The copy scales the full-size history into the half-size power-of-two target;
				// GenerateMips then fills the lower levels.
				cmds.SetGlobalTexture(  ID_MainTex, write_history );
				cmds.SetRenderTarget( m_mipped_history );
				cmds.DrawProcedural( Matrix4x4.identity, m_copy_mat, 0, MeshTopology.Triangles, 3 );
				cmds.GenerateMips( m_mipped_history );

				m_reset = false;
				// The swap: next frame reads what was written now.
				m_history_read_idx = write_idx;

				// write_history is persistent, so the context marks it as not temporary. Any
				// temporary target from before is released first.
				ctx.ReplaceTarget( cmds, write_history );

				cmds.EndSample( "TemporalAntialiasing" );
			}
		}

		//
		// Depth-of-field effect.
		//
		class DepthOfFieldEffect
		{
			/// <summary>
			/// Film height in metres for the thin-lens setup, scaled by the vertical resolution
			/// relative to 1080 rows.
			/// </summary>
			private const float FILM_HEIGHT = 0.024f;

			Material m_mat;
			RenderTexture[] m_history_textures = new RenderTexture[ 2 ];
			int m_history_read_idx;
			bool m_reset;

			/// <summary>
			/// Cast to int and used as the material's pass indices, so the declaration order must
			/// match the shader's pass order.
			/// </summary>
			private enum Pass
			{
				CoCCalculation,
				CoCTemporalFilter,
				DownsampleAndPrefilter,
				BokehFilter,
				PostFilter,
				Combine
			}

			public DepthOfFieldEffect( PostFXResources resources )
			{
				m_mat = new Material( resources.depthOfFieldShader );
				// KERNEL_MEDIUM is the only kernel keyword this class sets.
				m_mat.EnableKeyword( "KERNEL_MEDIUM" );
			}

			public void Release()
			{
				for( int i = 0; i < m_history_textures.Length; ++i ) {
					destroy_if_exists( ref m_history_textures[ i ] );
				}

				destroy_if_exists( ref m_mat );
			}

			public void ResetTemporal()
			{
				m_reset = true;
			}

            private RenderTexture create_history_rt( int w, int h )
			{
				var format = RenderTextureFormat.R8;
				var rt = new RenderTexture( w, h, 0, format, RenderTextureReadWrite.Linear )
				{
					name             = "CoC History Texture",
					dimension        = TextureDimension.Tex2D,
					filterMode       = FilterMode.Bilinear,
					wrapMode         = TextureWrapMode.Clamp,
					anisoLevel       = 0,
					enableRandomWrite= false,
					volumeDepth      = 1,
					autoGenerateMips = false,
					useMipMap        = false,
					hideFlags        = HideFlags.HideAndDontSave
				};

				rt.Create();

				return rt;
			}

			/// <summary>
			/// Same rule as the TAA version: true only for the read slot, and only when it was just
			/// made, resized or recreated, or a reset is pending.
			/// </summary>
			private bool check_history( int w, int h, int idx )
			{
				var rt = m_history_textures[ idx ];
				bool clear = true;

				if( rt == null ) {
					rt = create_history_rt( w, h );
					m_history_textures[ idx ] = rt;

					clear = false;
				} else if( rt.width != w || rt.height != h ) {
					GameObject.Destroy( rt );
					rt = create_history_rt( w, h );
					m_history_textures[ idx ] = rt;

					clear = false;
				} else if( !rt.IsCreated() ) {
					rt.Create();

					clear = false;
				} else if( m_reset ) {
					clear = false;
				}

				return !clear && idx == m_history_read_idx;
			}

			/// <summary>
			/// Computes the CoC into a full-size R8 temporary, then filters it against history when
			/// TAA is on. It blurs a half-size copy of the image and composites it over the current
			/// target into an intermediate. With TAA, the filtered CoC stays in the history texture
			/// bound as _CoCTex; without TAA, the temporary is released at the end.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, DepthOfFieldSettings depth_of_field )
			{

				//
				// Configure shader, shared between passes.
				//

				// Thin-lens model.

				// Assumes a height of 24 mm for 35 mm film.
				float film_height = FILM_HEIGHT * ( ctx.height / 1080.0f );

				// Height over width, e.g. 1080 / 1920 = 0.5625, passed as _RcpAspect.
				float film_aspect_ratio = (float)ctx.height / ctx.width;
				float focal_length_meters = depth_of_field.focalLength / 1000.0f;
				// Focus is clamped to at least one focal length. For 50 mm at f/5.6, focus 10 m
				// and 1080 rows: lens_coeff = 0.0025 / (5.6 * 9.95 * 0.024 * 2) ≈ 0.000935.
				float focus_distance = Mathf.Max( depth_of_field.focusDistance, focal_length_meters );

				// Compute lens coefficient.
				float lens_coeff = ( focal_length_meters * focal_length_meters )
								   / ( depth_of_field.aperture * ( focus_distance - focal_length_meters ) * film_height * 2.0f );

				// Determine maximum/minimum CoB for both foreground and background.
				const float COC_LIMIT_SCENE_FRACTION = 0.05f;
				const float COC_LIMIT_SCREEN_FRACTION = 10.0f;

				// The maximum CoC is the smaller of 0.05 and 10 divided by the height. 1080 rows
				// give 10 / 1080 ≈ 0.0093, so the height limit is the smaller one for any target
				// taller than 200 rows.
				float max_screen_aspect = (float)ctx.height;

				// Maximum blur.
				float max_coc = Mathf.Min( COC_LIMIT_SCENE_FRACTION, COC_LIMIT_SCREEN_FRACTION / max_screen_aspect );

				m_mat.SetFloat( ID_Distance, focus_distance );
				m_mat.SetFloat( ID_LensCoeff, lens_coeff );
				m_mat.SetFloat( ID_MaxCoC, max_coc );
				m_mat.SetFloat( ID_RcpMaxCoC, 1.0f / max_coc );
				m_mat.SetFloat( ID_RcpAspect, film_aspect_ratio );

				cmds.BeginSample( "DepthOfField" );

				var format = RenderTextureFormat.R8;

				var descriptor = new RenderTextureDescriptor( ctx.width, ctx.height, format, 0, 1 )
				{
					autoGenerateMips = false,
					useMipMap        = false,
					dimension        = TextureDimension.Tex2D,
					volumeDepth      = 1,
					msaaSamples      = 1,
					enableRandomWrite= false,
					sRGB             = false
				};

				// Pass 0 writes the per-pixel CoC into the full-size R8 temporary, which is also
				// bound globally under _CoCTex.
				int pass = (int)Pass.CoCCalculation;
				cmds.GetTemporaryRT( ID_CoCTex, descriptor, FilterMode.Bilinear );
				cmds.SetRenderTarget( ID_CoCTex );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				//
				// Firefly filtering.
				//
				if( ctx.taaActive ) {

					bool bTargetChanged = false;
					// Both slots are sized. When the read slot is fresh, motion blending below
					// becomes 0.
					bTargetChanged = check_history( ctx.width, ctx.height, 0 ) || bTargetChanged;
					bTargetChanged = check_history( ctx.width, ctx.height, 1 ) || bTargetChanged;

					float motion_blending = bTargetChanged ? 0.0f : ctx.taaMotionBlending;
					Vector2 jitter = ctx.taaJitter;

					// x and y are the TAA jitter in UV units from JitterCamera; z is the blend
					// factor.
					m_mat.SetVector( ID_TaaParams, new Vector3( jitter.x, jitter.y, motion_blending ) );

					int read = m_history_read_idx;
					int write = ( read + 1 ) & 1;
					pass = (int)Pass.CoCTemporalFilter;
					// Reads the previous filtered CoC as _MainTex. The new CoC is still bound as
					// _CoCTex through its temporary, which is released only after this draw.
					cmds.SetGlobalTexture( ID_MainTex, m_history_textures[ read ] );
					cmds.SetRenderTarget( m_history_textures[ write ] );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

					cmds.ReleaseTemporaryRT( ID_CoCTex );
					// From here on _CoCTex names the filtered history texture, which lives across
					// frames, so the blur passes and the composite use the filtered CoC.
					cmds.SetGlobalTexture( ID_CoCTex, m_history_textures[ write ] );
					m_history_read_idx = write;
				}

				// Cleared whether or not TAA ran, so a reset requested while TAA is off is
				// consumed without effect.
				m_reset = false;

				//
				// Compute blur buffers.
				//

				// Pick our base format again.
				format = DEFAULT_HDR_FORMAT;

				// Half size by integer division: 1920 x 1080 gives 960 x 540.
				descriptor = new RenderTextureDescriptor( ctx.width / 2, ctx.height / 2, format, 0, 1 )
				{
					autoGenerateMips = false,
					useMipMap        = false,
					dimension        = TextureDimension.Tex2D,
					volumeDepth      = 1,
					msaaSamples      = 1,
					enableRandomWrite= false,
					sRGB             = false
				};

				cmds.GetTemporaryRT( ID_DepthOfFieldTex, descriptor, FilterMode.Bilinear );
				cmds.GetTemporaryRT( ID_DepthOfFieldTemp, descriptor, FilterMode.Bilinear );

				RenderTargetIdentifier pre_src;
				int pre_dst;
				// The composite reads the current target and writes the new intermediate. The
				// half-size passes in between touch neither of them.
				ctx.BeginIntermediatePass( cmds, out pre_src, out pre_dst );

				// First, prefilter (halve res).
				pass = (int)Pass.DownsampleAndPrefilter;
				cmds.SetGlobalTexture( ID_MainTex, pre_src );
				cmds.SetRenderTarget( ID_DepthOfFieldTex );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				// Ring blur.
				pass = (int)Pass.BokehFilter;
				cmds.SetGlobalTexture( ID_MainTex, ID_DepthOfFieldTex );
				cmds.SetRenderTarget( ID_DepthOfFieldTemp );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				// Post-blur.
				pass = (int)Pass.PostFilter;
				cmds.SetGlobalTexture( ID_MainTex, ID_DepthOfFieldTemp );
				cmds.SetRenderTarget( ID_DepthOfFieldTex );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				// The temp is needed only between the ring blur and the post-blur.
				cmds.ReleaseTemporaryRT( ID_DepthOfFieldTemp );

				//
				// Composite.
				//
				pass = (int)Pass.Combine;
				// Combine reads the full-size source as _MainTex, plus the half-size result that
				// is still bound as _DepthOfFieldTex through its temporary name.
				cmds.SetGlobalTexture( ID_MainTex, pre_src );
				cmds.SetRenderTarget( pre_dst );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

				cmds.ReleaseTemporaryRT( ID_DepthOfFieldTex );

				// The intermediate becomes the current target, and a previous temporary target is
				// released.
				ctx.EndIntermediatePass( cmds, pre_src, pre_dst );

				// With TAA on, the CoC temporary was already released during filtering.
				if( !ctx.taaActive ) {
					cmds.ReleaseTemporaryRT( ID_CoCTex );
				}

				cmds.EndSample( "DepthOfField" );
			}
		}

		//
		// Motion blur effect.
		//
		class MotionBlurEffect
		{
			Material m_mat;

			ComputeShader m_pack;
			int m_pack_kernel;
			bool m_reset;

			private enum Pass
			{
				TileMax,
				NeighborMax,
				Reconstruction
			}

			public MotionBlurEffect( PostFXResources resources )
			{
				// Get the compute shaders.
				m_pack = resources.packMotionVectors;

				// Get kernel indices.
				m_pack_kernel = m_pack.FindKernel( "PrepareMotionBlur" );

				// Create shaders.
				m_mat = new Material( resources.motionBlurShader );
			}

			public void Release()
			{
				destroy_if_exists( ref m_mat );
			}

			public void ResetTemporal()
			{
				m_reset = true;
			}

			/// <summary>
			/// Skips exactly one frame after a reset. Otherwise a single compute dispatch packs
			/// motion vectors, depth and the dynamic mask into a full-size velocity texture and a
			/// 1/16 tile maximum. The tiles are reduced to 1/48 size and a neighbourhood maximum is
			/// taken, then the blurred image is reconstructed from the current target into an
			/// intermediate.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, MotionBlurSettings motion_blur )
			{
				// Motion vectors are invalid for the frame after a reset,
				// so skip the effect once to avoid stretching.
				if( m_reset ) {
					// The flag is cleared here, so the following frame is processed normally.
					m_reset = false;
					return;
				}

				RenderTextureFormat packed_rt_format = RenderTextureFormat.RGHalf;
				var velocity_format = RenderTextureFormat.ARGB2101010;

				cmds.BeginSample( "MotionBlur" );

				// A shutter of 180 at 60 fps (deltaTime 1/60) gives 180 / 360 = 0.5; at 30 fps it
				// gives 0.25.
				float velocity_scale = motion_blur.shutterAngle / ( 360.0f * 60.0f * Time.deltaTime );

				m_mat.SetFloat( ID_VelocityScale, velocity_scale );
				// The same 48 appears as the reduced tile size below: width / 48.
				m_mat.SetFloat( ID_MaxBlurRadius, 48.0f );
				m_mat.SetFloat( ID_RcpMaxBlurRadius, 1.0f / 48.0f );

				int tile_size_bias = 2;
				// Integer division: 1920 x 1080 gives 120 x 67 for the 1/16 texture and 40 x 22
				// for the 1/48 ones.
				int pack_w = ctx.width / 16;
				int pack_h = ctx.height / 16;
				int neighbor_w = ctx.width / 48;
				int neighbor_h = ctx.height / 48;

				RenderTargetIdentifier velocity = BuiltinRenderTextureType.MotionVectors;
				RenderTargetIdentifier depth = BuiltinRenderTextureType.ResolvedDepth;

				var packed_desc = new RenderTextureDescriptor( pack_w, pack_h, packed_rt_format, 0, 1 )
				{
					autoGenerateMips = false,
					useMipMap        = false,
					dimension        = TextureDimension.Tex2D,
					volumeDepth      = 1,
					msaaSamples      = 1,
					enableRandomWrite= true,
					sRGB             = false
				};

				var velocity_desc = new RenderTextureDescriptor( ctx.width, ctx.height, velocity_format, 0, 1 )
				{
					autoGenerateMips  = false,
					useMipMap         = false,
					dimension         = TextureDimension.Tex2D,
					volumeDepth       = 1,
					msaaSamples       = 1,
					enableRandomWrite = true,
					sRGB              = false
				};

				var neighbormax_desc = new RenderTextureDescriptor( neighbor_w, neighbor_h, packed_rt_format, 0, 1 )
				{
					autoGenerateMips  = false,
					useMipMap         = false,
					dimension         = TextureDimension.Tex2D,
					volumeDepth       = 1,
					msaaSamples       = 1,
					enableRandomWrite = false,
					sRGB              = false
				};

				cmds.GetTemporaryRT( ID_VelocityTex, velocity_desc, FilterMode.Point );
				cmds.GetTemporaryRT( ID_Tile16, packed_desc, FilterMode.Point );
				cmds.GetTemporaryRT( ID_TileMax, neighbormax_desc, FilterMode.Point );
				{
					// Packing shader.
					var cs = m_pack;
					int k = m_pack_kernel;
					cmds.SetComputeFloatParam( cs, ID_VelocityScale, velocity_scale );
					cmds.SetComputeFloatParam( cs, ID_RcpMaxBlurRadius, 1.0f / 48.0f );
					cmds.SetComputeTextureParam( cs, k, ID_MotionVectors, velocity );
					cmds.SetComputeTextureParam( cs, k, ID_Depth, depth );
					cmds.SetComputeTextureParam( cs, k, ID_DynamicMask, ctx.dynamicMask );
					cmds.SetComputeTextureParam( cs, k, ID_PackedTex, ID_VelocityTex );
					cmds.SetComputeTextureParam( cs, k, ID_TileMax, ID_Tile16 );
					// Group counts round up: (1920 - 1) / 16 + 1 = 120 and (1080 - 1) / 16 + 1 =
					// 68.
					cmds.DispatchCompute( cs, k, ( ctx.width - 1 ) / 16 + 1, ( ctx.height - 1 ) / 16 + 1, 1 );

					// A bias of 2 gives an offset of (-1, -1).
					Vector2 tile_max_offs = Vector2.one * tile_size_bias * -0.5f;
					m_mat.SetVector( ID_TileMaxOffs, tile_max_offs );
					// Per axis, the 1/16 input is three times the size of the 1/48 target (120 /
					// 40 = 3), the loop count set here.
					m_mat.SetFloat( ID_TileMaxLoop, 3 );

					int pass = (int)Pass.TileMax;
					cmds.SetGlobalTexture( ID_MainTex, ID_Tile16 );
					cmds.SetRenderTarget( ID_TileMax );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );
					// Tile16 is no longer needed once TileMax has been drawn from it.
					cmds.ReleaseTemporaryRT( ID_Tile16 );

					// Bilinear, unlike the point-filtered tile textures. It stays allocated for
					// the reconstruction pass.
					cmds.GetTemporaryRT( ID_NeighborMaxTex, neighbormax_desc, FilterMode.Bilinear );

					pass = (int)Pass.NeighborMax;
					cmds.SetGlobalTexture( ID_MainTex, ID_TileMax );
					cmds.SetRenderTarget( ID_NeighborMaxTex );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );
					cmds.ReleaseTemporaryRT( ID_TileMax );
				}

				RenderTargetIdentifier pre_src;
				int pre_dst;
				ctx.BeginIntermediatePass( cmds, out pre_src, out pre_dst );

				// Reconstruction pass.
				int k2 = (int)Pass.Reconstruction;
				// Reconstruction reads the current target, plus the velocity and neighbour-max
				// textures, which are still bound by their temporary names.
				cmds.SetGlobalTexture( ID_MainTex, pre_src );
				cmds.SetRenderTarget( pre_dst );
				cmds.DrawProcedural( Matrix4x4.identity, m_mat, k2, MeshTopology.Triangles, 3 );

				ctx.EndIntermediatePass( cmds, pre_src, pre_dst );

				cmds.ReleaseTemporaryRT( ID_VelocityTex );
				cmds.ReleaseTemporaryRT( ID_NeighborMaxTex );

				cmds.EndSample( "MotionBlur" );
			}
		}

		//
		// Color grading effect.
		//
		class ColorGradingEffect
		{
			/// <summary>
			/// 33 texels per axis of the 3D LUT.
			/// </summary>
			const int LUT_SIZE = 33;

			RenderTexture m_lut_texture;
			ComputeShader m_gen_lut;
			int m_gen_aces_lut3d_kernel;
			/// <summary>
			/// Settings as of the last bake, compared field by field on each call.
			/// </summary>
			ColorGradingSettings m_prev_settings;

			public ColorGradingEffect( PostFXResources resources )
			{
				m_gen_lut = resources.lutBaker;
				m_gen_aces_lut3d_kernel = m_gen_lut.FindKernel( "KGenLut3D_AcesTonemap" );
			}

			public void Release()
			{
				destroy_if_exists( ref m_lut_texture );
			}

			/// <summary>
			/// Returns true when the LUT texture was created just now or its GPU resource had to be
			/// created again; either way its contents must be baked again.
			/// </summary>
			private bool check_lut()
			{
				if( m_lut_texture == null ) {
					var format = RenderTextureFormat.ARGBHalf;
					m_lut_texture = new RenderTexture( LUT_SIZE, LUT_SIZE, 0, format, RenderTextureReadWrite.Linear )
					{
						name             = "Color Grading Log Lut",
						dimension        = TextureDimension.Tex3D,
						filterMode       = FilterMode.Bilinear,
						wrapMode         = TextureWrapMode.Clamp,
						anisoLevel       = 0,
						enableRandomWrite= true,
						volumeDepth      = LUT_SIZE,
						autoGenerateMips = false,
						useMipMap        = false,
						hideFlags        = HideFlags.HideAndDontSave
					};

					m_lut_texture.Create();

					return true;
				} else if( !m_lut_texture.IsCreated() ) {
					m_lut_texture.Create();

					return true;
				} else {
					return false;
				}
			}

			/// <summary>
			/// True if any listed field differs from the last bake. Only these fields are compared,
			/// so a change to any other settings field does not rebake the LUT.
			/// </summary>
			private bool check_settings( ColorGradingSettings settings )
			{
				if( m_prev_settings.enabled != settings.enabled ) {
					return true;
				}
				if( m_prev_settings.temperature != settings.temperature ) {
					return true;
				}
				if( m_prev_settings.tint != settings.tint ) {
					return true;
				}
				if( m_prev_settings.postExposure != settings.postExposure ) {
					return true;
				}
				if( m_prev_settings.colorFilter != settings.colorFilter ) {
					return true;
				}
				if( m_prev_settings.hueShift != settings.hueShift ) {
					return true;
				}
				if( m_prev_settings.saturation != settings.saturation ) {
					return true;
				}
				if( m_prev_settings.contrast != settings.contrast ) {
					return true;
				}
				if( m_prev_settings.liftHue != settings.liftHue ) {
					return true;
				}
				if( m_prev_settings.liftSaturation != settings.liftSaturation ) {
					return true;
				}
				if( m_prev_settings.liftOffset != settings.liftOffset ) {
					return true;
				}
				if( m_prev_settings.gammaHue != settings.gammaHue ) {
					return true;
				}
				if( m_prev_settings.gammaSaturation != settings.gammaSaturation ) {
					return true;
				}
				if( m_prev_settings.gammaOffset != settings.gammaOffset ) {
					return true;
				}
				if( m_prev_settings.gainHue != settings.gainHue ) {
					return true;
				}
				if( m_prev_settings.gainSaturation != settings.gainSaturation ) {
					return true;
				}
				if( m_prev_settings.gainOffset != settings.gainOffset ) {
					return true;
				}

				return false;
			}

			private void populate_lut( CommandBuffer cmds, PostFXContext ctx, ColorGradingSettings color_grading )
			{
				// Use a compute shader to derive the LUT from the settings.
				var cs = m_gen_lut;
				int k = m_gen_aces_lut3d_kernel;

				float temperature = color_grading.temperature;
				float tint = color_grading.tint;

				// Hue shift becomes turns, and saturation and contrast become factors around 1:
				// saturation 0 gives 1.0, 100 gives 2.0 and -100 gives 0.
				float hue_shift_amt = color_grading.hueShift / 360.0f;
				float sat_amt = ( color_grading.saturation / 100.0f ) + 1.0f;
				float con_amt = ( color_grading.contrast / 100.0f ) + 1.0f;

				// x is the number of texels per axis; y is 1 / 32, the step between texel centres
				// across 0..1.
				var size = new Vector4( LUT_SIZE,
										1.0f / ( LUT_SIZE - 1 ),
										0.0f, 0.0f );
				var color_balance = ColorUtilities.ComputeColorBalance( temperature, tint );
				var hsc = new Vector4( hue_shift_amt, sat_amt, con_amt, 0.0f );

				// The wheel hue is shifted by half a turn, so liftHue 0 becomes HSV hue 0.5 and
				// 180 becomes 1.0. The offset rides in alpha, and the colour is scaled by 0.2
				// before ColorToLift.
				float lift_hue = ( color_grading.liftHue / 360.0f ) + 0.5f;
				float lift_sat = color_grading.liftSaturation;
				var lift_raw_color = Color.HSVToRGB( lift_hue, lift_sat, 1.0f );
				lift_raw_color.a = color_grading.liftOffset;
				var lift = (Vector4)ColorUtilities.ColorToLift( lift_raw_color * 0.2f );
				lift.w = 0.0f;

				float gain_hue = ( color_grading.gainHue / 360.0f ) + 0.5f;
				float gain_sat = color_grading.gainSaturation;
				var gain_raw_color = Color.HSVToRGB( gain_hue, gain_sat, 1.0f );
				gain_raw_color.a = color_grading.gainOffset;
				// Gain and inverse gamma scale their colour by 0.8, instead of the 0.2 used for
				// lift.
				var gain = (Vector4)ColorUtilities.ColorToGain( gain_raw_color * 0.8f );
				gain.w = 0.0f;

				float gamma_hue = ( color_grading.gammaHue / 360.0f ) + 0.5f;
				float gamma_sat = color_grading.gammaSaturation;
				var gamma_raw_color = Color.HSVToRGB( gamma_hue, gamma_sat, 1.0f );
				gamma_raw_color.a = color_grading.gammaOffset;
				var invgamma = (Vector4)ColorUtilities.ColorToInverseGamma( gamma_raw_color * 0.8f );
				invgamma.w = 0;

				cmds.SetComputeTextureParam( cs, k, ID_Output, m_lut_texture );
				cmds.SetComputeVectorParam( cs, ID_Size, size );
				cmds.SetComputeVectorParam( cs, ID_ColorBalance, color_balance );
				cmds.SetComputeVectorParam( cs, ID_ColorFilter, color_grading.colorFilter );
				cmds.SetComputeVectorParam( cs, ID_HueSatCon, hsc );
				cmds.SetComputeVectorParam( cs, ID_Lift, lift );
				cmds.SetComputeVectorParam( cs, ID_InvGamma, invgamma );
				cmds.SetComputeVectorParam( cs, ID_Gain, gain );

				cmds.BeginSample( "HdrColorGradingLut3D" );
				// ceil(33 / 4) = 9 groups per axis.
				int threads = Mathf.CeilToInt( LUT_SIZE / 4.0f );
				cmds.DispatchCompute( cs, k, threads, threads, threads );
				cmds.EndSample( "HdrColorGradingLut3D" );
			}

			/// <summary>
			/// Rebakes only when the LUT is new or the settings changed, then always binds the LUT
			/// and enables the keyword on the final-pass material. check_lut comes first in the ||,
			/// so check_settings is skipped on the call that creates the LUT; m_prev_settings is
			/// first written on that call.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, ColorGradingSettings color_grading )
			{
				if( check_lut() || check_settings( color_grading ) )
				{
					populate_lut( cmds, ctx, color_grading );
					m_prev_settings = color_grading.Clone();
				}

				ctx.finalPassMaterial.SetTexture( ID_Lut3D, m_lut_texture );
				// The scale is 1/33 and the highest texel index is 32.
				ctx.finalPassMaterial.SetVector( ID_Lut3D_Params, new Vector2( 1.0f / LUT_SIZE, LUT_SIZE - 1 ) );
				// Post exposure is in stops: 1 gives a factor of 2, -1 gives 0.5.
				ctx.finalPassMaterial.SetFloat( ID_PostExposure, RuntimeUtilities.Exp2( color_grading.postExposure ) );

				ctx.finalPassMaterial.EnableKeyword( "COLOR_GRADING_HDR_3D" );
			}
		}

		//
		// Bloom effect.
		//
		class BloomEffect
		{
			/// <summary>
			/// Cast to int and used as pass indices of the bloom material.
			/// </summary>
			private enum Pass
			{
				Prefilter,
				Downsample,
				Upsample
			}

			/// <summary>
			/// Upper limit on pyramid levels; both property-id arrays are sized to it.
			/// </summary>
			private const int MAX_PYRAMID_SIZE = 10;

			Material m_mat;

			RenderTexture m_bloom_tex; // Half-resolution bloom texture.

			int[] m_pyramid_down = new int[ MAX_PYRAMID_SIZE ];
			int[] m_pyramid_up = new int[ MAX_PYRAMID_SIZE ];

			public BloomEffect( PostFXResources resources )
			{
				m_mat = new Material( resources.bloomShader );

				for( int i = 0; i < MAX_PYRAMID_SIZE; ++i ) {
					m_pyramid_down[ i ] = Shader.PropertyToID( String.Format( "_BloomPyramidDown{0}", i ) );
					m_pyramid_up[ i ] = Shader.PropertyToID( String.Format( "_BloomPyramidUp{0}", i ) );
				}
			}

			public void Release()
			{
				destroy_if_exists( ref m_mat );
				destroy_if_exists( ref m_bloom_tex );
			}

			/// <summary>
			/// Persistent half-size target for the final upsample, made again when the size
			/// changes. The final pass samples it after every pyramid temporary is gone.
			/// </summary>
			private void check_bloom_tex( int w, int h )
			{
				if( m_bloom_tex == null || m_bloom_tex.width != w || m_bloom_tex.height != h ) {
					destroy_if_exists( ref m_bloom_tex );

					var format = RenderTextureFormat.RGB111110Float;
					m_bloom_tex = new RenderTexture( w, h, 0, format, RenderTextureReadWrite.Linear )
					{
						name             = "Bloom Texture",
						dimension        = TextureDimension.Tex2D,
						filterMode       = FilterMode.Bilinear,
						wrapMode         = TextureWrapMode.Clamp,
						anisoLevel       = 0,
						enableRandomWrite= false,
						volumeDepth      = 1,
						autoGenerateMips = false,
						useMipMap        = false,
						hideFlags        = HideFlags.HideAndDontSave
					};

					m_bloom_tex.Create();
				} else if( !m_bloom_tex.IsCreated() ) {
					m_bloom_tex.Create();
				}
			}

			/// <summary>
			/// Builds a downsample chain from the current target, upsamples back into m_bloom_tex,
			/// and hands that texture and the composite values to the final-pass material. The
			/// context's current target is not changed.
			/// </summary>
			public void RecordCommands( CommandBuffer cmds, PostFXContext ctx, BloomSettings bloom )
			{
				//
				// Pyramid construction.
				//
				cmds.BeginSample( "BloomPyramid" );

				int w = ctx.width / 2;
				int h = ctx.height / 2;

				check_bloom_tex( w, h );

				int mip = Mathf.Max( w, h );

				// The level count comes from the long side of the half-size image and from
				// diffusion. For 1920 x 1080 the long side is 960, and log2 960 ≈ 9.91; diffusion
				// 7 makes 6.91, so 6 levels with 0.5 + 0.91 = 1.41 sent as the sample scale. The
				// level count is clamped to 2..10.
				float fmip = Mathf.Log( mip, 2.0f ) + Mathf.Min( bloom.diffusion, 10.0f ) - 10.0f;
				int pyramid_size = Mathf.FloorToInt( fmip );
				int clamped_size = Mathf.Clamp( pyramid_size, 2, MAX_PYRAMID_SIZE );
				float frac_size = 0.5f + fmip - pyramid_size;

				m_mat.SetFloat( ID_SampleScale, frac_size );

				float threshold = Mathf.GammaToLinearSpace( bloom.threshold );
				float clamp = Mathf.GammaToLinearSpace( bloom.clamp );
				// The small constant keeps 0.25 / knee finite when threshold or softKnee is 0.
				// With threshold 1 (unchanged by the linear conversion) and softKnee 0.5, knee ≈
				// 0.5 and the params are ≈ (1, 0.5, 1, 0.5).
				float knee = threshold * bloom.softKnee + 1e-5f;

				var threshold_params = new Vector4( threshold,
													threshold - knee,
													knee * 2.0f,
													0.25f / knee );

				m_mat.SetVector( ID_Threshold, threshold_params );
				m_mat.SetVector( ID_Params, new Vector4( clamp, 0, 0, 0 ) );

				// Prefilter + pyramid first pass.
				RenderTargetIdentifier src = ctx.GetTarget();
				// Level i is drawn at the current w x h, which is then halved with a floor of 1.
				// Six levels give 960 x 540, 480 x 270, 240 x 135, 120 x 67, 60 x 33 and 30 x 16.
				// Each level also gets an up texture of the same size.
				for( int i = 0; i < clamped_size; ++i ) {
					int k = m_pyramid_down[ i ];
					int up_tex = m_pyramid_up[ i ];

					// Only the first level applies the threshold to the source; later levels only
					// downsample.
					int pass = ( i == 0 ) ? (int)Pass.Prefilter : (int)Pass.Downsample;

					var format = RenderTextureFormat.RGB111110Float;
					var desc = new RenderTextureDescriptor( w, h, format, 0, 1 )
					{
						autoGenerateMips = false,
						useMipMap        = false,
						dimension        = TextureDimension.Tex2D,
						volumeDepth      = 1,
						msaaSamples      = 1,
						enableRandomWrite= false,
						sRGB             = false
					};

					cmds.GetTemporaryRT( k, desc, FilterMode.Bilinear );
					cmds.GetTemporaryRT( up_tex, desc, FilterMode.Bilinear );

					cmds.SetGlobalTexture( ID_MainTex, src );
					cmds.SetRenderTarget( k );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

					src = k;
					w = DORNEMEXMath.iMax( w / 2, 1 );
					h = DORNEMEXMath.iMax( h / 2, 1 );
				}

				// We'll reconstruct from the end to the front.

				int first_chain_tex = m_pyramid_down[ clamped_size - 1 ];

				// Walks from the second-smallest level upward, starting from the smallest down
				// level. Each step combines down[i] (as _BloomTex) with the previous result (as
				// _MainTex) and writes up[i]; level 0 writes m_bloom_tex instead. Six levels make
				// five upsample draws.
				for( int i = clamped_size - 2; i >= 0; --i ) {
					int k = m_pyramid_down[ i ];

					// Last iteration we overwrite the bloom texture, so upsample into that.
					RenderTargetIdentifier dst = ( i == 0 ) ? m_bloom_tex : m_pyramid_up[ i ];

					int pass = (int)Pass.Upsample;

					cmds.SetGlobalTexture( ID_BloomTex, k );
					cmds.SetGlobalTexture( ID_MainTex, first_chain_tex );
					cmds.SetRenderTarget( dst );
					cmds.DrawProcedural( Matrix4x4.identity, m_mat, pass, MeshTopology.Triangles, 3 );

					first_chain_tex = m_pyramid_up[ i ];
				}

				// Both chains' temporaries are released, so the result survives only in
				// m_bloom_tex.
				for( int i = 0; i < clamped_size; ++i ) {
					cmds.ReleaseTemporaryRT( m_pyramid_down[ i ] );
					cmds.ReleaseTemporaryRT( m_pyramid_up[ i ] );
				}

				cmds.EndSample( "BloomPyramid" );

				//
				// Bloom composite.
				//
				var linear_color = bloom.color.linear;
				// Intensity 10 gives 2^1 - 1 = 1, and intensity 0 gives 0.
				float gain = RuntimeUtilities.Exp2( bloom.intensity / 10.0f ) - 1.0f;
				var shaderSettings = new Vector4( frac_size,
												  gain,
												  bloom.dirtIntensity,
												  (float)clamped_size );

				// Without a dirt texture, the library's black texture is bound in its place.
				var dirtTexture = bloom.dirtTexture == null ? RuntimeUtilities.blackTexture : bloom.dirtTexture;
				float dirtRatio = (float)dirtTexture.width / dirtTexture.height;
				float screenRatio = (float)ctx.width / ctx.height;

				var dirtTileOffset = new Vector4( 1.0f, 1.0f, 0.0f, 0.0f );
				// Produces a scale (xy) and offset (zw) that, used as uv * xy + zw, select the
				// middle part of the dirt texture at the screen's aspect. 16:9 dirt on a 4:3
				// screen gives x = 1.333 / 1.778 = 0.75 and z = 0.125. Equal ratios keep (1, 1, 0,
				// 0).
				if( dirtRatio > screenRatio )
				{
					dirtTileOffset.x = screenRatio / dirtRatio;
					dirtTileOffset.z = ( 1.0f - dirtTileOffset.x ) * 0.5f;
				}
				else if( screenRatio > dirtRatio )
				{
					dirtTileOffset.y = dirtRatio / screenRatio;
					dirtTileOffset.w = ( 1.0f - dirtTileOffset.y ) * 0.5f;
				}

				ctx.finalPassMaterial.SetVector( ID_Bloom_DirtTileOffset, dirtTileOffset );
				ctx.finalPassMaterial.SetVector( ID_Bloom_Settings, shaderSettings );
				ctx.finalPassMaterial.SetColor( ID_Bloom_Color, linear_color );
				ctx.finalPassMaterial.SetTexture( ID_Bloom_DirtTex, dirtTexture );
				ctx.finalPassMaterial.SetTexture( ID_BloomTex, m_bloom_tex );

				ctx.finalPassMaterial.EnableKeyword( "BLOOM" );
			}
		}

		//
		// Lutify effect.
		//
		class LutifyEffect
		{
			/// <summary>
			/// The 2D texture the current 3D LUT was built from. A different reference triggers a
			/// rebuild.
			/// </summary>
			Texture2D m_prev_lut2D;
			Texture3D m_lut3D;

			public LutifyEffect( PostFXResources resources )
			{
			}

			public void Release()
			{
				destroy_if_exists( ref m_lut3D );
			}

			/// <summary>
			/// Accepts only strips whose width is the height squared, such as 32 x 1024. Null
			/// fails.
			/// </summary>
			private bool valid_dimensions( Texture2D tex )
			{
				if( tex == null ) {
					return false;
				}

				if( tex.height * tex.height != tex.width ) {
					return false;
				}

				return true;
			}

			/// <summary>
			/// Rebuilds the 3D LUT when the lookup texture reference changes, then binds it and
			/// enables LUTIFY. An invalid texture returns before m_prev_lut2D is updated, so it is
			/// checked again every frame, and the final-pass material is left as it was.
			/// </summary>
			public void SetupFinalPass( PostFXContext ctx, LutifySettings lutify )
			{
				if( lutify.lookupTexture != m_prev_lut2D ) {
					// Convert the lut to 3D.
					if( !valid_dimensions( lutify.lookupTexture ) ) {
						return;
					}

					int lut_size = lutify.lookupTexture.height;
					// GetPixels needs a readable texture and returns rows bottom first.
					var pix2d = lutify.lookupTexture.GetPixels();
					var pix3d = new Color[ pix2d.Length ];

					//
					// Color need to be swapped to write into the z direction first.
					//
					for( int z = 0; z < lut_size; ++z ) {
						for( int y = 0; y < lut_size; ++y ) {
							for( int x = 0; x < lut_size; ++x ) {
								// Reversed index, since unity textures are upside down.
								int y2 = lut_size - y - 1;
								// Texture3D.SetPixels expects x fastest, then y, then z. The 3D
								// texel at (z, y, x) of these loops therefore comes from column x
								// * N + z of strip row N - 1 - y. With N = 32, texel (1, 0, 2)
								// reads column 65 of row 31.
								pix3d[ z + y * lut_size + x * lut_size * lut_size ] = pix2d[ x * lut_size + z + y2 * lut_size * lut_size ];
							}
						}
					}

					destroy_if_exists( ref m_lut3D );

					// ARGB32 without mips, hidden and never saved.
					m_lut3D = new Texture3D( lut_size, lut_size, lut_size, TextureFormat.ARGB32, false );
					m_lut3D.hideFlags = HideFlags.HideAndDontSave;
					m_lut3D.wrapMode = TextureWrapMode.Clamp;
					m_lut3D.filterMode = FilterMode.Bilinear;
					m_lut3D.SetPixels( pix3d );
					m_lut3D.Apply();

					m_prev_lut2D = lutify.lookupTexture;
				}

				if( m_lut3D == null ) {
					return;
				}

				// N = 32 gives 31 / 32 = 0.96875 and a half texel of 0.5 / 32 = 0.015625; z is the
				// blend amount.
				float line_percentage = (float)( m_lut3D.width - 1 ) / m_lut3D.width;
				Vector3 lutify_params = new Vector3( line_percentage, 0.5f / ( 1.0f * m_lut3D.width ), lutify.blend );

				ctx.finalPassMaterial.SetTexture( ID_LutifyLookupTex, m_lut3D );
				ctx.finalPassMaterial.SetVector( ID_LutifyParams, lutify_params );
				ctx.finalPassMaterial.EnableKeyword( "LUTIFY" );
			}
		}

		// Effect implementations.
		private FogEffect m_fog;
		private AntialiasingEffect m_antialiasing;
		private DepthOfFieldEffect m_depth_of_field;
		private MotionBlurEffect m_motion_blur;
		private BloomEffect m_bloom;
		private ColorGradingEffect m_color_grading;
		private LutifyEffect m_lutify;

		// Command buffers.
		private CommandBuffer m_opaque_fx_cmds;
		/// <summary>
		/// m_opaque_fx_cmds is attached to the camera and runs at BeforeImageEffectsOpaque.
		/// m_fx_cmds is executed directly at the end of OnRenderImage.
		/// </summary>
		private CommandBuffer m_fx_cmds;

		// Dynamic mask data.
		private RenderTexture m_dynamic_mask;
		/// <summary>
		/// Persistent half-size R8 mask, and the material whose three passes build it.
		/// </summary>
		private Material m_dynamic_mask_mat;

		// Final-pass data.
		private Material m_final_pass_mat;

		// Managed objects: views and materials.

		// The camera to which we are attached.
		private Camera m_camera;

		// The SSAO effect.
		private ISSAOEffect m_ssao;

		// Copy material.
		private Material m_copy_mat;

		// Effect-specific shader attributes.
		private static readonly int ID_AOColor                  = Shader.PropertyToID( "_AOColor" );
		/// <summary>
		/// Property ids are looked up once. Their names must match the shader properties exactly,
		/// and temporaries allocated under an id are also bound globally under that name.
		/// </summary>
		private static readonly int ID_Bloom_Color              = Shader.PropertyToID( "_Bloom_Color" );
		private static readonly int ID_Bloom_DirtTex            = Shader.PropertyToID( "_Bloom_DirtTex" );
		private static readonly int ID_Bloom_DirtTileOffset     = Shader.PropertyToID( "_Bloom_DirtTileOffset" );
		private static readonly int ID_Bloom_Settings           = Shader.PropertyToID( "_Bloom_Settings" );
		private static readonly int ID_BloomTex                 = Shader.PropertyToID( "_BloomTex" );
		private static readonly int ID_CameraWS                 = Shader.PropertyToID( "_CameraWS" );
		private static readonly int ID_CoCTex                   = Shader.PropertyToID( "_CoCTex" );
		private static readonly int ID_ColorBalance             = Shader.PropertyToID( "_ColorBalance" );
		private static readonly int ID_ColorFilter              = Shader.PropertyToID( "_ColorFilter" );
		private static readonly int ID_Combined1                = Shader.PropertyToID( "_Combined1" );
		private static readonly int ID_Combined2                = Shader.PropertyToID( "_Combined2" );
		private static readonly int ID_Combined3                = Shader.PropertyToID( "_Combined3" );
		private static readonly int ID_Depth                    = Shader.PropertyToID( "_Depth" );
		private static readonly int ID_DepthOfFieldTex          = Shader.PropertyToID( "_DepthOfFieldTex" );
		private static readonly int ID_DepthOfFieldTemp         = Shader.PropertyToID( "_DepthOfFieldTemp" );
		private static readonly int ID_DynamicMask              = Shader.PropertyToID( "_DynamicMask" );
		private static readonly int ID_Distance                 = Shader.PropertyToID( "_Distance" );
		private static readonly int ID_FinalBlendParameters     = Shader.PropertyToID( "_FinalBlendParameters" );
		private static readonly int ID_Flip                     = Shader.PropertyToID( "_Flip" );
		private static readonly int ID_FogDistanceParams        = Shader.PropertyToID( "_FogDistanceParams" );
		private static readonly int ID_FogHeightParams          = Shader.PropertyToID( "_FogHeightParams" );
		private static readonly int ID_FogSkyboxFactor          = Shader.PropertyToID( "_FogSkyboxFactor" );
		private static readonly int ID_FrustumCornersWS         = Shader.PropertyToID("_FrustumCornersWS");
		private static readonly int ID_FullResDynamicMask       = Shader.PropertyToID( "_FullResDynamicMask" );
		private static readonly int ID_Gain                     = Shader.PropertyToID( "_Gain" );
		private static readonly int ID_HistoryTex               = Shader.PropertyToID( "_HistoryTex" );
		private static readonly int ID_HueSatCon                = Shader.PropertyToID( "_HueSatCon" );
		private static readonly int ID_InvGamma                 = Shader.PropertyToID( "_InvGamma" );
		private static readonly int ID_Jitter                   = Shader.PropertyToID( "_Jitter" );
		private static readonly int ID_LensCoeff                = Shader.PropertyToID( "_LensCoeff" );
		private static readonly int ID_Lift                     = Shader.PropertyToID( "_Lift" );
		private static readonly int ID_LinearDepth              = Shader.PropertyToID( "_LinearDepth" );
		private static readonly int ID_LowDepth1                = Shader.PropertyToID( "_LowDepth1" );
		private static readonly int ID_LowDepth2                = Shader.PropertyToID( "_LowDepth2" );
		private static readonly int ID_LowDepth3                = Shader.PropertyToID( "_LowDepth3" );
		private static readonly int ID_LowDepth4                = Shader.PropertyToID( "_LowDepth4" );
		private static readonly int ID_Lut3D                    = Shader.PropertyToID( "_Lut3D" );
		private static readonly int ID_Lut3D_Params             = Shader.PropertyToID( "_Lut3D_Params" );
		private static readonly int ID_LutifyLookupTex          = Shader.PropertyToID( "_LutifyLookupTex" );
		private static readonly int ID_LutifyParams             = Shader.PropertyToID( "_LutifyParams" );
		private static readonly int ID_MainTex                  = Shader.PropertyToID( "_MainTex" );
		private static readonly int ID_MaxBlurRadius            = Shader.PropertyToID( "_MaxBlurRadius" );
		private static readonly int ID_MaxCoC                   = Shader.PropertyToID( "_MaxCoC" );
		private static readonly int ID_MotionVectors            = Shader.PropertyToID( "_MotionVectors" );
		private static readonly int ID_MSVOcclusionTexture      = Shader.PropertyToID( "_MSVOcclusionTexture" );
		private static readonly int ID_NeighborMaxTex           = Shader.PropertyToID( "_NeighborMaxTex" );
		private static readonly int ID_Occlusion1               = Shader.PropertyToID( "_Occlusion1" );
		private static readonly int ID_Occlusion2               = Shader.PropertyToID( "_Occlusion2" );
		private static readonly int ID_Occlusion3               = Shader.PropertyToID( "_Occlusion3" );
		private static readonly int ID_Occlusion4               = Shader.PropertyToID( "_Occlusion4" );
		private static readonly int ID_Output                   = Shader.PropertyToID( "_Output" );
		private static readonly int ID_PackedTex                = Shader.PropertyToID( "_PackedTex" );
		private static readonly int ID_Params                   = Shader.PropertyToID( "_Params" );
		private static readonly int ID_PostExposure             = Shader.PropertyToID( "_PostExposure" );
		private static readonly int ID_RcpAspect                = Shader.PropertyToID( "_RcpAspect" );
		private static readonly int ID_RcpMaxBlurRadius         = Shader.PropertyToID( "_RcpMaxBlurRadius" );
		private static readonly int ID_RcpMaxCoC                = Shader.PropertyToID( "_RcpMaxCoC" );
		private static readonly int ID_RenderViewportScaleFactor = Shader.PropertyToID( "_RenderViewportScaleFactor" );
		private static readonly int ID_SampleScale              = Shader.PropertyToID( "_SampleScale" );
		private static readonly int ID_SceneFogMode             = Shader.PropertyToID( "_SceneFogMode" );
		private static readonly int ID_SceneFogParams           = Shader.PropertyToID( "_SceneFogParams" );
		private static readonly int ID_Sharpness                = Shader.PropertyToID( "_Sharpness" );
		private static readonly int ID_Size                     = Shader.PropertyToID( "_Size" );
		private static readonly int ID_TaaParams                = Shader.PropertyToID( "_TaaParams" );
		private static readonly int ID_Threshold                = Shader.PropertyToID( "_Threshold" );
		private static readonly int ID_TiledDepth1              = Shader.PropertyToID( "_TiledDepth1" );
		private static readonly int ID_TiledDepth2              = Shader.PropertyToID( "_TiledDepth2" );
		private static readonly int ID_TiledDepth3              = Shader.PropertyToID( "_TiledDepth3" );
		private static readonly int ID_TiledDepth4              = Shader.PropertyToID( "_TiledDepth4" );
		private static readonly int ID_TileMax                  = Shader.PropertyToID( "_TileMax" );
		private static readonly int ID_TileMaxLoop              = Shader.PropertyToID( "_TileMaxLoop" );
		private static readonly int ID_TileMaxOffs              = Shader.PropertyToID( "_TileMaxOffs" );
		private static readonly int ID_Tile16                   = Shader.PropertyToID( "_Tile16" );
		private static readonly int ID_VelocityScale            = Shader.PropertyToID( "_VelocityScale" );
		private static readonly int ID_VelocityTex              = Shader.PropertyToID( "_VelocityTex" );

		// Compute shader variables.
		private static readonly int IDAdditionalParams = Shader.PropertyToID( "AdditionalParams" );
		/// <summary>
		/// Compute shader variable names, without the leading underscore the material properties
		/// use.
		/// </summary>
		private static readonly int IDAoResult         = Shader.PropertyToID( "AoResult" );
		private static readonly int IDDepth            = Shader.PropertyToID( "Depth" );
		private static readonly int IDDepthTex         = Shader.PropertyToID( "DepthTex" );
		private static readonly int IDDS2x             = Shader.PropertyToID( "DS2x" );
		private static readonly int IDDS4x             = Shader.PropertyToID( "DS4x" );
		private static readonly int IDDS8x             = Shader.PropertyToID( "DS8x" );
		private static readonly int IDDS16x            = Shader.PropertyToID( "DS16x" );
		private static readonly int IDDS2xAtlas        = Shader.PropertyToID( "DS2xAtlas" );
		private static readonly int IDDS4xAtlas        = Shader.PropertyToID( "DS4xAtlas" );
		private static readonly int IDDS8xAtlas        = Shader.PropertyToID( "DS8xAtlas" );
		private static readonly int IDDS16xAtlas       = Shader.PropertyToID( "DS16xAtlas" );
		private static readonly int IDgInvSliceDimension      = Shader.PropertyToID( "gInvSliceDimension" );
		private static readonly int IDgInvThicknessTable      = Shader.PropertyToID( "gInvThicknessTable" );
		private static readonly int IDgSampleWeightTable      = Shader.PropertyToID( "gSampleWeightTable" );
		private static readonly int IDHiResAO                 = Shader.PropertyToID( "HiResAO" );
		private static readonly int IDHiResDB                 = Shader.PropertyToID( "HiResDB" );
		private static readonly int IDInvHighResolution       = Shader.PropertyToID( "InvHighResolution" );
		private static readonly int IDInvLowResolution        = Shader.PropertyToID( "InvLowResolution" );
		private static readonly int IDLinearZ                 = Shader.PropertyToID( "LinearZ" );
		private static readonly int IDLoResAO1                = Shader.PropertyToID( "LoResAO1" );
		private static readonly int IDLoResDB                 = Shader.PropertyToID( "LoResDB" );
		private static readonly int IDOcclusion               = Shader.PropertyToID( "Occlusion" );
		private static readonly int IDZBufferParams           = Shader.PropertyToID( "ZBufferParams" );

		// Context for effects this frame.
		private PostFXContext m_ctx;

		private void Awake()
		{
			EnsureInitialized();
		}

		/// <summary>
		/// Awake has already run do_initialize, because Unity calls Awake before OnEnable. The
		/// buffer is re-recorded every OnPreCull, so attaching the same instance once is enough.
		/// </summary>
		private void OnEnable()
		{
			m_camera.AddCommandBuffer( CameraEvent.BeforeImageEffectsOpaque, m_opaque_fx_cmds );
		}

		/// <summary>
		/// Detaches the opaque buffer; OnPreCull still records into it while the component is
		/// disabled only if Unity keeps calling OnPreCull.
		/// </summary>
		private void OnDisable()
		{
			m_camera.RemoveCommandBuffer( CameraEvent.BeforeImageEffectsOpaque, m_opaque_fx_cmds );
		}

		private void OnDestroy()
		{
			// Release effects.
			m_ssao.Release();
			m_fog.Release();
			m_antialiasing.Release();
			m_depth_of_field.Release();
			m_motion_blur.Release();
			m_bloom.Release();
			m_color_grading.Release();
			m_lutify.Release();

			// Release dynamic mask stuff.
			destroy_if_exists( ref m_dynamic_mask );
			destroy_if_exists( ref m_dynamic_mask_mat );

			// Release shaders.
			destroy_if_exists( ref m_final_pass_mat );

			destroy_if_exists( ref m_copy_mat );
		}

		/// <summary>
		/// Fills the shared context for this frame and jitters the projection when TAA is on. It
		/// then rebuilds the opaque buffer with SSAO followed by fog on CameraTarget. The jitter
		/// happens before culling, so the frame renders with the offset, and the Unity SSAO path
		/// reads the jittered projection.
		/// </summary>
		private void OnPreCull()
		{
			// Every effect derives its texture sizes from these pixel dimensions.
			m_ctx.taaActive = m_settings.antialiasing.enabled;
			m_ctx.width = m_camera.pixelWidth;
			m_ctx.height = m_camera.pixelHeight;
			m_ctx.callback = m_native_callback;
			m_ctx.viewport = m_viewport_index;

			// Reset jitter (should only be active within a frame).
			if( m_settings.antialiasing.enabled ) {
				var jitter = m_antialiasing.JitterCamera( m_camera, m_settings.antialiasing );
				m_ctx.taaJitter = jitter;
				m_ctx.taaMotionBlending = m_settings.antialiasing.motionBlending;
			} else {
				m_ctx.taaJitter = Vector2.zero;
				m_ctx.taaMotionBlending = 0.0f;
			}

			// Enable motion and depth vectors.
			m_camera.depthTextureMode |= DepthTextureMode.MotionVectors | DepthTextureMode.Depth;

			// Reset render viewport scale factor.
			// If DRS is supported, it may have been modified by something in the pipeline.
			Shader.SetGlobalFloat( ID_RenderViewportScaleFactor, 1.0f );

			// Render fog pass.
			m_opaque_fx_cmds.Clear();

			// Releases any temporary that last frame's OnRenderImage left as the target, recording
			// that release into this buffer. Then it points the context at CameraTarget for SSAO
			// and fog.
			m_ctx.ReplaceTarget( m_opaque_fx_cmds, BuiltinRenderTextureType.CameraTarget );

			// Render SSAO.
			m_ssao.RecordCommands( m_opaque_fx_cmds, m_ctx, m_settings.ssao );

			// Render fog if desired.
			m_fog.RecordCommands( m_opaque_fx_cmds, m_ctx, m_settings.fog, m_enableFogRamp );
		}

		/// <summary>
		/// Records the main chain into m_fx_cmds and executes it immediately. The order is dynamic
		/// mask, TAA, depth of field and motion blur, then bloom, color grading and the lookup
		/// table, which only configure the final-pass material; a disabled one has its keyword
		/// turned off. The final draw reads the context's target, which may be src, the TAA history
		/// or an intermediate, and writes dst.
		/// </summary>
		[ImageEffectTransformsToLDR]
		private void OnRenderImage( RenderTexture src, RenderTexture dst )
		{
			m_fx_cmds.Clear();

			// Refreshed from the settings. taaJitter and taaMotionBlending keep the values
			// OnPreCull set.
			m_ctx.taaActive = m_settings.antialiasing.enabled;

			// Render the low-res dynamic mask.
			m_ctx.ReplaceTarget( m_fx_cmds, src );
			// Must come before TAA and motion blur, which read ctx.dynamicMask.
			render_mask( m_fx_cmds, m_ctx );

			//
			// Render fx.
			//

			// Antialiasing must always come first, since it likes to use
			// motion vectors, and because it has a bad temporal component.
			if( m_settings.antialiasing.enabled ) {
				m_antialiasing.RecordCommands( m_fx_cmds, m_ctx, m_settings.antialiasing );
			}

			if( m_settings.depthOfField.enabled ) {
				m_depth_of_field.RecordCommands( m_fx_cmds, m_ctx, m_settings.depthOfField );
			}

			// Motion blur must come next, since it trashes motion vectors.
			if( m_settings.motionBlur.enabled ) {
				m_motion_blur.RecordCommands( m_fx_cmds, m_ctx, m_settings.motionBlur );
			}

			// Bloom post fx.
			if( m_settings.bloom.enabled ) {
				m_bloom.RecordCommands( m_fx_cmds, m_ctx, m_settings.bloom );
			} else {
				m_final_pass_mat.DisableKeyword( "BLOOM" );
			}

			// Color grading also needs to come last, after any luminance-changing
			// effects like bloom.
			if( m_settings.colorGrading.enabled ) {
				m_color_grading.RecordCommands( m_fx_cmds, m_ctx, m_settings.colorGrading );
			} else {
				m_final_pass_mat.DisableKeyword( "COLOR_GRADING_HDR_3D" );
			}

			// Lutify needs to come last.
			if( m_settings.lutify.enabled ) {
				m_lutify.SetupFinalPass( m_ctx, m_settings.lutify );
			} else {
				m_final_pass_mat.DisableKeyword( "LUTIFY" );
			}

			//
			// Final pass.
			//
			bool backbuffer = ( dst == null );

			// Output to the backbuffer gets (1, 0); a render texture gets (-1, 1).
			Vector2 flip = backbuffer ? new Vector2( 1.0f, 0.0f ) : new Vector2( -1.0f, 1.0f );
			m_final_pass_mat.SetVector( ID_Flip, flip );

			// A null dst means the backbuffer.
			m_fx_cmds.SetRenderTarget( dst );
			m_fx_cmds.SetGlobalTexture( ID_MainTex, m_ctx.GetTarget() );
			m_fx_cmds.DrawProcedural( Matrix4x4.identity, m_final_pass_mat, 0, MeshTopology.Triangles, 3 );

			Graphics.ExecuteCommandBuffer( m_fx_cmds );
		}

		/// <summary>
		/// Undoes the jitter from OnPreCull. ResetProjectionMatrix returns the camera to its
		/// automatically computed projection.
		/// </summary>
		private void OnPostRender()
		{
			if( m_settings.antialiasing.enabled ) {
				m_camera.ResetProjectionMatrix();
			}
		}

		/// <summary>
		/// Creates the command buffers, materials and context, and loads settings from the profile
		/// if one is set. It chooses native or Unity SSAO by whether the platform renderer supplied
		/// a render-event callback, then builds every effect from m_resources.
		/// </summary>
		void do_initialize()
		{
			this.m_camera = GetComponent<Camera>();
			m_native_callback = PlatformProxy.platformFeatures.GetRenderer().GetRenderEventCallback();

			//
			// Allocate command buffers.
			//
			m_opaque_fx_cmds = new CommandBuffer { name = "DORNEMEX Opaque Image Effects" };
			m_fx_cmds = new CommandBuffer { name = "DORNEMEX Image Effects" };

			//
			// Allocate Shader materials.
			//
			m_dynamic_mask_mat = new Material( m_resources.dynamicMaskShader );

			m_final_pass_mat = new Material( m_resources.finalPassShader );
			m_copy_mat = new Material( m_resources.copyShader );

			//
			// Construct PostFX state.
			//
			m_ctx = new PostFXContext();
			m_ctx.camera = m_camera;
			m_ctx.cam_xform = m_camera.transform;
			m_ctx.finalPassMaterial = m_final_pass_mat;

			//
			// Setup effect-specific stuff.
			//
			RefreshSettingsFromProfile();

			// IntPtr.Zero means there is no native callback, so the Unity compute path is used.
			if( m_native_callback == IntPtr.Zero ) {
				m_ssao = new UnitySSAOEffect();
			} else {
				m_ssao = new NativeSSAOEffect();
			}

			m_fog = new FogEffect( m_resources );
			m_antialiasing = new AntialiasingEffect( m_resources );
			m_depth_of_field = new DepthOfFieldEffect( m_resources );
			m_motion_blur = new MotionBlurEffect( m_resources );
			m_bloom = new BloomEffect( m_resources );
			m_color_grading = new ColorGradingEffect( m_resources );
			m_lutify = new LutifyEffect( m_resources );

			// Only the SSAO effect has a separate Init; the other effects do their setup in their
			// constructors.
			m_ssao.Init( m_resources );
		}

		/// <summary>
		/// Keeps the persistent mask at w x h. It is made again when null or resized, and Create is
		/// called again if the GPU resource was lost.
		/// </summary>
		private void check_mask( int w, int h )
		{
			if( m_dynamic_mask == null
				|| m_dynamic_mask.width != w
				|| m_dynamic_mask.height != h ) {
				destroy_if_exists( ref m_dynamic_mask );

				var format = RenderTextureFormat.R8;
				m_dynamic_mask = new RenderTexture( w, h, 0, format, RenderTextureReadWrite.Linear )
				{
					name             = "Dynamic Object Mask",
					dimension        = TextureDimension.Tex2D,
					filterMode       = FilterMode.Bilinear,
					wrapMode         = TextureWrapMode.Clamp,
					anisoLevel       = 0,
					enableRandomWrite= false,
					volumeDepth      = 1,
					autoGenerateMips = false,
					useMipMap        = false,
					hideFlags        = HideFlags.HideAndDontSave
				};

				m_dynamic_mask.Create();
			} else if( !m_dynamic_mask.IsCreated() ) {
				m_dynamic_mask.Create();
			}
		}

		/// <summary>
		/// Draws passes 0 and 1 into a full-size R8 temporary with the camera's depth bound. Pass 2
		/// then draws that temporary, bound as _MainTex, into the half-size persistent mask. The
		/// mask stays in ctx.dynamicMask for TAA and motion blur.
		/// </summary>
		private void render_mask( CommandBuffer cmds, PostFXContext ctx )
		{
			check_mask( ctx.width / 2, ctx.height / 2 );

			cmds.BeginSample( "Dynamic Object Mask" );

			var q8_color_desc = new RenderTextureDescriptor(ctx.width, ctx.height, RenderTextureFormat.R8, 0, 1)
			{
				autoGenerateMips = false,
				useMipMap        = false,
				dimension        = TextureDimension.Tex2D,
				volumeDepth      = 1,
				msaaSamples      = 1,
				enableRandomWrite= false,
				sRGB             = false
			};

			cmds.GetTemporaryRT( ID_FullResDynamicMask, q8_color_desc, FilterMode.Bilinear );

			// Colour goes to the temporary while depth comes from CameraTarget.
			cmds.SetRenderTarget( ID_FullResDynamicMask, BuiltinRenderTextureType.CameraTarget );
			cmds.DrawProcedural( Matrix4x4.identity, m_dynamic_mask_mat, 0, MeshTopology.Triangles, 3 );

			cmds.DrawProcedural( Matrix4x4.identity, m_dynamic_mask_mat, 1, MeshTopology.Triangles, 3 );

			cmds.SetGlobalTexture( ID_MainTex, ID_FullResDynamicMask );

			cmds.SetRenderTarget( m_dynamic_mask );

			cmds.DrawProcedural( Matrix4x4.identity, m_dynamic_mask_mat, 2, MeshTopology.Triangles, 3 );

			cmds.ReleaseTemporaryRT( ID_FullResDynamicMask );

			cmds.EndSample( "Dynamic Object Mask" );

			ctx.dynamicMask = m_dynamic_mask;
		}

		//
		// Helper methods from here on down.
		//

		// Returns 1.0f / ( near * cot( FOV/2 ) )
		// Recall that cot( x ) = tan( 90 - x ).
		private static float calculate_tan_half_hfov( Camera cam )
		{
			// In a perspective matrix m00 is cot(hfov / 2), so this returns tan(hfov / 2); a 90°
			// horizontal FOV gives 1.
			return 1.0f / cam.projectionMatrix[ 0, 0 ];
		}

		private static float calculate_tan_half_vfov( Camera cam )
		{
			// Same with m11 and the vertical FOV: 60° gives about 0.577.
			return 1.0f / cam.projectionMatrix[ 1, 1 ];
		}

		// Computes ZBufferParams.
		private static Vector4 calculate_zbuffer_params( Camera cam )
		{
			// Uses the x and y layout of Unity's _ZBufferParams. With near 0.1 and far 1000, f/n =
			// 10000, giving (9999, 1) with a reversed Z buffer and (-9999, 10000) otherwise.
			float far = cam.farClipPlane;
			float near = cam.nearClipPlane;
			float f_n = far / near;

			if( SystemInfo.usesReversedZBuffer ) {
				return new Vector4( f_n - 1.0f, 1.0f, 0.0f, 0.0f );
			} else {
				return new Vector4( 1.0f - f_n, f_n, 0.0f, 0.0f );
			}
		}

		/// <summary>
		/// Destroys a Unity object and nulls the reference so the slot can be tested and refilled.
		/// Destroy itself is deferred to the end of the frame.
		/// </summary>
		private static void destroy_if_exists<T>( ref T obj ) where T : UnityEngine.Object
		{
			if( obj != null ) {
				GameObject.Destroy( obj );
				obj = null;
			}
		}
	}
}
