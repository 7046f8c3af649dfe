using System;
using System.Collections.Generic;

/// <summary>
/// The race's viewports: one per player (one in spectator mode), each following a focus car with a
/// camera type. A player's own camera choice is kept while a forced camera (the finish line at the
/// start, the TV camera over the results) overrides it. Each Update reads the engine's packet and
/// reports camera and focus changes.
/// </summary>
public class ViewportManager
{
    public const int MAX_VIEWPORTS = 2;

    private static ViewportManager s_global;

    private static readonly PhysType.CameraTypeEnum[] CYCLE =
    {
        PhysType.CameraTypeEnum.CAMERA_BUMPER,
        PhysType.CameraTypeEnum.CAMERA_HOOD,
        PhysType.CameraTypeEnum.CAMERA_ALT_HOOD,
        PhysType.CameraTypeEnum.CAMERA_NEAR_CHASE,
    };

    private class Viewport
    {
        public int focus_car;
        public PhysType.CameraTypeEnum preferred;
        public PhysType.CameraTypeEnum previous;
        public bool forced;
        public PhysType.CameraTypeEnum forced_type;
        public PhysType.CameraTypeEnum reported;
        public int reported_focus = -1;
        public bool reported_once;
        public PhysType.LCarStats stats;

        public PhysType.CameraTypeEnum Current()
        {
            return forced ? forced_type : preferred;
        }
    }

    private Viewport[] m_vp;
    private int m_player_count;
    private bool m_is_spectator;
    private bool m_splitscreen;
    private Func<int, int> m_default_focus;

    public ViewportManager(int player_count, bool is_spectator, Func<int, int> default_focus)
    {
        m_player_count = player_count;
        m_is_spectator = is_spectator;
        m_default_focus = default_focus;
        m_splitscreen = player_count > 1;
        m_vp = new Viewport[System.Math.Max(1, System.Math.Min(MAX_VIEWPORTS, player_count))];
        for (int i = 0; i < m_vp.Length; ++i)
        {
            m_vp[i] = new Viewport();
            m_vp[i].focus_car = default_focus(i);
            m_vp[i].preferred = is_spectator ? PhysType.CameraTypeEnum.CAMERA_TV : preferred_camera(i);
            m_vp[i].previous = m_vp[i].preferred;
            PhysDLL.ViewportSetFocusCar(i, m_vp[i].focus_car);
        }
        s_global = this;
    }

    public static ViewportManager GetGlobal()
    {
        return s_global;
    }

    /// <summary>
    /// The camera the player set in the options; the chase camera for a player without settings.
    /// </summary>
    private static PhysType.CameraTypeEnum preferred_camera(int player_idx)
    {
        DORNEMEX.GameState.PlayerState ps = DORNEMEX.GameState.GSProxy.playerState;
        DORNEMEX.GameState.Settings.PerPlayerSettings pps = ps == null ? null : ps.GetPerPlayerSettingsData(System.Math.Min(player_idx, 1));
        return pps == null ? PhysType.CameraTypeEnum.CAMERA_NEAR_CHASE : pps.cameraType;
    }

    public int GetMaxViewports()
    {
        return m_vp.Length;
    }

    /// <summary>
    /// Two viewports only in split screen; the race-day menus show one.
    /// </summary>
    public int GetCurrentViewportCount()
    {
        return m_splitscreen ? m_vp.Length : 1;
    }

    public void SetSplitscreen(bool b)
    {
        m_splitscreen = b && m_vp.Length > 1;
    }

    /// <summary>
    /// Takes the viewports' focus car stats from the packet and reports each viewport whose camera
    /// or focus car changed since the last update.
    /// </summary>
    public void Update(PhysType.LPhysicsPacket pkt, Action<int, CamTypeProperties> camera_changed, Action<int, int> focus_changed)
    {
        for (int i = 0; i < m_vp.Length; ++i)
        {
            Viewport v = m_vp[i];
            if (v.focus_car >= 0 && v.focus_car < pkt.car_stats.Length)
            {
                v.stats = pkt.car_stats[v.focus_car];
            }
            if (!v.reported_once || v.reported != v.Current())
            {
                v.reported_once = true;
                v.reported = v.Current();
                camera_changed(i, new CamTypeProperties(v.reported));
            }
            if (v.reported_focus != v.focus_car)
            {
                v.reported_focus = v.focus_car;
                focus_changed(i, v.focus_car);
            }
        }
    }

