using System.Collections.Generic;
using DORNEMEX;
using NHostData;

/// <summary>
/// The garage setups a race day offers each player: the track's recommended setups for the league
/// (the default one, then the advanced one), then the player's custom race and custom qualifying
/// setups, which start as copies of the default. Each player has one selected setup.
/// </summary>
public class GarageSetupManager
{
    /// <summary>
    /// A setup with the name it is shown by.
    /// </summary>
    public class EditorInfo
    {
        public GarageSetup setup;
        public string name;
        /// <summary>
        /// Where a custom setup is kept; the recommended setups count as qualifying ones.
        /// </summary>
        public GarageSetupWarehouse.Slot slot;

        public EditorInfo(GarageSetup setup, string name, GarageSetupWarehouse.Slot slot)
        {
            this.setup = setup;
            this.name = name;
            this.slot = slot;
        }
    }

    private TrackId m_track_id;
    private LeagueType m_league;
    private List<EditorInfo> m_recommended = new List<EditorInfo>();
    private EditorInfo[] m_custom_race;
    private EditorInfo[] m_custom_qualify;
    private int[] m_selected;

    public GarageSetupManager(TrackId track_id, int player_cars, LeagueType league)
    {
        m_track_id = track_id;
        m_league = league;
        ID2DCarSetups setups = find_setups(league);
        if (setups != null)
        {
            m_recommended.Add(new EditorInfo(setups.GetDefaultSetup(), "Recommended", GarageSetupWarehouse.Slot.CUSTOM_QUALIFY));
            m_recommended.Add(new EditorInfo(setups.GetAdvancedSetup(), "Advanced", GarageSetupWarehouse.Slot.CUSTOM_QUALIFY));
        }
        else
        {
            m_recommended.Add(new EditorInfo(new GarageSetup(), "Recommended", GarageSetupWarehouse.Slot.CUSTOM_QUALIFY));
        }
        int n = System.Math.Max(1, player_cars);
        m_custom_race = new EditorInfo[n];
        m_custom_qualify = new EditorInfo[n];
        m_selected = new int[n];
        for (int i = 0; i < n; ++i)
        {
            m_custom_race[i] = new EditorInfo(m_recommended[0].setup, "Custom Race", GarageSetupWarehouse.Slot.CUSTOM_RACE);
            m_custom_qualify[i] = new EditorInfo(m_recommended[0].setup, "Custom Qualify", GarageSetupWarehouse.Slot.CUSTOM_QUALIFY);
        }
    }

    private static ID2DCarSetups find_setups(LeagueType league)
    {
        DORNEMEXProviderManager pm = DORNEMEXProviderManager.GetGlobal();
        ID2DConvertedTrackData td = pm == null ? null : D2DConvertedDataWarehouse.Finder.GetTrackData(pm.GetTrackname());
        return td == null ? null : td.GetLeagueSpecificTrackData(league) as ID2DCarSetups;
    }

    public int GetRecommendedSetupCount()
    {
        return m_recommended.Count;
    }

    public bool AreMultipleSetupsAvailable()
    {
        return m_recommended.Count > 1;
    }

    public int GetSelectedSetupIdx(int player_idx)
    {
        return m_selected[player_idx];
    }

    /// <summary>
    /// Index layout: the recommended setups, then custom race, then custom qualifying.
    /// </summary>
    public EditorInfo GetSetupInfo(int player_idx, int idx)
    {
        if (idx < m_recommended.Count)
        {
            return m_recommended[idx];
        }
        return idx == m_recommended.Count ? m_custom_race[player_idx] : m_custom_qualify[player_idx];
    }

    public EditorInfo GetCurrentSetupInfo(int player_idx)
    {
        return GetSetupInfo(player_idx, m_selected[player_idx]);
    }

    public void SelectSetup(int player_idx, int idx)
    {
        m_selected[player_idx] = DORNEMEXMath.iBound(idx, 0, m_recommended.Count + 1);
    }

    /// <summary>
    /// Stores a player's edited setup as their custom race setup, selects it and hands it to the
    /// physics.
    /// </summary>
    public void SetCustomRaceSetup(int player_idx, GarageSetup s)
    {
        m_custom_race[player_idx].setup = s;
        m_selected[player_idx] = m_recommended.Count;
        CarDataProvider cdp = CarDataProvider.GetGlobal();
        if (cdp != null)
        {
            cdp.SetPlayerSetup(player_idx, s);
        }
    }
}
