/// <summary>
/// A mutable struct of league rank, standings position, league and offer id.
/// </summary>
public struct IncentiveOfferCreationParams
{
   public int leagueRank;
   public int standingsPosition;
   public DORNEMEX.LeagueType league;
   public IncentiveOfferId incentiveOfferId;
};
