namespace DORNEMEX.Game
{
    /// <summary>
    /// Merchandise money a race brings the team: the player's fans buy more in a bigger series
    /// and after a better finish.
    /// </summary>
    public static class MerchandiseCalculator
    {
        /// <summary>
        /// Money per fan after a win, by league.
        /// </summary>
        private const float CUP_MERCH_PER_FAN = 0.15f;
        private const float XFINITY_MERCH_PER_FAN = 0.1f;
        private const float TRUCK_MERCH_PER_FAN = 0.05f;
        private const float OTHER_MERCH_PER_FAN = 0.02f;

        /// <summary>
        /// Fans times the league's rate, scaled by the share of the field finished ahead of: a win
        /// earns the whole amount, the last place (and a car that did not finish) one share. For
        /// example 20000 truck fans and 10th of 40 give 20000 * 0.05 * 30 / 40 = 750.
        /// </summary>
        public static int CalcMerchPayout(LeagueType league, int field_size, int finish, int fans)
        {
            if (field_size <= 0)
            {
                return 0;
            }

            int place = (finish < 0 || finish >= field_size) ? field_size - 1 : finish;
            float finish_share = (float)(field_size - place) / field_size;
            return UnityEngine.Mathf.FloorToInt(fans * get_merch_per_fan(league) * finish_share);
        }

        private static float get_merch_per_fan(LeagueType league)
        {
            switch (league)
            {
                case LeagueType.CUP:
                    return CUP_MERCH_PER_FAN;
                case LeagueType.XFINITY:
                    return XFINITY_MERCH_PER_FAN;
                case LeagueType.TRUCK:
                    return TRUCK_MERCH_PER_FAN;
                default:
                    return OTHER_MERCH_PER_FAN;
            }
        }
    }
}
