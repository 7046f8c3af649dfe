/*
 * Labels a custom garage setup for one player, read each time the object is enabled.
 */
using UnityEngine;
using TMPro;
using DORNEMEX;

public class VSGarageSetupLabel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_garage_name;
    /// <summary>
    /// Defaults to player 0. SetSubjectPlayer must be called before the object is enabled for a
    /// different player's setup to be shown.
    /// </summary>
    int m_player_idx;

    void OnEnable()
    {
        var garage_mgr = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
        var slot = garage_mgr.GetCurrentSetupInfo(m_player_idx).slot;

        // Any slot other than CUSTOM_RACE, recommended slots included, is labelled as the qualify
        // setup.
        m_garage_name.text = (slot == GarageSetupWarehouse.Slot.CUSTOM_RACE ? "Custom Race Setup" : "Custom Qualify Setup");
    }

    public void SetSubjectPlayer(int player_idx)
    {
        m_player_idx = player_idx;
    }
}
