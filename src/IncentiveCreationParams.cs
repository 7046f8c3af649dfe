/// <summary>
/// A mutable value bundle of league rank, standings position, race count, offer and incentive ids,
/// and league.
/// </summary>
public  struct IncentiveCreationParams
{
   public int leagueRank;
   public int standingsPosition;
   public int numberOfRaces;
   public IncentiveOfferId incentive_offer_id;
   public IncentiveId incentive_id;
   public DORNEMEX.LeagueType league;
}
