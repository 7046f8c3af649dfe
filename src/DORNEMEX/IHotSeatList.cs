namespace DORNEMEX
{
    /// <summary>
    /// Hot seat offers, by position or by HotSeatId.
    /// </summary>
    public interface IHotSeatList : IDataList<IHotSeat, HotSeatId>
    {
    }
}
