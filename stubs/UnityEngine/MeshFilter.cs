// Stand-in for the Unity engine: UnityEngine.MeshFilter, holds the mesh its renderer draws. Content
// gives the mesh in the field m_mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_mesh;

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; }
        }

        /// <summary>The filter's own copy of its mesh, made on first use as the engine does.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_mesh != null && !m_own_mesh)
                {
                    m_mesh = Object.Instantiate(m_mesh);
                    m_own_mesh = true;
                }
                return m_mesh;
            }
            set
            {
                m_mesh = value;
                m_own_mesh = true;
            }
        }

        bool m_own_mesh;
    }
}
