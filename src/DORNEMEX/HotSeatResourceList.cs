using UnityEngine;
using DORNEMEX.HotSeatData;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting a league's hot seat offers.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Hot Seat List.asset", menuName = "DORNEMEX/Career/Hot Seat List")]
    public class HotSeatResourceList : IdResourceList<HotSeat, IHotSeat, HotSeatId>
    {
    }
}
