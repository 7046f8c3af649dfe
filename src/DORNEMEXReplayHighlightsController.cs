using System.Collections.Generic;

/// <summary>
/// The race's highlights: a replay of chosen moments (the start, each stage's win, the finish of
/// the leader), each clip introduced by the highlights overlay and faded in and out by the replay
/// fader. Outside the highlights the replay plays in full.
/// </summary>
public class DORNEMEXReplayHighlightsController
{
    private VSReplay m_overlays;
    private VSReplayFader m_fader;
    private bool m_highlights;
    private int m_clip;
    private List<VSReplay.HighlightOverlayParams> m_clips = new List<VSReplay.HighlightOverlayParams>();
    private List<KeyValuePair<int, int>> m_stage_wins = new List<KeyValuePair<int, int>>();

    public void SetReplayHighlightsOverlays(VSReplay overlays)
    {
        m_overlays = overlays;
    }

    public void SetReplayFader(VSReplayFader fader)
    {
        m_fader = fader;
    }

    public bool ReplayIsHighlight()
    {
        return m_highlights;
    }

    public string GetFriendlyModeName()
    {
        return m_highlights ? "Race Highlights" : "Full Replay";
    }

    private static VSReplay.HighlightOverlayParams make_clip(string title, int lap, int car, int idx, int cnt)
    {
        VSReplay.HighlightOverlayParams p = new VSReplay.HighlightOverlayParams();
        p.title = title;
        p.lap = lap;
        p.usePrimary = car >= 0;
        p.primaryCar = car;
        p.shouldFade = true;
        p.shouldTransitionOff = idx > 0;
        p.shouldTransitionOn = true;
        p.isRestart = idx == 0;
        p.currentClipIdx = idx;
        p.clipCount = cnt;
        return p;
    }

    /// <summary>
    /// A stage has ended with car in front: its win becomes a highlight, at the lap it was won.
    /// </summary>
    public void NotifyStageComplete(int car)
    {
        CRecordProvider rec = DORNEMEXProviderManager.GetGlobal().GetRecordProvider();
        m_stage_wins.Add(new KeyValuePair<int, int>(car, rec.GetLapsAccruedByCar(car)));
    }

    /// <summary>
    /// Starts the highlights from the first clip: the race start, each stage's winner, then the
    /// winner taking the flag.
    /// </summary>
    public void StartHighlights()
    {
        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
        CRecordProvider rec = DORNEMEXProviderManager.GetGlobal().GetRecordProvider();
        int winner = rec.GetCarByPlace(0);
        int cnt = m_stage_wins.Count + 2;
        m_clips.Clear();
        m_clips.Add(make_clip("Race Start", 0, gm.GetPlayerCarOrAnyCar(0), 0, cnt));
        for (int i = 0; i < m_stage_wins.Count; ++i)
        {
            m_clips.Add(make_clip("Stage " + (i + 1), m_stage_wins[i].Value, m_stage_wins[i].Key, i + 1, cnt));
        }
        m_clips.Add(make_clip("Checkered Flag", gm.GetNumLaps(), winner, cnt - 1, cnt));
        m_clip = 0;
        m_highlights = true;
        play_clip();
    }

    private void play_clip()
    {
        VSReplay.HighlightOverlayParams p = m_clips[m_clip];
        System.Action work = () =>
        {
            DORNEMEXReplayController.GetGlobal().StartPlayback();
            if (p.usePrimary)
            {
                JalvoTixMaster.GetGlobal().SetFocusCar(0, p.primaryCar);
            }
        };
        if (m_overlays != null)
        {
            m_overlays.TransitionClip(p, work, p.shouldTransitionOff, false);
        }
        else if (m_fader != null)
        {
            m_fader.RestartFade(work);
        }
        else
        {
            work();
        }
    }

    /// <summary>
    /// On to the next clip; after the last the full replay plays.
    /// </summary>
    public void NextClip()
    {
        if (!m_highlights)
        {
            return;
        }
        m_clip++;
        if (m_clip >= m_clips.Count)
        {
            StopHighlights();
            return;
        }
        play_clip();
    }

    public void StopHighlights()
    {
        m_highlights = false;
        if (m_overlays != null)
        {
            m_overlays.DisableHighlightsOverlays();
        }
    }
}
