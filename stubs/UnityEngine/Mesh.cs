// Stand-in for the Unity engine: UnityEngine.Mesh. The geometry set by script is kept in memory;
// nothing is uploaded.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object, IArtAsset, IEngineCopy
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        Color[] m_colors = new Color[0];
        Vector4[] m_tangents = new Vector4[0];
        Vector2[] m_uv2 = new Vector2[0];
        readonly List<int[]> m_submeshes = new List<int[]> { new int[0] };
        readonly List<MeshTopology> m_topologies = new List<MeshTopology> { MeshTopology.Triangles };

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = (Vector3[])value.Clone(); }
        }

        /// <summary>
        /// These array setters take an array of any length. Unity rejects normals, uv, colors,
        /// tangents or uv2 whose length differs from the vertex count.
        /// </summary>
        public Vector3[] normals
        {
            get { return (Vector3[])m_normals.Clone(); }
            set { m_normals = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            set { m_uv = (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
            set { m_colors = (Color[])value.Clone(); }
        }

        /// <summary>The colors as bytes; the same colors as colors.</summary>
        public Color32[] colors32
        {
            get { return System.Array.ConvertAll(m_colors, c => (Color32)c); }
            set { m_colors = System.Array.ConvertAll(value, c => (Color)c); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])m_tangents.Clone(); }
            set { m_tangents = (Vector4[])value.Clone(); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])m_uv2.Clone(); }
            set { m_uv2 = (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return GetTriangles(0); }
            set { SetTriangles(value, 0); }
        }

        public int vertexCount { get { return m_vertices.Length; } }

        public int subMeshCount
        {
            get { return m_submeshes.Count; }
            set
            {
                while (m_submeshes.Count < value)
                {
                    m_submeshes.Add(new int[0]);
                    m_topologies.Add(MeshTopology.Triangles);
                }
                while (m_submeshes.Count > value && m_submeshes.Count > 1)
                {
                    m_submeshes.RemoveAt(m_submeshes.Count - 1);
                    m_topologies.RemoveAt(m_topologies.Count - 1);
                }
            }
        }

        public Bounds bounds { get; set; }

        public int[] GetTriangles(int submesh) { return (int[])m_submeshes[submesh].Clone(); }

        public int[] GetIndices(int submesh) { return GetTriangles(submesh); }

        public void SetTriangles(int[] triangles, int submesh) { SetTriangles(triangles, submesh, true); }

        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds) { SetIndices(triangles, MeshTopology.Triangles, submesh, calculateBounds); }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { SetIndices(indices, topology, submesh, true); }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
        {
            // A submesh index past the end grows subMeshCount here. Unity logs an error for an
            // out-of-range submesh and sets nothing.
            if (submesh >= m_submeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            // Indices are stored without checking them against vertexCount. Unity refuses indices
            // that point past the vertex array.
            m_submeshes[submesh] = (int[])indices.Clone();
            m_topologies[submesh] = topology;
            if (calculateBounds)
            {
                RecalculateBounds();
            }
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (Vector3 v in m_vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        void IEngineCopy.CopyEngineState(Object source)
        {
            Mesh src = (Mesh)source;
            m_vertices = (Vector3[])src.m_vertices.Clone();
            m_normals = (Vector3[])src.m_normals.Clone();
            m_uv = (Vector2[])src.m_uv.Clone();
            m_colors = (Color[])src.m_colors.Clone();
            m_tangents = (Vector4[])src.m_tangents.Clone();
            m_uv2 = (Vector2[])src.m_uv2.Clone();
            m_submeshes.Clear();
            m_topologies.Clear();
            for (int i = 0; i < src.m_submeshes.Count; ++i)
            {
                m_submeshes.Add((int[])src.m_submeshes[i].Clone());
                m_topologies.Add(src.m_topologies[i]);
            }
            bounds = src.bounds;
        }

        public void MarkDynamic() { }

        /// <summary>
        /// Nothing changes here, and the mesh stays readable. In Unity, passing true frees the
        /// script-side copy, and the mesh is no longer readable.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_tangents = new Vector4[0];
            m_uv2 = new Vector2[0];
            for (int i = 0; i < m_submeshes.Count; ++i)
            {
                m_submeshes[i] = new int[0];
            }
        }
    }
}
