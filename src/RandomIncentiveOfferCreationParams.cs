/// <summary>
/// Inputs for a random incentive offer: the league and its running season, the player's standing
/// in it (0-based) and the star ranking of the player's team there. raceCountOverride, when above
/// 0, sets the offer's race count in place of the offer data's.
/// </summary>
public struct RandomIncentiveOfferCreationParams
{
   public DORNEMEX.LeagueType league;
   public DORNEMEX.GameState.ISeasonProgress seasonProgress;
   public int standingsPosition;
   public int leagueRank;
   public int raceCountOverride;
}
