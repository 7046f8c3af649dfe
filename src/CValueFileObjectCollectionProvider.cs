using System.Collections.Generic;

/// <summary>
/// Every value file offered to the physics engine for one race, by file name, and the track info
/// objects by their table name.
/// </summary>
public class CValueFileObjectCollectionProvider : NHostData.IValueFileObjectCollectionProvider
{
    private List<NHostData.IValueFileObjectCollection> m_collections = new List<NHostData.IValueFileObjectCollection>();
    private List<CValueFileObject> m_track_info = new List<CValueFileObject>();

    public void AddCollection(NHostData.IValueFileObjectCollection c)
    {
        m_collections.Add(c);
    }

    public void AddTrackInfoObject(string name, object o)
    {
        m_track_info.Add(new CValueFileObject(name, o));
    }

    /// <summary>
    /// Null when no collection has this name.
    /// </summary>
    public NHostData.IValueFileObjectCollection GetObjectCollection(string name)
    {
        for (int i = 0; i < m_collections.Count; ++i)
        {
            if (m_collections[i].GetName() == name)
            {
                return m_collections[i];
            }
        }
        return null;
    }

    public NHostData.IValueFileObject GetTrackInfoObject(string name)
    {
        for (int i = 0; i < m_track_info.Count; ++i)
        {
            if (m_track_info[i].GetName() == name)
            {
                return m_track_info[i];
            }
        }
        return null;
    }
}
