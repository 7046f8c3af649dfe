using UnityEngine;

/// <summary>
/// The pit stalls of the race: which stall each car uses (car i takes stall i) and where it is.
/// </summary>
public class DORNEMEXPitStallProvider
{
    private DORNEMEXPitStalls m_stalls;

    public void NotifyAwake(PhysDLLGameDataObjects gdp)
    {
        m_stalls = gdp.pit_stalls;
    }

    public int GetStallCount()
    {
        return m_stalls == null ? 0 : m_stalls.GetStallCount();
    }

    /// <summary>
    /// The stall of car_idx, or null when the track has too few stalls.
    /// </summary>
    public Transform GetStallForCar(int car_idx)
    {
        return (car_idx >= 0 && car_idx < GetStallCount()) ? m_stalls.GetStall(car_idx) : null;
    }
}
