using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting a league's upgrades.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Upgrade List.asset", menuName = "DORNEMEX/Upgrades/Upgrade List")]
    public class UpgradeResourceList : IdResourceList<UpgradeInfo, IUpgradeInfo, UpgradeId>
    {
    }
}
