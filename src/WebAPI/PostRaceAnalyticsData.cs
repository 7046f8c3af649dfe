using System;

namespace WebAPI
{
    /// <summary>
    /// What the game reports to its servers about a finished race.
    /// </summary>
    [Serializable]
    public class PostRaceAnalyticsData
    {
        /// <summary>
        /// The race settings; left null when the race had none.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public string race_length;
            public string ai_factor;
            public int custom_ai;
            public string flags;
            public string damage;
        }

        public int user_id;
        public string platform;
        public string gamestate_name;
        public string league;
        public string event_name;
        public string track_name;
        public string heat_name;
        public bool is_showcase;
        public string setup_name;
        public string car_appearance_id;
        public string camera_type;
        public Settings settings;
        public int ai_strength;
        public int start_pos;
        public float qualify_time;
        public int finish_pos;
        public float fastest_lap;
        public int total_races;
        public bool steering_wheel;
        public string controller_name;
    }
}
