using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records a player's laps as ghost data (a development tool of the track project): the car's
/// position and heading every STEP seconds, kept per lap; the fastest complete lap becomes the
/// track's ghost data for the league.
/// </summary>
public class DORNEMEXGhostDataRecorder : MonoBehaviour
{
    public const float STEP = 0.1f;

    private PhysDLLGameDataObjects m_gdp;
    private Rigidbody m_car;
    private int m_car_idx;
    private float m_next_sample;
    private float m_lap_started;
    private List<Vector3> m_positions = new List<Vector3>();
    private List<Quaternion> m_rotations = new List<Quaternion>();
    private float m_best_lap = float.MaxValue;

    public void SetGamedata(PhysDLLGameDataObjects gdp)
    {
        m_gdp = gdp;
    }

    public void SetPlayerCar(Rigidbody rb, int car_idx)
    {
        m_car = rb;
        m_car_idx = car_idx;
        m_lap_started = Time.time;
        m_next_sample = Time.time;
    }

    private void Update()
    {
        if (m_car == null || Time.time < m_next_sample)
        {
            return;
        }
        m_positions.Add(m_car.transform.position);
        m_rotations.Add(m_car.transform.rotation);
        m_next_sample += STEP;
    }

    /// <summary>
    /// A lap ended: it becomes the ghost data if it is the best so far, and a new lap starts.
    /// </summary>
    public void NotifyNewPlayerLap()
    {
        float lap = Time.time - m_lap_started;
        if (m_gdp != null && m_gdp.ghostdata != null && m_positions.Count > 0 && lap < m_best_lap)
        {
            m_best_lap = lap;
            m_gdp.ghostdata.SetRecording(DORNEMEXOptionsHub.GetGlobal().GetLeague(), STEP, m_positions.ToArray(), m_rotations.ToArray());
        }
        m_positions.Clear();
        m_rotations.Clear();
        m_lap_started = Time.time;
    }
}
