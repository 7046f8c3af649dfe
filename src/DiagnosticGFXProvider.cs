/*
 * Collects debug shapes pushed through the host interface, flat-colored triangles and spheres, and
 * draws them as Unity gizmos. Triangles are kept as parallel lists of positions, normals, UVs,
 * colors and indices, with three entries each per triangle, which RenderGizmos packs into a
 * temporary Mesh. Spheres are kept as separate records and drawn one by one. Shapes stay until
 * Clear, so they build up across RenderGizmos calls until the caller clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using CalmeNo;

class DiagnosticGFXProvider : NHostData.IDiagnosticGFXProvider
{
    public DiagnosticGFXProvider()
    {
        // These are starting capacities only; the lists grow past them as needed.
        m_p = new List<Vector3>(1024);
        m_n = new List<Vector3>(1024);

        m_uv = new List<Vector2>(1024);
        m_col = new List<Color32>(1024);
        m_tri = new List<int>(3 * 1024);
        m_sphere = new List<Sphere>(128);
    }

    /// <summary>
    /// Unpacks ARGB with alpha in the top byte, then red, green and blue, so 0x80FF0000 gives
    /// r=255, g=0, b=0, a=128.
    /// </summary>
    static Color32 make_color32(int argb_color)
    {
        byte r = (byte)((argb_color >> 16) & 0xff);
        byte g = (byte)((argb_color >> 8) & 0xff);
        byte b = (byte)((argb_color >> 0) & 0xff);
        byte a = (byte)((argb_color >> 24) & 0xff);
        return new Color32(r, g, b, a);
    }

    void NHostData.IDiagnosticGFXProvider.AddTriangle(int argb_color, Point3D a, Point3D b, Point3D c)
    {
        // New indices start at the current vertex count, so each triangle gets its own three
        // vertices and none are shared.
        int start_idx = m_p.Count;
        m_p.Add(a.Convert());
        m_p.Add(b.Convert());
        m_p.Add(c.Convert());

        Vector2 uv = new Vector2(0.0f, 0.0f);
        m_uv.Add(uv);
        m_uv.Add(uv);
        m_uv.Add(uv);

        // Every triangle gets an up-facing normal, whatever its actual orientation.
        Vector3 n = new Vector3(0.0f, 1.0f, 0.0f);
        m_n.Add(n);
        m_n.Add(n);
        m_n.Add(n);

        Color32 col = make_color32(argb_color);
        m_col.Add(col);
        m_col.Add(col);
        m_col.Add(col);

        m_tri.Add(start_idx);
        m_tri.Add(start_idx + 1);
        m_tri.Add(start_idx + 2);
    }

    void NHostData.IDiagnosticGFXProvider.AddSphere(int argb_color, Point3D center, float rad)
    {
        m_sphere.Add(new Sphere(make_color32(argb_color), center.Convert(), rad));
    }

    void NHostData.IDiagnosticGFXProvider.Clear()
    {
        m_p.Clear();
        m_uv.Clear();
        m_col.Clear();
        m_tri.Clear();
        m_n.Clear();

        m_sphere.Clear();
    }

    public void RenderGizmos()
    {
        for (int x = 0; x < m_sphere.Count; x++)
        {
            Gizmos.color = m_sphere[x].col;
            Gizmos.DrawSphere(m_sphere[x].center, m_sphere[x].rad);
        }

        if (m_p.Count > 0)
        {
            // A new mesh is built on each call and destroyed right after drawing.
            Mesh mesh = new Mesh();
            mesh.vertices = m_p.ToArray();
            mesh.uv = m_uv.ToArray();
            mesh.colors32 = m_col.ToArray();
            // Triangles are assigned after vertices because Unity checks the indices against the
            // vertex count already set.
            mesh.triangles = m_tri.ToArray();
            mesh.normals = m_n.ToArray();

            Gizmos.DrawMesh(mesh);
            GameObject.Destroy(mesh);
        }
    }

    struct Sphere
    {
        public Sphere(Color32 _col, Vector3 _center, float _rad)
        {
            col = _col;
            center = _center;
            rad = _rad;
        }

        public Color32 col;
        public Vector3 center;
        public float rad;
    }

    List<Vector3> m_p;
    List<Vector3> m_n;

    List<Vector2> m_uv;
    List<Color32> m_col;
    List<int> m_tri;

    List<Sphere> m_sphere;
}
