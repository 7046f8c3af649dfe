using System;

/// <summary>
/// The race replay: while the race runs it records, and playback shows the recorded race again
/// from its start. Listeners hear each change of mode, each restart of playback and each step of
/// playback time.
/// </summary>
public class DORNEMEXReplayController
{
    public enum Mode
    {
        Recording,
        Playback
    }

    private static DORNEMEXReplayController s_global;

    public event Action<Mode> StatusListener;
    public event Action PlaybackRestartedListener;
    public event Action<float> ShuttleListener;

    private Mode m_mode = Mode.Recording;
    private float m_playback_time;
    private float m_record_start;

    private DORNEMEXReplayController()
    {
        m_record_start = UnityEngine.Time.time;
        StatusListener += m => { };
        PlaybackRestartedListener += () => { };
        ShuttleListener += dt => { };
    }

    /// <summary>
    /// The race's replay, made on first use.
    /// </summary>
    public static DORNEMEXReplayController GetGlobal()
    {
        if (s_global == null)
        {
            s_global = new DORNEMEXReplayController();
        }
        return s_global;
    }

    public static DORNEMEXReplayController TryGlobal()
    {
        return s_global;
    }

    /// <summary>
    /// Drops the replay at the end of a race; the next race makes a new one.
    /// </summary>
    public static void Destroy()
    {
        s_global = null;
    }

    public Mode GetMode()
    {
        return m_mode;
    }

    public bool IsPlaybackMode()
    {
        return m_mode == Mode.Playback;
    }

    public float GetPlaybackTime()
    {
        return m_playback_time;
    }

    /// <summary>
    /// Seconds recorded so far: the time since the replay was made, on the replay's own clock
    /// (where playback time 0 is the start of the recording).
    /// </summary>
    public float GetRecordingTime()
    {
        return UnityEngine.Time.time - m_record_start;
    }

    public void StartPlayback()
    {
        m_playback_time = 0f;
        if (m_mode != Mode.Playback)
        {
            m_mode = Mode.Playback;
            StatusListener(m_mode);
        }
        PlaybackRestartedListener();
    }

    public void StopPlayback()
    {
        if (m_mode != Mode.Recording)
        {
            m_mode = Mode.Recording;
            StatusListener(m_mode);
        }
    }

    /// <summary>
    /// Moves playback on by dt seconds (back when negative).
    /// </summary>
    public void Shuttle(float dt)
    {
        if (m_mode == Mode.Playback)
        {
            m_playback_time = Math.Max(0f, m_playback_time + dt);
            ShuttleListener(dt);
        }
    }
}
