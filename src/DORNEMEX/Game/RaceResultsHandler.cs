using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// The results of one race at a track: made before the race with the player's record there,
    /// and holding every car's finish and the player's result once the race is over. Until then
    /// the player's result holds the rating from the record and no place.
    /// </summary>
    public class RaceResultsHandler
    {
        /// <summary>
        /// One car's finish: pos is the zero-based place; car is the car's index in the race. A
        /// result for nobody has pos -1 and car -1.
        /// </summary>
        public struct RaceFinishResult
        {
            public int car;
            public int pos;
            public float race_time;
            public int laps_down;
            public int laps_led;
            public CarPassport passport;
        }

        private TrackId m_track_id;
        private EventId m_event_id;

        /// <summary>
        /// The player's record at the track as it was before the race.
        /// </summary>
        private TrackRecord m_track_record;

        private PlayerRaceResult m_player_result;

        /// <summary>
        /// In finish order.
        /// </summary>
        private List<RaceFinishResult> m_results = new List<RaceFinishResult>();

        private bool m_completed_practice_goal;
        private bool m_completed_qualify_goal;
        private bool m_completed_scenario;

        public RaceResultsHandler()
        {
            m_player_result = new PlayerRaceResult(-1, -1, 0, 0f, false, false);
        }

        public RaceResultsHandler(TrackId track_id, EventId event_id, TrackRecord track_record)
        {
            m_track_id = track_id;
            m_event_id = event_id;
            m_track_record = track_record;
            m_player_result = new PlayerRaceResult(-1, -1, track_record != null ? track_record.rating : 0, 0f, false, false);
        }

        public TrackId TrackId
        {
            get { return m_track_id; }
        }

        public EventId EventId
        {
            get { return m_event_id; }
        }

        public PlayerRaceResult GetPlayerResult()
        {
            return m_player_result;
        }

        public int GetResultCount()
        {
            return m_results.Count;
        }

        /// <summary>
        /// The finish at a zero-based place.
        /// </summary>
        public RaceFinishResult GetResult(int place)
        {
            return m_results[place];
        }

        /// <summary>
        /// The participant's finish, or a result with pos -1 when the participant did not race.
        /// </summary>
        public RaceFinishResult GetResultByParticipantId(ParticipantId participant_id)
        {
            for (int i = 0; i < m_results.Count; ++i)
            {
                if (m_results[i].passport.participant_id == participant_id)
                {
                    return m_results[i];
                }
            }

            return new RaceFinishResult { car = -1, pos = -1 };
        }

        public bool HasCompletedScenario()
        {
            return m_completed_scenario;
        }

        public void NotifyCompletedPracticeGoal()
        {
            m_completed_practice_goal = true;
        }

        public void NotifyCompletedQualifyGoal()
        {
            m_completed_qualify_goal = true;
        }

        public void NotifyCompletedScenario()
        {
            m_completed_scenario = true;
        }

        /// <summary>
        /// Takes the race's finish order and the player's result. The player's best place is the
        /// best of the races this handler has been told of.
        /// </summary>
        public void NotifyRaceFinished(ICarPassportListSupplier passports, IRaceRecordSupplier records, PlayerRaceResult.PRInput input, NHostData.DamageReport damage_report)
        {
            NotifyRaceFinishedWithoutUpdatingPlayerStats(passports, records, input, damage_report);

            int place = input.car >= 0 ? records.GetPlaceByCar(input.car) : -1;
            int best = m_player_result.BestFinishPlace;
            if (place >= 0 && (best < 0 || place < best))
            {
                best = place;
            }

            float distance = input.car >= 0 ? records.GetLapsAccruedByCar(input.car) * input.track_length : 0f;
            int rating_before = m_track_record != null ? m_track_record.rating : 0;

            m_player_result = new PlayerRaceResult(place, best, rating_before, distance, m_completed_practice_goal, m_completed_qualify_goal, input, damage_report);
        }

        /// <summary>
        /// Takes the race's finish order only, as for a heat of an event; the player's result is
        /// settled when the event ends.
        /// </summary>
        public void NotifyRaceFinishedWithoutUpdatingPlayerStats(ICarPassportListSupplier passports, IRaceRecordSupplier records, PlayerRaceResult.PRInput input, NHostData.DamageReport damage_report)
        {
            m_results = new List<RaceFinishResult>();
            for (int place = 0; place < passports.GetRacingCarCount(); ++place)
            {
                int car = records.GetCarByPlace(place);
                if (car < 0)
                {
                    continue;
                }

                m_results.Add(new RaceFinishResult
                {
                    car = car,
                    pos = place,
                    race_time = records.GetRaceTimeByCar(car),
                    laps_down = records.GetLapsDownByCar(car),
                    laps_led = records.GetLapsLedByCar(car),
                    passport = passports.GetPassport(car)
                });
            }
        }
    }
}
