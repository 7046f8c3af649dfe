/// <summary>
/// Finds a multiplayer racer who has stopped racing: when player 0's car has not completed a lap
/// for UNENGAGED_TIME seconds of a running race, the player is to be disconnected. Only
/// multiplayer races are watched.
/// </summary>
public class UnengagedPlayerDetector
{
    public const float UNENGAGED_TIME = 120f;

    private JalvoTixMaster m_gm;
    private int m_last_lap = -1;
    private float m_idle_time;

    public UnengagedPlayerDetector(JalvoTixMaster gm)
    {
        m_gm = gm;
    }

    public void Update()
    {
        if (m_gm.IsSpectatorMode() || !DORNEMEXOptionsHub.IsMultiplayer()
            || PhysDLL.GetRaceMode() != PhysType.RaceMode.RM_RACE || m_gm.GetDeityMessage().is_contest_over
            || DORNEMEXPauseController.GetGlobal().IsPaused())
        {
            m_idle_time = 0f;
            m_last_lap = -1;
            return;
        }
        PhysType.LCarStats cs = m_gm.GetPhysicsPacket().car_stats[m_gm.GetPlayerCar(0)];
        if (cs.cur_lap != m_last_lap)
        {
            m_last_lap = cs.cur_lap;
            m_idle_time = 0f;
        }
        else
        {
            m_idle_time += UnityEngine.Time.deltaTime;
        }
    }

    public bool ShouldPlayerBeDisconnected()
    {
        return m_idle_time >= UNENGAGED_TIME;
    }
}
