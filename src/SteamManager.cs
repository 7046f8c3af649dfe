using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API when it is added to its object, pumps Steam's callbacks every frame and
/// shuts Steam down with the object. Initialized is false when Steam could not be started, and
/// every Steam feature then stays off.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_initialized;

    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_initialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;

        m_initialized = SteamAPI.Init();
        if (!m_initialized)
        {
            Debug.LogError("[Steamworks] SteamAPI.Init() failed.");
        }
    }

    private void Update()
    {
        if (m_initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    private void OnDestroy()
    {
        if (s_instance != this)
        {
            return;
        }
        s_instance = null;

        if (m_initialized)
        {
            SteamAPI.Shutdown();
        }
    }
}
