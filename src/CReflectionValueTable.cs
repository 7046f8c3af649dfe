using System;
using System.Reflection;
using CalmeNo;

/// <summary>
/// Reads a value file object's public fields by name as a value table. A key the object lacks
/// reads as zero, false or an empty string; test it with HasValue first.
/// </summary>
public class CReflectionValueTable : IValueTable
{
    private string m_name;
    private object m_data;

    public CReflectionValueTable(string name, NHostData.IValueFileObject o)
    {
        m_name = name;
        m_data = o == null ? null : o.GetData();
    }

    private object get(string key)
    {
        if (m_data == null)
        {
            return null;
        }
        FieldInfo fi = m_data.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
        return fi == null ? null : fi.GetValue(m_data);
    }

    public string GetName()
    {
        return m_name;
    }

    public bool HasValue(string key)
    {
        return m_data != null && m_data.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance) != null;
    }

    public float GetReal(string key)
    {
        object v = get(key);
        return v == null ? 0f : Convert.ToSingle(v);
    }

    public int GetInt(string key)
    {
        object v = get(key);
        return v == null ? 0 : Convert.ToInt32(v);
    }

    public bool GetBool(string key)
    {
        object v = get(key);
        return v != null && Convert.ToBoolean(v);
    }

    public Point3D GetPoint3D(string key)
    {
        object v = get(key);
        return v is Point3D ? (Point3D)v : default(Point3D);
    }

    public string GetString(string key)
    {
        object v = get(key);
        return v == null ? string.Empty : v.ToString();
    }

    /// <summary>
    /// A min and max pair read at t from 0 (min) to 1 (max); a single number is the same at every t.
    /// </summary>
    public float GetScale(string key, float t)
    {
        object v = get(key);
        if (v is Point2D)
        {
            Point2D p = (Point2D)v;
            return p.x + (p.y - p.x) * t;
        }
        return v == null ? 0f : Convert.ToSingle(v);
    }
}
