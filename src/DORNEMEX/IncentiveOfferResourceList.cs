/*
 * Editor-creatable asset that stores IncentiveOfferInfo entries keyed by IncentiveOfferId; all
 * list behaviour comes from IdResourceList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "New IncentiveOffer List.asset", menuName = "DORNEMEX/Career/Incentives/IncentiveOffer List")]
    public class IncentiveOfferResourceList : IdResourceList<IncentiveOfferInfo, IIncentiveOfferInfo, IncentiveOfferId>
    {

    }
}
