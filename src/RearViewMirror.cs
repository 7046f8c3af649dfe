using UnityEngine;

/// <summary>
/// The rear-view mirror: the camera that draws the mirror's view, found through TryGlobal while
/// it exists.
/// </summary>
public class RearViewMirror : MonoBehaviour
{
    private static RearViewMirror s_global;

    private Camera m_camera;

    public static RearViewMirror TryGlobal()
    {
        return s_global;
    }

    private void Awake()
    {
        s_global = this;
        m_camera = GetComponentInChildren<Camera>(true);
    }

    private void OnDestroy()
    {
        if (s_global == this)
        {
            s_global = null;
        }
    }

    public Camera GetCamera()
    {
        return m_camera;
    }
}
