namespace DORNEMEX.Game
{
    /// <summary>
    /// How the race went for the player: places are zero-based, and a negative place means the
    /// player has no place yet (the race has not been run).
    /// </summary>
    public class PlayerRaceResult
    {
        /// <summary>
        /// What the race side knows about the player's race beyond the race records: the
        /// player's car, the track rating earned, the track's length, and for an event run as
        /// heats which of its last stages the player raced in.
        /// </summary>
        public class PRInput
        {
            public int car = -1;
            public int track_rating;
            public float track_length;
            public bool raced_in_qualify_dash;
            public bool raced_in_a_main;
            public bool raced_in_b_main;
            public bool raced_in_c_main;
        }

        private int m_recent_finish_place;
        private int m_best_finish_place;
        private int m_track_rating;
        private int m_track_rating_before;
        private float m_distance_raced;
        private bool m_just_beat_practice_goal;
        private bool m_just_beat_qualify_goal;
        private bool m_raced_in_qualify_dash;
        private bool m_raced_in_a_main;
        private bool m_raced_in_b_main;
        private bool m_raced_in_c_main;
        private NHostData.DamageReport m_damage_report;

        public PlayerRaceResult(int recent_finish_place, int best_finish_place, int track_rating, float distance_raced, bool just_beat_practice_goal, bool just_beat_qualify_goal)
        {
            m_recent_finish_place = recent_finish_place;
            m_best_finish_place = best_finish_place;
            m_track_rating = track_rating;
            m_track_rating_before = track_rating;
            m_distance_raced = distance_raced;
            m_just_beat_practice_goal = just_beat_practice_goal;
            m_just_beat_qualify_goal = just_beat_qualify_goal;
        }

        /// <summary>
        /// The result of a finished race: the rating before the race and the input's heat stages
        /// and damage go with it.
        /// </summary>
        public PlayerRaceResult(int recent_finish_place, int best_finish_place, int track_rating_before, float distance_raced, bool just_beat_practice_goal, bool just_beat_qualify_goal, PRInput input, NHostData.DamageReport damage_report)
            : this(recent_finish_place, best_finish_place, input.track_rating, distance_raced, just_beat_practice_goal, just_beat_qualify_goal)
        {
            m_track_rating_before = track_rating_before;
            m_raced_in_qualify_dash = input.raced_in_qualify_dash;
            m_raced_in_a_main = input.raced_in_a_main;
            m_raced_in_b_main = input.raced_in_b_main;
            m_raced_in_c_main = input.raced_in_c_main;
            m_damage_report = damage_report;
        }

        /// <summary>
        /// The player's place in this race.
        /// </summary>
        public int RecentFinishPlace { get { return m_recent_finish_place; } }

        /// <summary>
        /// The best place the player has reached in this event.
        /// </summary>
        public int BestFinishPlace { get { return m_best_finish_place; } }

        /// <summary>
        /// The player's rating at the track after this race.
        /// </summary>
        public int TrackRating { get { return m_track_rating; } }

        public float DistanceRaced { get { return m_distance_raced; } }

        public bool JustBeatPracticeGoal { get { return m_just_beat_practice_goal; } }

        public bool JustBeatQualifyGoal { get { return m_just_beat_qualify_goal; } }

        public bool RacedInQualifyDash { get { return m_raced_in_qualify_dash; } }
        public bool RacedInAMain { get { return m_raced_in_a_main; } }
        public bool RacedInBMain { get { return m_raced_in_b_main; } }
        public bool RacedInCMain { get { return m_raced_in_c_main; } }

        /// <summary>
        /// Damage the player's car took in the race; all zero when none is known.
        /// </summary>
        public NHostData.DamageReport DamageReport { get { return m_damage_report; } }

        /// <summary>
        /// A finished race counts as one more race.
        /// </summary>
        public int GetRacesIncrease()
        {
            return m_recent_finish_place >= 0 ? 1 : 0;
        }

        /// <summary>
        /// First place counts as one more win.
        /// </summary>
        public int GetWinsIncrease()
        {
            return m_recent_finish_place == 0 ? 1 : 0;
        }

        /// <summary>
        /// How much the track rating rose in this race (negative when it fell).
        /// </summary>
        public int GetRatingIncrease()
        {
            return m_track_rating - m_track_rating_before;
        }

        public bool GetWonLastRace()
        {
            return m_recent_finish_place == 0;
        }
    }
}
