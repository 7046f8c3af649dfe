using System;

namespace DORNEMEX.Game
{
    /// <summary>
    /// An incentive contract offered to the player, in an easy, a medium and a hard form; the
    /// player accepts one of them.
    /// </summary>
    [Serializable]
    public class IncentiveOffer
    {
        public Incentive easyIncentive;
        public Incentive mediumIncentive;
        public Incentive hardIncentive;

        public IncentiveOffer(Incentive easy, Incentive medium, Incentive hard)
        {
            easyIncentive = easy;
            mediumIncentive = medium;
            hardIncentive = hard;
        }
    }
}
