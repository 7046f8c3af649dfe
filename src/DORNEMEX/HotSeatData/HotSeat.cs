using System;
using UnityEngine;

namespace DORNEMEX.HotSeatData
{
    /// <summary>
    /// A hot seat offer: drive another team's car for a race, for a payout if the finish needed is
    /// reached. The asset gives the offer's terms and the cars the seat comes with; an offer made
    /// in the career is a copy of one with the team and the driver whose seat is taken.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(fileName = "New Hot Seat.asset", menuName = "DORNEMEX/Career/Hot Seat")]
    public class HotSeat : ScriptableObject, IHotSeat
    {
        [SerializeField]
        private HotSeatId       _id;

        /// <summary>
        /// Finish position needed for the payout; positions count from 1.
        /// </summary>
        [SerializeField]
        private int             _finish_pos_required;

        [SerializeField]
        private int             _payout;

        /// <summary>
        /// Rank of the teams this offer is made for; 1 = best.
        /// </summary>
        [SerializeField]
        private int             _ranking;

        [SerializeField]
        private TeamChassis[]   _all_chassis;

        private ITeamInfo       m_team;
        private IPersona        m_persona_to_replace;
        private bool            m_was_offer_displayed;

        public HotSeat()
        {
        }

        /// <summary>
        /// An offer from the base hot seat's terms, for the given team in place of the given
        /// driver. The chassis are copied, so the offer's cars are its own.
        /// </summary>
        public HotSeat(IHotSeat base_hot_seat, ITeamInfo team, IPersona persona_to_replace)
        {
            _id = base_hot_seat.id;
            _finish_pos_required = base_hot_seat.finishPosRequired;
            _payout = base_hot_seat.payout;
            _ranking = base_hot_seat.ranking;

            TeamChassis[] base_chassis = base_hot_seat.allChassis;
            _all_chassis = new TeamChassis[base_chassis.Length];
            for (int i = 0; i < base_chassis.Length; ++i)
            {
                _all_chassis[i] = new TeamChassis(base_chassis[i]);
            }

            m_team = team;
            m_persona_to_replace = persona_to_replace;
        }

        public HotSeatId id { get { return _id; } }
        public int finishPosRequired { get { return _finish_pos_required; } }
        public int payout { get { return _payout; } }
        public int ranking { get { return _ranking; } }

        /// <summary>
        /// Null on the asset; set on an offer.
        /// </summary>
        public IPersona personaToReplace { get { return m_persona_to_replace; } }
        public ITeamInfo team { get { return m_team; } }
        public TeamChassis[] allChassis { get { return _all_chassis; } }

        /// <summary>
        /// False for a new offer until the career marks it shown.
        /// </summary>
        public bool wasOfferDisplayed { get { return m_was_offer_displayed; } }

        public void SetWasOfferDisplayed(bool was_displayed)
        {
            m_was_offer_displayed = was_displayed;
        }
    }
}
