using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The skid marks of one tire on one kind of surface. While the tire skids, each update adds a
    /// quad from the last point to the new one; the marks are kept in a ring, so the oldest go once
    /// MAX_SEGMENTS are down. The mesh is rebuilt on draw when marks were added.
    /// </summary>
    public class DORNEMEXSkidController
    {
        private const int MAX_SEGMENTS = 256;

        /// <summary>
        /// A new point is taken only this far (in metres) from the last one.
        /// </summary>
        private const float MIN_SEGMENT_LENGTH = 0.25f;

        private struct Segment
        {
            public Vector3 start_left;
            public Vector3 start_right;
            public Vector3 end_left;
            public Vector3 end_right;
            public float start_alpha;
            public float end_alpha;
        }

        private readonly Material m_material;
        private readonly float m_half_width;
        private readonly Segment[] m_segments = new Segment[MAX_SEGMENTS];
        private int m_segment_count;
        private int m_next_segment;

        private bool m_skidding;
        private Vector3 m_last_point;
        private Vector3 m_last_side;
        private float m_last_alpha;
        private bool m_has_last_side;

        private Mesh m_mesh;
        private bool m_dirty;

        public DORNEMEXSkidController(Material material, float width)
        {
            m_material = material;
            m_half_width = 0.5f * width;
            m_mesh = new Mesh();
            m_mesh.name = "Skid Marks";
            m_mesh.MarkDynamic();
        }

        /// <summary>
        /// Marks kept at the moment.
        /// </summary>
        public int segmentCount
        {
            get { return m_segment_count; }
        }

        public bool isSkidding
        {
            get { return m_skidding; }
        }

        /// <summary>
        /// Extends the trail to point while skidding; the mark's opacity follows amount (0 to 1).
        /// A false skidding ends the trail.
        /// </summary>
        public void UpdateSkid(bool skidding, float amount, Vector3 point, Vector3 normal)
        {
            if (!skidding)
            {
                StopSkidding();
                return;
            }

            float alpha = Mathf.Clamp01(amount);

            if (!m_skidding)
            {
                m_skidding = true;
                m_has_last_side = false;
                m_last_point = point;
                m_last_alpha = alpha;
                return;
            }

            Vector3 dir = point - m_last_point;
            if (dir.sqrMagnitude < MIN_SEGMENT_LENGTH * MIN_SEGMENT_LENGTH)
            {
                return;
            }

            Vector3 side = Vector3.Cross(dir, normal).normalized * m_half_width;
            Vector3 last_side = m_has_last_side ? m_last_side : side;

            Segment s;
            s.start_left = m_last_point - last_side;
            s.start_right = m_last_point + last_side;
            s.end_left = point - side;
            s.end_right = point + side;
            s.start_alpha = m_last_alpha;
            s.end_alpha = alpha;
            add_segment(s);

            m_last_point = point;
            m_last_side = side;
            m_last_alpha = alpha;
            m_has_last_side = true;
        }

        private void add_segment(Segment s)
        {
            m_segments[m_next_segment] = s;
            m_next_segment = (m_next_segment + 1) % MAX_SEGMENTS;
            if (m_segment_count < MAX_SEGMENTS)
            {
                ++m_segment_count;
            }
            m_dirty = true;
        }

        /// <summary>
        /// Ends the current trail; the marks already down stay.
        /// </summary>
        public void StopSkidding()
        {
            m_skidding = false;
        }

        /// <summary>
        /// Removes every mark.
        /// </summary>
        public void Reset()
        {
            m_skidding = false;
            m_segment_count = 0;
            m_next_segment = 0;
            m_dirty = true;
        }

        private void rebuild_mesh()
        {
            Vector3[] verts = new Vector3[m_segment_count * 4];
            Color[] colors = new Color[m_segment_count * 4];
            Vector2[] uvs = new Vector2[m_segment_count * 4];
            int[] indices = new int[m_segment_count * 6];

            for (int i = 0; i < m_segment_count; ++i)
            {
                Segment s = m_segments[i];
                int v = 4 * i;
                verts[v + 0] = s.start_left;
                verts[v + 1] = s.start_right;
                verts[v + 2] = s.end_left;
                verts[v + 3] = s.end_right;

                colors[v + 0] = colors[v + 1] = new Color(1f, 1f, 1f, s.start_alpha);
                colors[v + 2] = colors[v + 3] = new Color(1f, 1f, 1f, s.end_alpha);

                uvs[v + 0] = new Vector2(0f, 0f);
                uvs[v + 1] = new Vector2(1f, 0f);
                uvs[v + 2] = new Vector2(0f, 1f);
                uvs[v + 3] = new Vector2(1f, 1f);

                int t = 6 * i;
                indices[t + 0] = v + 0;
                indices[t + 1] = v + 2;
                indices[t + 2] = v + 1;
                indices[t + 3] = v + 1;
                indices[t + 4] = v + 2;
                indices[t + 5] = v + 3;
            }

            m_mesh.Clear();
            m_mesh.vertices = verts;
            m_mesh.colors = colors;
            m_mesh.uv = uvs;
            m_mesh.SetTriangles(indices, 0);
            m_mesh.UploadMeshData(false);
            m_dirty = false;
        }

        public void DrawSkids()
        {
            if (m_dirty)
            {
                rebuild_mesh();
            }

            if (m_segment_count > 0)
            {
                Graphics.DrawMesh(m_mesh, Matrix4x4.identity, m_material, 0);
            }
        }

        public void Destroy()
        {
            Object.Destroy(m_mesh);
            m_mesh = null;
        }
    }
}
