namespace DORNEMEX.Game
{
    /// <summary>
    /// Rough four-tire stop times for the pit crew screens.
    /// </summary>
    public static class PitCrewHelper
    {
        /// <summary>
        /// Shortest and longest expected stop, in seconds.
        /// </summary>
        public struct TimeRange
        {
            public float min;
            public float max;

            public TimeRange(float _min, float _max)
            {
                min = _min;
                max = _max;
            }
        }

        /// <summary>
        /// Seconds a four-tire stop takes for a crew of speed rating 1 working cleanly.
        /// </summary>
        public const float FOUR_TIRE_TIME = 13.0f;

        /// <summary>
        /// Seconds a crew of accuracy 0 can lose to fumbles on a four-tire stop; a fully accurate
        /// crew loses none.
        /// </summary>
        public const float FUMBLE_TIME_MAX = 3.0f;

        /// <summary>
        /// speed_rating divides the stop time (2 halves it) and must be above 0; accuracy_rating
        /// runs 0..1 and widens the range by the time the crew may lose to fumbles. For example,
        /// speed 1 and accuracy 0.5 give 13 to 14.5 seconds.
        /// </summary>
        public static TimeRange GetApproximateFourTireTimeRange(float speed_rating, float accuracy_rating)
        {
            float clean_time = FOUR_TIRE_TIME / speed_rating;
            float fumble_time = FUMBLE_TIME_MAX * (1f - accuracy_rating);
            return new TimeRange(clean_time, clean_time + fumble_time);
        }
    }
}
