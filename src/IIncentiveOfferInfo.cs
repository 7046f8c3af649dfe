/// <summary>
/// An id-keyed offer in a league, with a class, a race count and one incentive for each difficulty.
/// </summary>
public interface IIncentiveOfferInfo: IIdResourceType<IncentiveOfferId> { 
   DORNEMEX.LeagueType league { get; }
   IncentiveOfferClass offerClass { get; }
   int raceCount { get; }
   IncentiveInfo easyIncentive { get; }
   IncentiveInfo mediumIncentive { get; }
   IncentiveInfo hardIncentive { get; }
}
