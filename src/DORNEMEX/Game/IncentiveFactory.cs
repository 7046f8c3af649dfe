using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// Makes incentive offers from each league's offer list and prices them with the league's
    /// payout schedule. Standings positions are 0-based.
    /// </summary>
    public class IncentiveFactory
    {
        private LeagueBundle<IIncentiveOfferList> m_incentive_offer_lists;
        private LeagueBundle<IIncentivePayoutSchedule> m_incentive_payout_schedules;

        public IncentiveFactory(LeagueBundle<IIncentiveOfferList> incentive_offer_lists, LeagueBundle<IIncentivePayoutSchedule> incentive_payout_schedules)
        {
            m_incentive_offer_lists = incentive_offer_lists;
            m_incentive_payout_schedules = incentive_payout_schedules;
        }

        /// <summary>
        /// A five-star team gets class A offers, a four-star team class B, any other class C.
        /// </summary>
        private static IncentiveOfferClass get_offer_class(int league_rank)
        {
            if (league_rank >= 5)
            {
                return IncentiveOfferClass.IOC_RANK_A;
            }
            else if (league_rank == 4)
            {
                return IncentiveOfferClass.IOC_RANK_B;
            }

            return IncentiveOfferClass.IOC_RANK_C;
        }

        /// <summary>
        /// A random offer of the class from the league's list; the list must hold one.
        /// </summary>
        private IIncentiveOfferInfo pick_random_offer(LeagueType league, IncentiveOfferClass offer_class)
        {
            IIncentiveOfferList offer_list = m_incentive_offer_lists.GetByLeague(league);
            List<IIncentiveOfferInfo> candidates = new List<IIncentiveOfferInfo>();
            for (int i = 0; i < offer_list.Count; ++i)
            {
                if (offer_list[i].offerClass == offer_class)
                {
                    candidates.Add(offer_list[i]);
                }
            }

            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }

        /// <summary>
        /// The offer's race count (or the override), but no more than the events left in the
        /// season, counting the next one.
        /// </summary>
        private static int get_race_count(RandomIncentiveOfferCreationParams creation_params, IIncentiveOfferInfo offer)
        {
            int race_count = creation_params.raceCountOverride > 0 ? creation_params.raceCountOverride : offer.raceCount;
            ISeasonProgress season_progress = creation_params.seasonProgress;
            int races_left = season_progress.GetSeasonInfo().seasonEventList.Count - season_progress.GetCurrentEventIdx();
            return System.Math.Min(race_count, races_left);
        }

        private Incentive make_incentive(IIncentiveInfo info, int race_count, IncentiveOfferClass offer_class, IncentiveDifficulty difficulty, RandomIncentiveOfferCreationParams creation_params)
        {
            IIncentivePayoutSchedule payout_schedule = m_incentive_payout_schedules.GetByLeague(creation_params.league);
            int payout = payout_schedule.CalcPayout(race_count, offer_class, difficulty, creation_params.standingsPosition);
            return new Incentive(info, race_count, payout);
        }

        /// <summary>
        /// Picks an offer of the class that fits the player's team and makes its three incentives
        /// over the same number of races.
        /// </summary>
        public IncentiveOffer MakeRandomIncentiveOffer(RandomIncentiveOfferCreationParams creation_params)
        {
            IncentiveOfferClass offer_class = get_offer_class(creation_params.leagueRank);
            IIncentiveOfferInfo offer = pick_random_offer(creation_params.league, offer_class);
            int race_count = get_race_count(creation_params, offer);

            return new IncentiveOffer(
                make_incentive(offer.easyIncentive, race_count, offer_class, IncentiveDifficulty.ID_EASY, creation_params),
                make_incentive(offer.mediumIncentive, race_count, offer_class, IncentiveDifficulty.ID_MEDIUM, creation_params),
                make_incentive(offer.hardIncentive, race_count, offer_class, IncentiveDifficulty.ID_HARD, creation_params));
        }

        /// <summary>
        /// The standings position at which the league's incentives next pay more; below 0 when
        /// no better payout can be reached.
        /// </summary>
        public int GetNextPayoutIncreasePos(int standings_pos, LeagueType league)
        {
            return m_incentive_payout_schedules.GetByLeague(league).GetNextPayoutIncreasePos(standings_pos);
        }
    }
}
