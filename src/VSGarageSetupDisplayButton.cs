/*
 * Shows the "Root" child on Awake only when the garage setup manager reports multiple setups, so
 * the button appears only when there is a choice.
 */
using UnityEngine;
using Overlay;

public class VSGarageSetupDisplayButton : MonoBehaviour
{
    bool m_can_choose;

	void Awake()
    {
        var garage_mgr = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
        m_can_choose = garage_mgr.AreMultipleSetupsAvailable();

        var root_obj = VSUtil.FindChildComponent<Transform>(gameObject, "Root").gameObject;
        root_obj.SetActive(m_can_choose);

	}
}
