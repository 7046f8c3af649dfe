using UnityEngine;

/// <summary>
/// A stretch of track where the AI drives by its own rules (a tight corner, a narrow pit entry),
/// marked by this object's position and radius. The physics reads it as an "Exception" entry.
/// </summary>
public class AIException : MonoBehaviour
{
    /// <summary>
    /// The value-file form of the exception.
    /// </summary>
    public class BGAIException
    {
        public float x;
        public float y;
        public float z;
        public float radius;
        public float speed_factor;
        public bool no_passing;
    }

    [SerializeField] private float m_radius = 10f;
    [SerializeField] private float m_speed_factor = 1f;
    [SerializeField] private bool m_no_passing = false;

    public BGAIException GetBGAIExceptionObject()
    {
        Vector3 p = transform.position;
        return new BGAIException { x = p.x, y = p.y, z = p.z, radius = m_radius, speed_factor = m_speed_factor, no_passing = m_no_passing };
    }
}
