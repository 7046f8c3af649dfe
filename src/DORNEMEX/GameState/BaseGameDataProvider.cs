/*
 * Each property resolves its source on the read itself and keeps nothing, so the provider holds no
 * state of its own. The league-specific parts go through get_league_data to whatever the
 * LeagueManager singleton reports as current, while the year-wide parts go through the
 * GameDataManager singleton and so reflect the store its InitializeGameData last loaded. That load
 * has to happen first: before it, tweetList and careerCarNumberList are null and
 * raceStoryAssetManager dereferences a null store.
 */
using System.Collections.Generic;
using DORNEMEX.Types;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Game data as the current league has it, read anew on every access so a league change shows
    /// at once. Tweets, car numbers and race stories come from GameDataManager. Modes override the
    /// parts they supply themselves.
    /// </summary>
    public class BaseGameDataProvider : IGameDataProvider
    {
        /// <summary>
        /// Protected so that a subclass overriding one part can still read the rest of the current
        /// league's data the same way.
        /// </summary>
        protected static ILeagueDataProvider get_league_data()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueDataProvider();
        }

        public virtual IPersonaList personaList { get { return get_league_data().personaList; } }
        public virtual ITrackList trackList { get { return get_league_data().trackList; } }
        public virtual IEventList eventList { get { return get_league_data().eventList; } }
        public virtual IUpgradeList upgradeList { get { return get_league_data().upgradeList; } }
        /// <summary>
        /// The championship names map onto the league data's plain seasonList and
        /// defaultSeasonSlotList.
        /// </summary>
        public virtual ISeasonList championshipSeasonList { get { return get_league_data().seasonList; } }
        public virtual List<ISeasonInfo> championshipDefaultSeasonSlotList { get { return get_league_data().defaultSeasonSlotList; } }
        public virtual IEventSet[] multiplayerEventSets { get { return get_league_data().multiplayerEventSets; } }
        public virtual CareerSeasonDefinition careerSeasonDefinition { get { return get_league_data().careerSeasonDefinition; } }
        public virtual ITeamList teamList { get { return get_league_data().teamList; } }
        public virtual IEventList hotSeatSchedule { get { return get_league_data().hotSeatSchedule; } }
        public virtual IHotSeatList hotSeatList { get { return get_league_data().hotSeatList; } }
        public virtual IIncentiveOfferList incentiveOfferList { get { return get_league_data().incentiveOfferList; } }
        public virtual IIncentivePayoutSchedule incentivePayoutSchedule { get { return get_league_data().incentivePayoutSchedule; } }
        public virtual IIncentiveList incentiveList { get { return get_league_data().incentiveList; } }
        public virtual PayoutSchedule payoutSchedule { get { return get_league_data().payoutSchedule; } }
        public virtual ICustomTeamLogoList customTeamLogoList { get { return get_league_data().customTeamLogoList; } }
        public virtual ISponsorInfoList sponsorInfoList { get { return get_league_data().sponsorInfoList; } }
        public virtual IShowcaseInfoList showcaseInfoList { get { return get_league_data().showcaseInfoList; } }
        public virtual IEventList teamPickSchedule { get { return get_league_data().teamPickSchedule; } }

        /// <summary>
        /// Unlike the league properties above, these three do not change with the league, only with
        /// a new InitializeGameData call.
        /// </summary>
        public virtual TweetList tweetList { get { return BaseSingleton<GameDataManager>.Instance.tweetList; } }
        public virtual ICareerCarNumberList careerCarNumberList { get { return BaseSingleton<GameDataManager>.Instance.careerCarNumberList; } }
        /// <summary>
        /// Null when the store's serialized asset does not implement IRaceStoryAssetManager, since
        /// GameDataStore casts it with as.
        /// </summary>
        public virtual IRaceStoryAssetManager raceStoryAssetManager { get { return BaseSingleton<GameDataManager>.Instance.GetRaceStoryAssetManager(); } }
    }
}
