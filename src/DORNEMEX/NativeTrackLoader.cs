/*
 * Loads a platform-specific binary of track render data through the platform renderer, and keeps
 * two quad meshes for building fixup objects. Awake registers the singleton as a restrictor on
 * DORNEMEXRaceMessageRelayer and builds the meshes. The Start coroutine then waits for AppManager,
 * resolves the file path, polls the loader each frame and stores the finalized resource handle.
 * Race messages are held back until that handle is stored. OnDestroy hands the handle back to the
 * renderer and destroys both meshes.
 */
using DORNEMEX.TrackSupport;
using DORNEMEX.Types;
using DORNEMEX.Globals;

using System;
using System.Collections;
using System.IO;
using UnityEngine;

using Rendering = UnityEngine.Rendering;

namespace DORNEMEX
{

    /// <summary>
    /// This class is responsible for loading a platform-specific track render
    /// file.
    /// </summary>
    public class NativeTrackLoader : MonoSingleton<NativeTrackLoader>, IMGIRaceMessageRelayRestrictor
    {
        [SerializeField]
        Material m_renderstate_fixup_material;

        /// <summary>
        /// Both quads share the same four positions. The first carries zero normals and tangents;
        /// the second carries clear colors and zero UV and UV2, and is used only as an additional
        /// vertex stream.
        /// </summary>
        Mesh m_renderstate_fixup_mesh1 = null, m_renderstate_fixup_mesh2 = null;

        /// <summary>
        /// Stays IntPtr.Zero until FinalizeLoader returns; OnDestroy passes it to UnloadResources.
        /// </summary>
        private IntPtr m_resources = IntPtr.Zero;

        bool m_messages_allowed = false;

        protected override void Awake()
        {
            base.Awake();

            // The Instance getter runs ahead of TryAddRestrictor, and its value is discarded.
            Util.Ignore( DORNEMEXRaceMessageRelayer.Instance );
            DORNEMEXRaceMessageRelayer.TryAddRestrictor( this );

            // A 0.2 by 0.2 square at z = 0, listed bottom-left, top-left, top-right, bottom-right.
            Vector3[] verts = new Vector3[4] {
                new Vector3( -0.1f, -0.1f, 0.0f ),
                new Vector3( -0.1f, 0.1f, 0.0f ),
                new Vector3( 0.1f, 0.1f, 0.0f ),
                new Vector3( 0.1f, -0.1f, 0.0f )
            };

            m_renderstate_fixup_mesh1 = new Mesh();
            m_renderstate_fixup_mesh2 = new Mesh();

            m_renderstate_fixup_mesh1.vertices = verts;
            m_renderstate_fixup_mesh1.normals = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
            m_renderstate_fixup_mesh1.tangents = new Vector4[] { Vector4.zero, Vector4.zero, Vector4.zero, Vector4.zero };

            m_renderstate_fixup_mesh2.vertices = verts;
            m_renderstate_fixup_mesh2.colors = new Color[] { Color.clear, Color.clear, Color.clear, Color.clear };
            m_renderstate_fixup_mesh2.uv = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
            m_renderstate_fixup_mesh2.uv2 = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };

            // Triangles (0,1,3) and (1,2,3) split the square along the top-left to bottom-right
            // diagonal.
            int[] indices = new int[6] { 0, 1, 3, 1, 2, 3 };
            m_renderstate_fixup_mesh1.triangles = indices;
            m_renderstate_fixup_mesh2.triangles = indices;

            // Passing true frees the CPU-side copy, so the vertex data can't be edited from script
            // after these calls.
            m_renderstate_fixup_mesh1.UploadMeshData( true );
            m_renderstate_fixup_mesh2.UploadMeshData( true );
        }

