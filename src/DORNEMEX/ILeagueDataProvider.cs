using System.Collections.Generic;


namespace DORNEMEX
{
	/// <summary>
	/// Contains Championship data specified by the player. 
	/// For instance, this sets the schedule, or creates a list of available races to be selected from.
	/// </summary>
	public interface ILeagueDataProvider
	{
		/// <summary>
		/// Concrete, mutable lists for a player-defined championship, next to the read-only views
		/// of IGameDataProvider.
		/// </summary>
		PersonaList							personaList {get;}
		PersonaList							careerPersonaList { get; }
		/// <summary>
		/// Several persona lists, unlike the single careerPersonaList.
		/// </summary>
		List<PersonaList>					fakeCareerPersonaLists { get; }
		ITrackList							trackList {get;}
		EventList							eventList {get;}
		SeasonList							seasonList {get;}
		List<ISeasonInfo>					defaultSeasonSlotList {get;}
		UpgradeList							upgradeList {get;}
		CareerSeasonDefinition				careerSeasonDefinition { get; }
		TeamList							teamList { get; }
		EventList							hotSeatSchedule { get; }
		HotSeatList							hotSeatList { get; }
		IncentiveOfferList					incentiveOfferList { get; }
		IIncentivePayoutSchedule			incentivePayoutSchedule { get; }
		IIncentiveList						incentiveList { get; }
		PayoutSchedule						payoutSchedule { get; }
		ICustomTeamLogoList					customTeamLogoList { get; }
		ISponsorInfoList					sponsorInfoList { get; }
		IShowcaseInfoList					showcaseInfoList { get; }
		EventList							teamPickSchedule { get; }
		EventSet[]							multiplayerEventSets { get; }

	}
}
