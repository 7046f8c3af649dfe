/*
 * Implements IPlatformRenderer with empty work, so callers can run the same load and camera
 * sequence on any platform. A load counts as finished on its first check, and every handle it
 * gives back is IntPtr.Zero.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX
{
    /// <summary>
    /// For platforms without the native renderer plugin: the engine draws everything itself, so
    /// there is nothing to load, no plugin callback and no per-camera native state.
    /// </summary>
    public class NullPlatformRenderer : IPlatformRenderer
    {
        /// <summary>
        /// No loader is made, and the zero handle that goes on to CheckLoaderFinished and
        /// FinalizeLoader is never read.
        /// </summary>
        public IntPtr CreateLoader(string file_path)
        {
            return IntPtr.Zero;
        }

        public bool CheckLoaderFinished(IntPtr loader)
        {
            // Always true, so a caller polling for the load stops after one check.
            return true;
        }

        public IntPtr FinalizeLoader(IntPtr loader)
        {
            // Zero resources, which UnloadResources takes and ignores.
            return IntPtr.Zero;
        }

        public void UnloadResources(IntPtr resources)
        {
        }

        public IntPtr GetRenderEventCallback()
        {
            // A zero pointer is returned in place of a plugin render event callback.
            return IntPtr.Zero;
        }

        public void SetAnisotropicFilteringLimits(uint lower, uint upper)
        {
        }

        public void SetCameraParams(int viewport, ref CameraParameters cam_params)
        {
        }

        public void SetOpaqueFXParams(int viewport, ref OpaqueFXParams opaquefx_params)
        {
        }

        public void SetPostFXParams(int viewport, ref PostFXParams postfx_params)
        {
        }

        public void SetLightExcludedLayers(int layer_mask)
        {
        }

        public void SetStaticGroupVisibility(int group_idx, bool vis)
        {
        }

        public void SetupCamera(Camera cam, int viewport)
        {
        }

        public void CleanupCamera(Camera cam)
        {
        }

        /// <summary>
        /// False, since nothing here changes render state.
        /// </summary>
        public bool RequiresRenderstateFixup()
        {
            return false;
        }

        /// <summary>
        /// The command buffer is never attached, so DetachGBufferCommands has nothing to remove.
        /// </summary>
        public void AttachGBufferCommands(Camera cam, CommandBuffer cmds)
        {
        }

        public void DetachGBufferCommands(Camera cam, CommandBuffer cmds)
        {
        }
    }
}
