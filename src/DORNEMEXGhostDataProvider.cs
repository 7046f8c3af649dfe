using DORNEMEX;

/// <summary>
/// The ghost lap the race uses: the track's recording for the race's league, or for a league whose
/// cars are close enough when the track has none.
/// </summary>
public class DORNEMEXGhostDataProvider
{
    /// <summary>
    /// A league without its own ghost data may use data_league's.
    /// </summary>
    public class LeagueSubstitutionConversionRule
    {
        public LeagueType league;
        public LeagueType data_league;

        public LeagueSubstitutionConversionRule(LeagueType league, LeagueType data_league)
        {
            this.league = league;
            this.data_league = data_league;
        }
    }

    /// <summary>
    /// In order of preference: the 305s race the 410s' lap, the midgets the 305s' and then the
    /// 410s'.
    /// </summary>
    private static readonly LeagueSubstitutionConversionRule[] RULES =
    {
        new LeagueSubstitutionConversionRule(LeagueType.XFINITY, LeagueType.CUP),
        new LeagueSubstitutionConversionRule(LeagueType.TRUCK, LeagueType.XFINITY),
        new LeagueSubstitutionConversionRule(LeagueType.TRUCK, LeagueType.CUP),
    };

    private DORNEMEXGhostData m_data;

    /// <summary>
    /// The idx-th substitution for the league, or null past the last.
    /// </summary>
    public static LeagueSubstitutionConversionRule GetLeagueSubstitutionRule(LeagueType league, int idx)
    {
        int n = 0;
        foreach (LeagueSubstitutionConversionRule r in RULES)
        {
            if (r.league == league)
            {
                if (n == idx)
                {
                    return r;
                }
                n++;
            }
        }
        return null;
    }

    public void NotifyAwake(PhysDLLGameDataObjects gdp)
    {
        m_data = gdp.ghostdata;
    }

    public DORNEMEXGhostData GetGhostData()
    {
        return m_data;
    }
}
