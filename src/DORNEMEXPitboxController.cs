using System.Collections.Generic;
using DORNEMEX.Pitboxes;
using UnityEngine;

/// <summary>
/// The pit boxes along pit road: each racing car with a stall gets its pit box graphics at that
/// stall, given back when the controller goes away.
/// </summary>
public class DORNEMEXPitboxController : MonoBehaviour
{
    private IPitboxGraphicalObjectCreator m_goc;
    private List<PitboxGraphics> m_graphics = new List<PitboxGraphics>();
    private List<Transform> m_stalls = new List<Transform>();

    public void Init(IPitboxGraphicalObjectCreator goc, DORNEMEXPitStallProvider stalls)
    {
        m_goc = goc;
        int cars = CarList.GetGlobal().GetRacingCarCount();
        for (int car = 0; car < cars; ++car)
        {
            Transform stall = stalls.GetStallForCar(car);
            if (stall == null)
            {
                continue;
            }
            m_graphics.Add(goc.GetPitboxGraphics(car));
            m_stalls.Add(stall);
        }
    }

    public int GetPitboxCount()
    {
        return m_graphics.Count;
    }

    private void OnDestroy()
    {
        if (m_goc != null)
        {
            foreach (PitboxGraphics g in m_graphics)
            {
                m_goc.ReleasePitboxGraphics(g);
            }
        }
        m_graphics.Clear();
        m_stalls.Clear();
    }
}