        IEnumerator Start()
        {
            // Wait until our project is in running state...
            while ( !AppManager.IsInited() )
            {
                yield return null;
            }

            // In game projects the name comes from the track's day asset bundle. ToLower runs
            // before Replace, so "Oval.SAB" becomes "oval_bundle.binary" under AssetBundles\Tracks
            // in the platform-specific streaming assets folder. Other run modes load a fixed local
            // file.
            string native_bundle_file;
            if ( AppManager.AppRunModeIsGameProject() )
            {
                IEventInfo event_info = DORNEMEXOptionsHub.GetGlobal().GetEventInfo();

                string path_assetbundles = Path.Combine( PlatformStreamingAssetsHelper.GetPath(
                    PlatformStreamingAssetsHelper.Location.PlatformSpecific ), "AssetBundles\\Tracks" );

                string bundle_name = event_info.track.dayAssets.assetBundle.ToLower().Replace(
                    ".sab", "_bundle.binary" );

                native_bundle_file = Path.Combine( path_assetbundles, bundle_name );
            }
            else
            {
                native_bundle_file = "C:\\temp\\renderbuilder_output.binary";
            }

            IPlatformRenderer platform_features = PlatformProxy.platformFeatures.GetRenderer();
            IntPtr loader = platform_features.CreateLoader( native_bundle_file );

            // Polled once per frame with no timeout, so messages stay held back for as long as the
            // loader is unfinished.
            while ( !platform_features.CheckLoaderFinished( loader ) )
            {
                yield return null;
            }

            m_resources = platform_features.FinalizeLoader( loader );

            // Set last, so the relayer lets messages through only once m_resources holds the
            // finalized handle.
            m_messages_allowed = true;
        }

        protected override void OnDestroy()
        {
            // If PlatformProxy no longer exists, the unload is skipped.
            if ( BaseSingleton<PlatformProxy>.isInstantiated )
            {
                PlatformProxy.platformFeatures.GetRenderer().UnloadResources( m_resources );
            }

            // Meshes made with new Mesh() belong to no GameObject and have to be destroyed
            // explicitly.
            if ( m_renderstate_fixup_mesh1 != null )
            {
                Destroy( m_renderstate_fixup_mesh1 );
                m_renderstate_fixup_mesh1 = null;
            }

            if ( m_renderstate_fixup_mesh2 != null )
            {
                Destroy( m_renderstate_fixup_mesh2 );
                m_renderstate_fixup_mesh2 = null;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Lets DORNEMEXRaceMessageRelayer hold back race messages until the track render data is
        /// loaded.
        /// </summary>
        bool IMGIRaceMessageRelayRestrictor.MessagesAreAllowed()
        {
            return m_messages_allowed;
        }

        /// <summary>
        /// Returns null when the renderer reports that no fixup is needed. Otherwise it returns a
        /// new root with two children, and the caller owns it. Child "1" on the Default layer draws
        /// the first quad, uses the second mesh as extra vertex streams and casts no shadows. Child
        /// "2" on the CarShadow layer draws the same quad with shadow casting on. The mesh and
        /// material are shared, so destroying the returned object leaves them intact.
        /// </summary>
        public GameObject ConstructRenderstateFixupObject()
        {
            if ( !PlatformProxy.platformFeatures.GetRenderer().RequiresRenderstateFixup() )
            {
                return null;
            }

            GameObject retVal = new GameObject( "RenderstateFixup" );

            GameObject go_one = new GameObject( "1" );
            GameObject go_two = new GameObject( "2" );

            go_one.layer = LayerMask.NameToLayer( "Default" );
            go_two.layer = LayerMask.NameToLayer( "CarShadow" );

            MeshFilter mf_one = go_one.AddComponent<MeshFilter>();
            mf_one.mesh = m_renderstate_fixup_mesh1;
            MeshRenderer mr_one = go_one.AddComponent<MeshRenderer>();
            mr_one.materials = new Material[] { m_renderstate_fixup_material };
            mr_one.motionVectorGenerationMode = MotionVectorGenerationMode.Camera;
            mr_one.additionalVertexStreams = m_renderstate_fixup_mesh2;
            mr_one.shadowCastingMode = Rendering.ShadowCastingMode.Off;

            MeshFilter mf_two = go_two.AddComponent<MeshFilter>();
            mf_two.mesh = m_renderstate_fixup_mesh1;
            MeshRenderer mr_two = go_two.AddComponent<MeshRenderer>();
            mr_two.materials = new Material[] { m_renderstate_fixup_material };
            mr_two.motionVectorGenerationMode = MotionVectorGenerationMode.Camera;
            mr_two.shadowCastingMode = Rendering.ShadowCastingMode.On;

            go_one.transform.SetParent( retVal.transform );
            go_two.transform.SetParent( retVal.transform );

            return retVal;
        }
    }
}
