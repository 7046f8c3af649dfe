/*
 * Tracks the physics engine's pause state and tells registered listeners when it changes. Pause,
 * Unpause and TogglePaused only send a request to the physics DLL. The cached flag and the
 * listener calls change only when UpdatePauseStatus reads the state back. Constructing an instance
 * makes it the global one.
 */
using System.Collections.Generic;

public class DORNEMEXPauseController
{
    /* GetGlobal(): PauseController before the raceday at least, 
     * or engine (or anything else that needs it) at raceday AFTER init'ting it */
    private static DORNEMEXPauseController g_global = null;

    private List<IPauseListener> m_status_listeners;
    private bool m_is_paused;

    public DORNEMEXPauseController()
    {
        m_status_listeners = new List<IPauseListener>(256);

        m_is_paused = false;

        g_global = this;
    }

    private void request_pause(bool b)
    {
        if (b)
            PhysDLL.PhysicsPause();
        else
            PhysDLL.PhysicsUnpause();
    }

    /// <summary>
    /// Returns early when nothing changed, so listeners hear only transitions; the flag is set
    /// before the loop, so a listener calling IsPaused sees the new value.
    /// </summary>
    private void actually_set_pause(bool b)
    {
        if (b == m_is_paused)
            return;

        m_is_paused = b;
        for (int i = 0; i < m_status_listeners.Count; ++i)
            m_status_listeners[i].NotifyPauseStatus(b);
        m_is_paused = b;
    }

    public void Destroy()
    {
        g_global = null;
    }

    public static DORNEMEXPauseController GetGlobal()
	{
        DORNEMEXDebug.Assert(g_global != null);
		return g_global;
	}

    public static DORNEMEXPauseController TryGlobal()
    {
        return g_global;
    }

    public bool IsPaused()
    {
        return m_is_paused;
    }

    public void Pause()
    {
        request_pause(true);
    }

    public void Unpause()
    {
        request_pause(false);
    }

    /// <summary>
    /// Reads the cached flag: with it false, two toggles before an UpdatePauseStatus both request a
    /// pause.
    /// </summary>
    public void TogglePaused()
    {
        request_pause(!m_is_paused);
    }

    /// <summary>
    /// No duplicate check: a listener registered twice is notified twice, and Remove drops only the
    /// first match.
    /// </summary>
    public void Register(IPauseListener p)
    {
        m_status_listeners.Add(p);
    }

    public void Unregister(IPauseListener p)
    {
        m_status_listeners.Remove(p);
    }

    public void UpdatePauseStatus()
    {
        actually_set_pause(PhysDLL._PhysicsIsPaused());
    }
}