    /// <summary>
    /// A key press ends a forced camera on viewport vp and puts its focus back on default_focus.
    /// </summary>
    public void NotifyKeyEvent(int vp, int default_focus)
    {
        if (vp >= m_vp.Length)
        {
            return;
        }
        if (m_vp[vp].forced && !m_is_spectator)
        {
            UnforceCamera(vp, JalvoTixMaster.UnforceType.ReturnToPlayerCamera);
        }
        SetFocusCar(vp, default_focus);
    }

    public bool IsFocusCar(int car)
    {
        for (int i = 0; i < GetCurrentViewportCount(); ++i)
        {
            if (m_vp[i].focus_car == car)
            {
                return true;
            }
        }
        return false;
    }

    public int GetFocusCar(int vp)
    {
        return m_vp[System.Math.Min(vp, m_vp.Length - 1)].focus_car;
    }

    public void SetFocusCar(int vp, int car)
    {
        m_vp[vp].focus_car = car;
        PhysDLL.ViewportSetFocusCar(vp, car);
    }

    /// <summary>
    /// Moves the focus delta cars along the car list, wrapping at either end.
    /// </summary>
    public void AdvanceFocusCar(int vp, int delta)
    {
        int cnt = CarList.GetGlobal().GetRacingCarCount();
        if (cnt <= 0)
        {
            return;
        }
        int car = ((m_vp[vp].focus_car + delta) % cnt + cnt) % cnt;
        SetFocusCar(vp, car);
    }

    public PhysType.LCarStats GetFocusCarStats(int vp)
    {
        return m_vp[System.Math.Min(vp, m_vp.Length - 1)].stats;
    }

    public CamTypeProperties GetCameraProperties(int vp)
    {
        return new CamTypeProperties(m_vp[System.Math.Min(vp, m_vp.Length - 1)].Current());
    }

    public PhysType.CameraTypeEnum GetUserPreferredCameraType(int vp)
    {
        return m_vp[System.Math.Min(vp, m_vp.Length - 1)].preferred;
    }

    /// <summary>
    /// The player cycles the cameras only while no camera is forced and there is a player.
    /// </summary>
    public bool CanCycleView()
    {
        return !m_is_spectator && !m_vp[0].forced;
    }

    public void AdvanceCameraType(int vp, int delta)
    {
        Viewport v = m_vp[vp];
        int idx = System.Array.IndexOf(CYCLE, v.preferred);
        idx = ((idx < 0 ? 0 : idx + delta) % CYCLE.Length + CYCLE.Length) % CYCLE.Length;
        v.previous = v.preferred;
        v.preferred = CYCLE[idx];
    }

    public void ForceCamera(int vp, PhysType.CameraTypeEnum c)
    {
        Viewport v = m_vp[vp];
        v.previous = v.Current();
        v.forced = true;
        v.forced_type = c;
    }

    /// <summary>
    /// ReturnToPlayerCamera and ReturnToPreviousCamera end the forced camera (the latter going
    /// back to the camera shown before it); RetainCurrentCamera makes the forced camera the
    /// viewport's own.
    /// </summary>
    public void UnforceCamera(int vp, JalvoTixMaster.UnforceType t)
    {
        Viewport v = m_vp[vp];
        if (!v.forced)
        {
            return;
        }
        switch (t)
        {
            case JalvoTixMaster.UnforceType.ReturnToPreviousCamera:
                if (v.previous != v.forced_type)
                {
                    v.preferred = v.previous;
                }
                break;
            case JalvoTixMaster.UnforceType.RetainCurrentCamera:
                v.preferred = v.forced_type;
                break;
        }
        v.forced = false;
    }

    public void ForceAllCameras(PhysType.CameraTypeEnum c)
    {
        for (int i = 0; i < m_vp.Length; ++i)
        {
            ForceCamera(i, c);
        }
    }

    public void UnforceAllCameras(JalvoTixMaster.UnforceType t)
    {
        for (int i = 0; i < m_vp.Length; ++i)
        {
            UnforceCamera(i, t);
        }
    }
}
