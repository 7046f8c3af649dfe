namespace DORNEMEX
{
    /// <summary>
    /// Events, by position or by EventId.
    /// </summary>
    public interface IEventList : IDataList<IEventInfo, EventId>
    {
    }
}
