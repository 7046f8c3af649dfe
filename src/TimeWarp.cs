using UnityEngine;

/// <summary>
/// The race clock: the race time run by the physics so far, advanced on each fixed update while
/// the physics runs.
/// </summary>
public class TimeWarp
{
    private float m_race_time;

    public void NotifyFixedUpdate()
    {
        if (!PhysDLL._PhysicsIsPaused())
        {
            m_race_time += Time.fixedDeltaTime;
        }
    }

    public float GetRaceTime()
    {
        return m_race_time;
    }
}
