// Stand-in for the Unity engine: UnityEngine.MeshRenderer, draws the mesh of the MeshFilter beside it.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;

        /// <summary>A mesh whose per-vertex data is drawn over the filter's mesh.</summary>
        public Mesh additionalVertexStreams { get; set; }
    }
}
