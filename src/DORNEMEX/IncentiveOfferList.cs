/*
 * Runtime id-lookup list over an IncentiveOfferResourceList asset; every lookup and enumeration
 * comes from IdDataList.
 */
using UnityEngine;

namespace DORNEMEX
{
    public class IncentiveOfferList : IdDataList<IncentiveOfferResourceList, IncentiveOfferInfo, IIncentiveOfferInfo, IncentiveOfferId>, IIncentiveOfferList
    {
        public IncentiveOfferList(IncentiveOfferResourceList erl) : base(erl)
        {

        }
    }
}
