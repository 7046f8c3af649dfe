using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX
{
	/// <summary>
	/// Ids for the native render plugin callback that GetRenderEventCallback returns; changing the
	/// order shifts the ids the plugin sees.
	/// </summary>
	public enum RenderEvent
	{
		LOAD,
		GBUFFER,
		OPAQUE_EFFECTS,
		POST_EFFECTS,
	}

	/// <summary>
	/// Passed by ref to native code, so the field order and types set the memory layout the plugin
	/// reads.
	/// </summary>
	public struct CameraParameters
	{
		public Matrix4x4	culling_matrix;		// working around the view frustum issues when placing the camera
	    public Matrix4x4    projection_matrix;
	    public Matrix4x4    view_matrix;

		public Vector4		camera_position;

		/// <summary>
		/// Holds the depth-buffer linearization constants in a Vector4, the same kind of value
		/// Unity hands to shaders.
		/// </summary>
		public Vector4		zbuffer_params;

	    public uint         camera_width;
	    public uint         camera_height;

	    public LightProbe   ambient_probe;

	    public bool         hdr;
	};

	/// <summary>
	/// Native texture handles for the opaque-effects pass; the field order must match the plugin's
	/// layout.
	/// </summary>
	public struct OpaqueFXParams
	{
		// Read/write linear depth (render target)
		public IntPtr		linear_depth;

		// Downsampled depth buffer 1
		public IntPtr		low_depth1;

		// Downsampled depth buffer 2
		public IntPtr		low_depth2;

		// Downsampled depth for tiled deferred volumetric lighting (pass 1)
		public IntPtr		tiled_depth1;

		// Downsampled depth for tiled deferred volumetric lighting (pass 2)
		public IntPtr		tiled_depth2;

		// Multi-scale volumetric obscurance
		public IntPtr		msvocclusion;

		public SSAOParams	ssao;
	};

	/// <summary>
	/// Nested by value inside OpaqueFXParams, so changing any field here also changes that struct's
	/// layout.
	/// </summary>
	public struct SSAOParams
    {
    	public bool 	enabled;
        public float	intensity;
        public Vector3	color;
        public float	thickness_modifier;
        public float	noise_filter_tolerance;
        public float	blur_tolerance;
        public float	upsample_tolerance;
    };

	/// <summary>
	/// Native texture handles for the post-effects pass; the optional inputs may be zero.
	/// </summary>
	public struct PostFXParams
	{
		public IntPtr		resolved_depth;		// read-only, view-space depth buffer (optional)
		public IntPtr		motion_vectors;		// read-only, encoded object motion vectors (optional)
		public IntPtr		source;				// read-only (pre-multiplied alpha)
		public IntPtr		destination;		// write-only (pre-multiplied alpha)
	};

	/// <summary>
	/// Selects which colour table a palette lookup uses.
	/// </summary>
	public enum PaletteType
	{
		PaintKit,
		Hair,
		Skin,
		Eye,
		Outfit,
		Car,
	};

	// platform specific native renderer
	public interface IPlatformRenderer
	{
		// resource loading
		IntPtr		CreateLoader					(string file_path);
		/// <summary>
		/// Poll this until it returns true, then call FinalizeLoader to get the resource handle
		/// that UnloadResources later frees.
		/// </summary>
		bool		CheckLoaderFinished				(IntPtr loader);
		IntPtr		FinalizeLoader					(IntPtr loader);
		void		UnloadResources					(IntPtr resources);

		/// <summary>
		/// Hand this pointer to a command buffer plugin event together with a RenderEvent id.
		/// </summary>
		IntPtr		GetRenderEventCallback			();

		/// <summary>
		/// The lower and upper anisotropy bounds the native renderer should apply.
		/// </summary>
		void		SetAnisotropicFilteringLimits	(uint lower, uint upper);

		// per viewport parameters
		void		SetCameraParams					(int viewport, ref CameraParameters cam_params);
		/// <summary>
		/// Viewport index selects per-viewport state, as in split screen.
		/// </summary>
		void		SetOpaqueFXParams				(int viewport, ref OpaqueFXParams opaquefx_params);
		void		SetPostFXParams					(int viewport, ref PostFXParams postfx_params);

		/// <summary>
		/// Layer bits excluded from lighting, laid out like a Unity layer mask.
		/// </summary>
		void		SetLightExcludedLayers			(int layer_mask);
		void		SetStaticGroupVisibility		(int group_idx, bool vis);

		// camera setup
		void		SetupCamera						(Camera cam, int viewport);
		/// <summary>
		/// Pairs with SetupCamera; call it before the camera is destroyed or reused.
		/// </summary>
		void		CleanupCamera					(Camera cam);

		/// <summary>
		/// When true, the caller restores the render state after native draws.
		/// </summary>
		bool		RequiresRenderstateFixup		();

		/// <summary>
		/// Attach and Detach must be given the same command buffer so it is taken off the camera
		/// again.
		/// </summary>
		void		AttachGBufferCommands			(Camera cam, CommandBuffer cmds);
		void		DetachGBufferCommands			(Camera cam, CommandBuffer cmds);
	}
} // end namespace
