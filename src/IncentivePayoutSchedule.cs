/*
 * Computes incentive payouts as base rate × standings multiplier × race count. The base rate comes
 * from a table keyed by offer class and difficulty; the multiplier comes from the first standings
 * band containing the position. OnEnable turns the serialized column list into nested
 * dictionaries, so it must have run before either interface method is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "New Incentive Payout Schedule.asset", menuName = "DORNEMEX/Career/Incentives/Incentive Payout Schedule")]
public class IncentivePayoutSchedule : ScriptableObject, IIncentivePayoutSchedule
{
    [Serializable]
    private struct IncentivePayoutColumn
    {
        public IncentiveOfferClass offerClass;
        /// <summary>
        /// Each difficulty may appear only once in a column; a repeat makes Dictionary.Add throw in
        /// OnEnable.
        /// </summary>
        public List<IncentivePayoutRow> rows;
    }

    [Serializable]
    private struct IncentivePayoutRow
    {
        public IncentiveDifficulty difficulty;
        public float basePayout;
    }

    [Serializable]
    private struct RankMultiplier
    {
        public float multiplier;
        public int posStart;
        /// <summary>
        /// Inclusive range of standings positions covered by this multiplier.
        /// </summary>
        public int posEnd;
    }

    [SerializeField]
    private List<IncentivePayoutColumn> m_base_payout_table;
    [SerializeField]
    private RankMultiplier[] m_rank_multipliers;

    private Dictionary<IncentiveOfferClass, Dictionary<IncentiveDifficulty, float>> m_base_payouts;

    private float get_base_rate(IncentiveOfferClass offer_class, IncentiveDifficulty difficulty)
    {
        // Throws KeyNotFoundException if the class or the difficulty is missing from the table.
        return m_base_payouts[offer_class][difficulty];
    }

    private RankMultiplier find_incentive_rank(int standings_position)
    {
        // Array.Find returns the first band whose inclusive range contains the position. If no
        // band matches, it returns default(RankMultiplier): multiplier 0 and posStart 0.
        RankMultiplier found = Array.Find(m_rank_multipliers, (m) => { return standings_position >= m.posStart && standings_position <= m.posEnd; });
        return found;
    }

    // --Monobehaviour--
    private void OnEnable()
    {
        m_base_payouts = new Dictionary<IncentiveOfferClass, Dictionary<IncentiveDifficulty, float>>();

        // Populate lookup table.
        for (int i = 0; i < m_base_payout_table.Count; ++i)
        {
            IncentivePayoutColumn row = m_base_payout_table[i];
            // Each offer class may appear only once in m_base_payout_table; a second Add with the
            // same key throws.
            m_base_payouts.Add(row.offerClass, new Dictionary<IncentiveDifficulty, float>(row.rows.Count));

            for (int j = 0; j < row.rows.Count; ++j)
            {
                IncentivePayoutRow column = row.rows[j];
                m_base_payouts[row.offerClass].Add(column.difficulty, column.basePayout);
            }

        }
    }

    // --IIncentivePayoutSchedule--
    int IIncentivePayoutSchedule.CalcPayout(int races, IncentiveOfferClass offer_class, IncentiveDifficulty difficulty, int standings_position)
    {
        float base_rate = get_base_rate(offer_class, difficulty);
        float mult = find_incentive_rank(standings_position).multiplier;
        // Example: base 100, multiplier 1.25 and 3 races give 100 × 1.25 × 3 = 375. A position
        // outside every band has multiplier 0 and so pays 0.
        return Mathf.RoundToInt(base_rate * mult * races);
    }

    int IIncentivePayoutSchedule.GetNextPayoutIncreasePos(int standings_position)
    {
        // Returns the position just before the current band's start. For a band of 4 to 10 this is
        // 3. With no matching band, posStart is 0 and the result is -1.
        return find_incentive_rank(standings_position).posStart - 1;
    }
}
