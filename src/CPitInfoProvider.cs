/// <summary>
/// The pit road for the physics engine: the pit lines of the track (the centerline when the track
/// has none), the value files that set the pit timings, and a stall for each racing car.
/// </summary>
public class CPitInfoProvider : IPitInfoProvider
{
    private DORNEMEXCenterlineProvider m_centerline;
    private CValueFileObjectCollectionProvider m_value_files;
    private int m_car_count;
    private DORNEMEXCenterline m_pitline1;
    private DORNEMEXCenterline m_pitline2;

    public CPitInfoProvider(DORNEMEXCenterlineProvider centerline, CValueFileObjectCollectionProvider value_files, int car_count)
    {
        m_centerline = centerline;
        m_value_files = value_files;
        m_car_count = car_count;
    }

    public void NotifyAwake(PhysDLLGameDataObjects gdp)
    {
        m_pitline1 = gdp.pitline1;
        m_pitline2 = gdp.pitline2;
    }

    public int GetCarCount()
    {
        return m_car_count;
    }

    public bool HasPitLines()
    {
        return m_pitline1 != null || m_pitline2 != null;
    }
}
