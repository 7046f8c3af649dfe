using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.Input;
using Overlay;
using UnityEngine;

/// <summary>
/// Runs the race day's overlays: it holds the current one, hands it each frame a Tick and the
/// players' menu buttons as messages, and when an overlay answers with another one, hides the old
/// one's visuals, shows the new one's and activates it. It owns the pause controller, which it polls
/// each frame. The first overlay is the menu of the day's first session. Its life is the race
/// day's: made, the day's exit flag clears; destroyed, the race's replay and message relayer go.
/// </summary>
public class OverlaySys : MonoBehaviour
{
    private static OverlaySys s_global;

    private IVisualLibrary m_vl;
    private IOverlayLibrary m_lib;
    private IOverlay m_current;
    private DORNEMEXPauseController m_pause;

    /// <summary>
    /// The object that holds the in-race display's packages.
    /// </summary>
    public const string DISPLAY_ROOT_NAME = "InGameOverlays";

    private static readonly KeyValuePair<GameDigitalControlType, Message>[] BUTTONS =
    {
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_ACCEPT, Message.PrimarySelect),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_ALT_1, Message.SecondarySelect),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_ALT_2, Message.TertiarySelect),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_START, Message.Start),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_CANCEL, Message.Cancel),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_UP, Message.Up),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_DOWN, Message.Down),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_LEFT, Message.Left),
        new KeyValuePair<GameDigitalControlType, Message>(GameDigitalControlType.UI_RIGHT, Message.Right),
    };

    public static OverlaySys GetGlobal()
    {
        return s_global;
    }

    public IOverlay GetCurrentOverlay()
    {
        return m_current;
    }

    public IOverlayLibrary GetLibrary()
    {
        return m_lib;
    }

    public IVisualLibrary GetVisualLibrary()
    {
        return m_vl;
    }

    private void Awake()
    {
        s_global = this;
        RaceDayExit.Reset();
        m_pause = new DORNEMEXPauseController();
    }

    private void Start()
    {
        Transform root = transform.parent == null ? null : transform.parent.Find(DISPLAY_ROOT_NAME);
        if (root == null)
        {
            // No display in the resources: the overlays run on blank views made in an empty one.
            root = new GameObject(DISPLAY_ROOT_NAME).transform;
            root.SetParent(transform.parent, false);
        }
        m_vl = new VisualLibrary(root);
        m_lib = OverlayFactory.MakeLibrary(m_vl);
        set_overlay(m_lib[OverlayPolicy.GetRaceDayMenuOverlay(OverlayPolicy.GetFirstEnabledRaceMode())]);
    }

    private void OnDestroy()
    {
        if (m_pause != null)
        {
            m_pause.Destroy();
            m_pause = null;
        }
        DORNEMEXReplayController.Destroy();
        if (DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.IsInstantiated)
        {
            Destroy(DORNEMEX.TrackSupport.DORNEMEXRaceMessageRelayer.Instance.gameObject);
        }
        if (s_global == this)
        {
            s_global = null;
        }
    }

    private static void show(IOverlay o, bool b)
    {
        IEnumerator<IVisual> e = o.GetVisuals();
        while (e.MoveNext())
        {
            if (b)
            {
                e.Current.Show(0);
            }
            else
            {
                e.Current.Hide();
            }
        }
    }

    /// <summary>
    /// Makes o current. An overlay that answers its activation with another one hands on at once.
    /// </summary>
    private void set_overlay(IOverlay o)
    {
        for (int guard = 0; guard < 16 && o != null; ++guard)
        {
            if (m_current != null)
            {
                m_current.Update(new OverlayMessage(Message.Deactivate, 0));
                show(m_current, false);
            }
            m_current = o;
            show(m_current, true);
            IOverlay next = m_current.Update(new OverlayMessage(Message.Activate, 0));
            if (next == m_current)
            {
                return;
            }
            o = next;
        }
    }

    /// <summary>
    /// Hands the current overlay one message and follows where it leads.
    /// </summary>
    public void Send(OverlayMessage k)
    {
        if (m_current == null)
        {
            return;
        }
        IOverlay next = m_current.Update(k);
        if (next != m_current || m_current.ShouldReactivate())
        {
            set_overlay(next);
        }
    }

    private void Update()
    {
        m_pause.UpdatePauseStatus();
        if (m_current == null)
        {
            return;
        }
        Send(new OverlayMessage(Message.Tick, 0));
        InputSys input = InputSys.Global();
        if (input == null || !input.IsUIEnabled())
        {
            return;
        }
        int players = JalvoTixMaster.TryGlobal() == null ? 1 : Mathf.Max(1, JalvoTixMaster.GetGlobal().GetPlayerCount());
        for (int p = 0; p < players; ++p)
        {
            InputSys.ControlsPerPlayer c = input.GetPlayerControls(p);
            if (c == null)
            {
                continue;
            }
            foreach (KeyValuePair<GameDigitalControlType, Message> b in BUTTONS)
            {
                if (c.ButtonHit(b.Key))
                {
                    Send(new OverlayMessage(b.Value, p));
                }
            }
        }
    }
}
