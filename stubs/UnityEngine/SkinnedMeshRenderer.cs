// Stand-in for the Unity engine: UnityEngine.SkinnedMeshRenderer, a renderer for a skinned mesh.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField]
        Mesh m_mesh;

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; }
        }

        public float GetBlendShapeWeight(int index) { return 0f; }

        public void SetBlendShapeWeight(int index, float value) { }
    }
}
