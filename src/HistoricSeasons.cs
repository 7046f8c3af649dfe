using System;
using System.Collections.Generic;
using DORNEMEX;

/// <summary>
/// Past seasons of one league, oldest first. A season the player took no part in is kept as a
/// null entry, so the histories of the leagues stay in step.
/// </summary>
public class HistoricSeasons : IHistoricSeasons
{
    [Serializable]
    private class HistoricSeasonsSaveable
    {
        public List<HistoricSeasonData> seasons;
    }

    private List<HistoricSeasonData> m_seasons = new List<HistoricSeasonData>();

    public void AddPastSeason(HistoricSeasonData season)
    {
        m_seasons.Add(season);
    }

    public int Count()
    {
        return m_seasons.Count;
    }

    public HistoricSeasonData GetPastSeason(int idx)
    {
        return m_seasons[idx];
    }

    /// <summary>
    /// Rejects anything but this class's save data.
    /// </summary>
    public bool NotifyLoad(object save)
    {
        HistoricSeasonsSaveable data = save as HistoricSeasonsSaveable;
        if (data == null || data.seasons == null)
        {
            return false;
        }

        m_seasons = new List<HistoricSeasonData>(data.seasons);
        return true;
    }

    public object GetSaveData()
    {
        return new HistoricSeasonsSaveable { seasons = new List<HistoricSeasonData>(m_seasons) };
    }
}
