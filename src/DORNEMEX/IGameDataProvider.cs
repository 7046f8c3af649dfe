using System.Collections.Generic;


namespace DORNEMEX
{
	/// <summary>
	/// Contains static events game data.  This data is effectively read only at this point, though perhaps it will be streamed dynamically in future.
	/// </summary>
	public interface IGameDataProvider
	{
		/// <summary>
		/// Read-only interface views of the static game data; ILeagueDataProvider holds the
		/// player-editable concrete lists.
		/// </summary>
		IPersonaList						personaList {get;}
		ITrackList							trackList {get;}
		IEventList                          eventList {get;}
		IUpgradeList						upgradeList {get;}
		ISeasonList							championshipSeasonList {get;}
		List<ISeasonInfo>					championshipDefaultSeasonSlotList {get;}
		IEventSet[]							multiplayerEventSets { get; }
		CareerSeasonDefinition				careerSeasonDefinition { get; }
		ITeamList							teamList { get; }
		IEventList							hotSeatSchedule { get; }
		IHotSeatList						hotSeatList { get; }
		IIncentiveOfferList					incentiveOfferList { get; }
		IIncentivePayoutSchedule			incentivePayoutSchedule { get; }
		IIncentiveList						incentiveList { get; }
		PayoutSchedule						payoutSchedule { get; }
		ICustomTeamLogoList					customTeamLogoList { get; }
		ISponsorInfoList					sponsorInfoList { get; }
		IShowcaseInfoList					showcaseInfoList { get; }
		IEventList							teamPickSchedule { get; }
		/// <summary>
		/// Tweet, car number and race story data also come from IGameDataWarehouse.
		/// </summary>
		TweetList							tweetList {get;}
		ICareerCarNumberList				careerCarNumberList {get;}
		IRaceStoryAssetManager				raceStoryAssetManager {get;}
	}
}
