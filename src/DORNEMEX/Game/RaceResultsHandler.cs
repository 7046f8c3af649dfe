using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// The results of one race at a track: made before the race with the player's record there,
    /// and holding the player's result once the race is over.
    /// </summary>
    public class RaceResultsHandler
    {
        private TrackId m_track_id;
        private EventId m_event_id;

        /// <summary>
        /// The player's record at the track as it was before the race.
        /// </summary>
        private TrackRecord m_track_record;

        private PlayerRaceResult m_player_result;

        public RaceResultsHandler()
        {
        }

        public RaceResultsHandler(TrackId track_id, EventId event_id, TrackRecord track_record)
        {
            m_track_id = track_id;
            m_event_id = event_id;
            m_track_record = track_record;
        }

        public TrackId TrackId
        {
            get { return m_track_id; }
        }

        /// <summary>
        /// Null until the race has finished.
        /// </summary>
        public PlayerRaceResult GetPlayerResult()
        {
            return m_player_result;
        }
    }
}
