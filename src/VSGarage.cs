using UnityEngine;

/// <summary>
/// The race-day garage view for one player: its category panels edit that player's setup. Left
/// and right change the focused value, up and down move within the panel; committing stores the
/// edits as the player's custom race setup.
/// </summary>
public class VSGarage : MonoBehaviour
{
    private int m_subject_player;
    private bool m_setup_cached;

    public int GetSubjectPlayer()
    {
        return m_subject_player;
    }

    public void SetSubjectPlayer(int player_idx)
    {
        m_subject_player = player_idx;
        m_setup_cached = false;
        NHostData.GarageSetup s = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager().GetCurrentSetupInfo(player_idx).setup;
        foreach (GarageOptionListController p in panels())
        {
            if (p.IsReady())
            {
                p.LoadGarageSetup(s);
            }
        }
    }

    private GarageOptionListController[] panels()
    {
        return GetComponentsInChildren<GarageOptionListController>(true);
    }

    /// <summary>
    /// Called by each panel once it has loaded; the view is ready when every panel is.
    /// </summary>
    public void MaybeCacheSavedSetup()
    {
        foreach (GarageOptionListController p in panels())
        {
            if (!p.IsReady())
            {
                return;
            }
        }
        m_setup_cached = true;
    }

    public bool IsSetupCached()
    {
        return m_setup_cached;
    }

    public void ButtonPress(Overlay.OverlayMessage k)
    {
        foreach (GarageOptionListController p in panels())
        {
            p.ButtonPress(k);
        }
    }

    /// <summary>
    /// Every panel writes its values into the player's current setup, which becomes the custom
    /// race setup.
    /// </summary>
    public void CommitSetup()
    {
        GarageSetupManager mgr = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
        NHostData.GarageSetup s = mgr.GetCurrentSetupInfo(m_subject_player).setup;
        foreach (GarageOptionListController p in panels())
        {
            if (p.IsReady())
            {
                s = p.ApplySettings(s);
            }
        }
        mgr.SetCustomRaceSetup(m_subject_player, s);
    }
}
