using UnityEngine;

/// <summary>
/// The race-day menu's garage button. The garage is open in practice and qualifying menus and
/// before the race, but not in multiplayer, where every car keeps the setups it came with.
/// </summary>
public class VSChangeSetup : MonoBehaviour
{
    [SerializeField] private GameObject m_root;

    public static bool IsGarageButtonActive()
    {
        return !DORNEMEXOptionsHub.IsMultiplayer() && !Overlay.OverlayHelper.IsSplitscreen() && Overlay.RaceDayOverlay.RacedayIsActive();
    }

    private void OnEnable()
    {
        if (m_root != null)
        {
            m_root.SetActive(IsGarageButtonActive());
        }
    }
}
