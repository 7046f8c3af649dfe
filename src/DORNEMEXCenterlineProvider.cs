using UnityEngine;

/// <summary>
/// The track's centerline for the physics: positions and headings by the fraction of a lap run.
/// A track scene without a centerline gets a quarter-mile oval around the origin.
/// </summary>
public class DORNEMEXCenterlineProvider
{
    public const float DEFAULT_OVAL_LENGTH = 402.336f;

    private static DORNEMEXCenterlineProvider s_global;

    private Vector3[] m_points;
    private float[] m_dist;
    private float m_length;

    public DORNEMEXCenterlineProvider()
    {
        set_points(make_oval(DEFAULT_OVAL_LENGTH));
        s_global = this;
    }

    /// <summary>
    /// The current race's centerline, or null outside a race.
    /// </summary>
    public static DORNEMEXCenterlineProvider TryGlobal()
    {
        return s_global;
    }

    public void NotifyAwake(PhysDLLGameDataObjects gdp)
    {
        if (gdp.centerline != null && gdp.centerline.GetPoints().Length >= 3)
        {
            set_points(gdp.centerline.GetPoints());
        }
    }

    /// <summary>
    /// Two straights joined by half circles, each straight as long as a half circle's arc.
    /// </summary>
    private static Vector3[] make_oval(float length)
    {
        const int PER_PART = 16;
        float r = length / (4f * Mathf.PI);
        float straight = Mathf.PI * r;
        Vector3[] p = new Vector3[PER_PART * 4];
        int n = 0;
        for (int i = 0; i < PER_PART; ++i)
        {
            p[n++] = new Vector3(r, 0f, -straight * 0.5f + straight * i / PER_PART);
        }
        for (int i = 0; i < PER_PART; ++i)
        {
            float a = Mathf.PI * i / PER_PART;
            p[n++] = new Vector3(r * Mathf.Cos(a), 0f, straight * 0.5f + r * Mathf.Sin(a));
        }
        for (int i = 0; i < PER_PART; ++i)
        {
            p[n++] = new Vector3(-r, 0f, straight * 0.5f - straight * i / PER_PART);
        }
        for (int i = 0; i < PER_PART; ++i)
        {
            float a = Mathf.PI + Mathf.PI * i / PER_PART;
            p[n++] = new Vector3(r * Mathf.Cos(a), 0f, -straight * 0.5f + r * Mathf.Sin(a));
        }
        return p;
    }

    private void set_points(Vector3[] points)
    {
        m_points = points;
        m_dist = new float[points.Length + 1];
        for (int i = 0; i < points.Length; ++i)
        {
            m_dist[i + 1] = m_dist[i] + Vector3.Distance(points[i], points[(i + 1) % points.Length]);
        }
        m_length = m_dist[points.Length];
    }

    public float GetLength()
    {
        return m_length;
    }

    /// <summary>
    /// The position at fraction f of the lap (wrapped into 0..1) and the driving direction there.
    /// </summary>
    public Vector3 GetPosition(float f, out Vector3 direction)
    {
        f = f - Mathf.Floor(f);
        float d = f * m_length;
        int i = 0;
        while (i < m_points.Length - 1 && m_dist[i + 1] < d)
        {
            i++;
        }
        Vector3 a = m_points[i];
        Vector3 b = m_points[(i + 1) % m_points.Length];
        float seg = m_dist[i + 1] - m_dist[i];
        direction = seg > 0f ? (b - a) / seg : Vector3.forward;
        return seg > 0f ? Vector3.Lerp(a, b, (d - m_dist[i]) / seg) : a;
    }

    public Bounds GetBounds()
    {
        Bounds b = new Bounds(m_points[0], Vector3.zero);
        for (int i = 1; i < m_points.Length; ++i)
        {
            b.Encapsulate(m_points[i]);
        }
        return b;
    }
}
