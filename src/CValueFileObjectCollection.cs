using System.Collections.Generic;

/// <summary>
/// A value file built from objects: entries keep the order they were added in, and several may
/// share a name.
/// </summary>
public class CValueFileObjectCollection : NHostData.IValueFileObjectCollection
{
    private string m_name;
    private List<CValueFileObject> m_objects = new List<CValueFileObject>();

    public CValueFileObjectCollection(string name)
    {
        m_name = name;
    }

    public void AddObject(string name, object o)
    {
        m_objects.Add(new CValueFileObject(name, o));
    }

    public string GetName()
    {
        return m_name;
    }

    public int GetCount()
    {
        return m_objects.Count;
    }

    public NHostData.IValueFileObject GetByIndex(int idx)
    {
        return m_objects[idx];
    }

    /// <summary>
    /// The first entry with this name wins.
    /// </summary>
    public object GetObject(string name)
    {
        for (int i = 0; i < m_objects.Count; ++i)
        {
            if (m_objects[i].GetName() == name)
            {
                return m_objects[i].GetData();
            }
        }
        return null;
    }
}
