/*
 * Holds the values for one row of career statistics, either the all-league totals or one league.
 * Both constructors set every field, and they differ only in the logo and in whether the active
 * flag can be chosen.
 */
using UnityEngine;

namespace DORNEMEX.UI.Screens.Career_Stats
{
    //Struct for filling out the text/values of this panel
    public struct StatParams
    {
        public Sprite logo;
        public int seasons;
        public LeagueType series;
        public int races;
        public int laps_total;
        public int laps_led;
        public int poles;
        public int top20;
        public int top10;
        public int top5;
        public int wins;
        public int championships;
        public bool isActive;
        /// <summary>
        /// This is the totals constructor. It has no logo, so logo is null, and isActive is always
        /// true.
        /// </summary>
        public StatParams(int _seasons, LeagueType _series,
                            int _races, int _laps_total, int _laps_led,
                            int _poles, int _top20, int _top10, int _top5,
                            int _wins, int _championships)
        {
            logo = null;
            seasons = _seasons;
            series = _series;
            races = _races;
            laps_total = _laps_total;
            laps_led = _laps_led;
            poles = _poles;
            top20 = _top20;
            top10 = _top10;
            top5 = _top5;
            wins = _wins;
            championships = _championships;
            isActive = true;
        }

        /// <summary>
        /// This is the per-league constructor. It takes the league logo, and is_active defaults to
        /// true when left out.
        /// </summary>
        public StatParams(Sprite _logo, int _seasons, LeagueType _series,
            int _races, int _laps_total, int _laps_led,
            int _poles, int _top20, int _top10, int _top5,
            int _wins, int _championships, bool is_active = true)
        {
            logo = _logo;
            seasons = _seasons;
            series = _series;
            races = _races;
            laps_total = _laps_total;
            laps_led = _laps_led;
            poles = _poles;
            top20 = _top20;
            top10 = _top10;
            top5 = _top5;
            wins = _wins;
            championships = _championships;
            isActive = is_active;
        }
    }
}
