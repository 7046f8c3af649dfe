namespace DORNEMEX
{
    /// <summary>
    /// Incentive offers, by position or by IncentiveOfferId.
    /// </summary>
    public interface IIncentiveOfferList : IDataList<IIncentiveOfferInfo, IncentiveOfferId>
    {
    }
}
