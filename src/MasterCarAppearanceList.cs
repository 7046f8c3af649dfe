/*
 * Asset listing car appearance loader infos, looked up by CarAppearanceId.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MasterCarAppearanceList : ScriptableObject
{
    [SerializeField]
    private List<CarAppearanceLoaderInfo> m_appearances;

    public ICarAppearanceLoaderInfo GetById(CarAppearanceId id)
    {
        int idx = 0;
        // FindIndex returns the position of the first entry whose id matches.
        idx = m_appearances.FindIndex(x => { return x.id == id; });

        return m_appearances[idx];
    }
}
