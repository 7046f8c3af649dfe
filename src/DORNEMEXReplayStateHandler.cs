using System;
using System.Collections.Generic;

/// <summary>
/// Records when an object's replayed state changes and gives the state back during playback.
/// While the replay records, each pushed state is kept with the recording time (the oldest is
/// dropped once max states are held); when playback restarts or moves, the updater is handed the
/// state in effect at the playback time, if one was recorded by then.
/// </summary>
public class DORNEMEXReplayStateHandler<T> where T : class
{
    private struct Entry
    {
        public float time;
        public T state;
    }

    private readonly int m_max;
    private readonly Action<T> m_updater;
    private readonly List<Entry> m_entries = new List<Entry>();

    public DORNEMEXReplayStateHandler(int max, Action<T> updater)
    {
        m_max = max;
        m_updater = updater;
        DORNEMEXReplayController rc = DORNEMEXReplayController.GetGlobal();
        rc.PlaybackRestartedListener += apply_playback_time;
        rc.ShuttleListener += dt => apply_playback_time();
    }

    /// <summary>
    /// Records a new state at the current recording time; ignored during playback.
    /// </summary>
    public void PushStateChangeEvent(T state)
    {
        DORNEMEXReplayController rc = DORNEMEXReplayController.GetGlobal();
        if (rc.IsPlaybackMode())
        {
            return;
        }
        if (m_entries.Count == m_max)
        {
            m_entries.RemoveAt(0);
        }
        m_entries.Add(new Entry { time = rc.GetRecordingTime(), state = state });
    }

    /// <summary>
    /// The last state recorded at or before time t, or null when none was.
    /// </summary>
    private T state_at(float t)
    {
        T found = null;
        foreach (Entry e in m_entries)
        {
            if (e.time > t)
            {
                break;
            }
            found = e.state;
        }
        return found;
    }

    private void apply_playback_time()
    {
        T state = state_at(DORNEMEXReplayController.GetGlobal().GetPlaybackTime());
        if (state != null)
        {
            m_updater(state);
        }
    }
}
