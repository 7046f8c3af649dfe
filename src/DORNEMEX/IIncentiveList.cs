namespace DORNEMEX
{
    /// <summary>
    /// Incentives, by position or by IncentiveId.
    /// </summary>
    public interface IIncentiveList : IDataList<IIncentiveInfo, IncentiveId>
    {
    }
}
