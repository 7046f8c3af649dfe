using DORNEMEX;
using UnityEngine;

/// <summary>
/// A cut-scene driver card that shows the car its focus names: the player's car, the leader or
/// the winner.
/// </summary>
public class VSSelectDriver : MonoBehaviour, IVSSelectableDriver
{
    public enum FocusType
    {
        PLAYER,
        LEADER,
        WINNER
    }

    [SerializeField] private TMPro.TextMeshProUGUI m_driver_name;

    private FocusType m_focus;

    public void SetFocus(FocusType s)
    {
        m_focus = s;
        int car = GetFocusedCar();
        if (m_driver_name != null && car >= 0)
        {
            m_driver_name.text = CarList.GetGlobal()[car].driver_name;
        }
    }

    /// <summary>
    /// The car the focus names now: the leader and the winner are both the car in first place.
    /// </summary>
    public int GetFocusedCar()
    {
        JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
        if (gm == null)
        {
            return -1;
        }
        if (m_focus == FocusType.PLAYER)
        {
            return gm.GetPlayerCarOrAnyCar(0);
        }
        return DORNEMEXProviderManager.GetGlobal().GetRecordProvider().GetCarByPlace(0);
    }
}
