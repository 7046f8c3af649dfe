// Stand-in for the Unity engine: UnityEngine.Graphics. There is no renderer, so draw calls are
// counted for the frame and otherwise dropped.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Graphics
    {
        static int s_frame = -1;
        static int s_draws;

        /// <summary>Draw calls issued in the current frame.</summary>
        public static int drawCallsThisFrame { get { return s_frame == Time.frameCount ? s_draws : 0; } }

        /// <summary>
        /// Unity renders each call, but here calls only add to a per-frame counter, which is reset
        /// by the first call made in a new Time.frameCount.
        /// </summary>
        static void count(int n)
        {
            if (s_frame != Time.frameCount)
            {
                s_frame = Time.frameCount;
                s_draws = 0;
            }
            s_draws += n;
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            count(1);
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
        {
            count(1);
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties,
            ShadowCastingMode castShadows, bool receiveShadows, Transform probeAnchor, bool useLightProbes)
        {
            count(1);
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices, int count, MaterialPropertyBlock properties,
            ShadowCastingMode castShadows, bool receiveShadows, int layer, Camera camera)
        {
            if (count > 0)
            {
                Graphics.count(1);
            }
        }

        public static void ExecuteCommandBuffer(CommandBuffer buffer)
        {
            // Each command in the buffer counts as one draw, whatever it does.
            count(buffer.commandCount);
        }

        public static void Blit(Texture source, RenderTexture dest) { count(1); }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { count(1); }
    }
}
