using DORNEMEX;
using UnityEngine;

/// <summary>
/// A recorded lap of the track for one league, the ghost car a practice session can race against:
/// car positions and headings at even time steps.
/// </summary>
public class DORNEMEXGhostData : MonoBehaviour
{
    [SerializeField] private LeagueType m_league;
    [SerializeField] private float m_step = 0.1f;
    [SerializeField] private Vector3[] m_positions = new Vector3[0];
    [SerializeField] private Quaternion[] m_rotations = new Quaternion[0];

    public LeagueType GetLeague()
    {
        return m_league;
    }

    public float GetLapTime()
    {
        return m_step * m_positions.Length;
    }

    public void SetRecording(LeagueType league, float step, Vector3[] positions, Quaternion[] rotations)
    {
        m_league = league;
        m_step = step;
        m_positions = positions;
        m_rotations = rotations;
    }
}
