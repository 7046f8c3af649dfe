/*
 * Runtime id-lookup list over an IncentiveResourceList asset; all behaviour is inherited from
 * IdDataList.
 */
using UnityEngine;

namespace DORNEMEX
{
    public class IncentiveList : IdDataList<IncentiveResourceList, IncentiveInfo, IIncentiveInfo, IncentiveId>, IIncentiveList
    {
        public IncentiveList(IncentiveResourceList irl) : base(irl)
        {

        }
    }
}
