namespace DORNEMEX.Game
{
    /// <summary>
    /// How the race went for the player: places are zero-based, and a negative place means the
    /// player did not finish.
    /// </summary>
    public class PlayerRaceResult
    {
        private int m_recent_finish_place;
        private int m_best_finish_place;
        private int m_track_rating;
        private float m_distance_raced;
        private bool m_just_beat_practice_goal;
        private bool m_just_beat_qualify_goal;

        public PlayerRaceResult(int recent_finish_place, int best_finish_place, int track_rating, float distance_raced, bool just_beat_practice_goal, bool just_beat_qualify_goal)
        {
            m_recent_finish_place = recent_finish_place;
            m_best_finish_place = best_finish_place;
            m_track_rating = track_rating;
            m_distance_raced = distance_raced;
            m_just_beat_practice_goal = just_beat_practice_goal;
            m_just_beat_qualify_goal = just_beat_qualify_goal;
        }

        /// <summary>
        /// The player's place in this race.
        /// </summary>
        public int RecentFinishPlace { get { return m_recent_finish_place; } }

        /// <summary>
        /// The best place the player has reached at the track.
        /// </summary>
        public int BestFinishPlace { get { return m_best_finish_place; } }

        /// <summary>
        /// The player's rating at the track after this race.
        /// </summary>
        public int TrackRating { get { return m_track_rating; } }

        public float DistanceRaced { get { return m_distance_raced; } }

        public bool JustBeatPracticeGoal { get { return m_just_beat_practice_goal; } }

        public bool JustBeatQualifyGoal { get { return m_just_beat_qualify_goal; } }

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
    }
}
