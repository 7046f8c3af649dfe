using DORNEMEX.HotSeatData;

namespace DORNEMEX
{
    /// <summary>
    /// Hot seat list looked up by HotSeatId.
    /// </summary>
    public class HotSeatList : IdDataList<HotSeatResourceList, HotSeat, IHotSeat, HotSeatId>, IHotSeatList
    {
        public HotSeatList(HotSeatResourceList hsrl) : base(hsrl)
        {
        }
    }
}
