using UnityEngine;

/// <summary>
/// A line around the track (the racing line, or a pit line) as points in driving order; the last
/// point joins the first.
/// </summary>
public class DORNEMEXCenterline : MonoBehaviour
{
    [SerializeField] private Vector3[] m_points = new Vector3[0];

    public Vector3[] GetPoints()
    {
        return m_points;
    }
}
