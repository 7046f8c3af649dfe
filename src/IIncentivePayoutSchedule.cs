/// <summary>
/// Computes incentive payouts from races, class, difficulty and standings, and finds the next
/// position where the payout increases.
/// </summary>
public interface IIncentivePayoutSchedule {
   int CalcPayout( int races, IncentiveOfferClass offer_class, IncentiveDifficulty difficulty, int standings_position);
   int GetNextPayoutIncreasePos( int standings_position);
}
