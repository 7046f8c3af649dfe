/*
 * Editor-creatable asset that stores IncentiveInfo entries keyed by IncentiveId; all list
 * behaviour comes from IdResourceList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Incentive List.asset", menuName = "DORNEMEX/Career/Incentives/Incentive List")]
    public class IncentiveResourceList : IdResourceList<IncentiveInfo, IIncentiveInfo, IncentiveId>
    {

    }
}
