using System;
using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// The record of one finished season: each participant's final standing and season totals, as
    /// the career's past-season totals (races, wins, top finishes, poles, laps, championships) are
    /// summed from them.
    /// </summary>
    [Serializable]
    public class HistoricSeasonData
    {
        [Serializable]
        public class ParticipantRecord
        {
            public ParticipantId participantId;
            /// <summary>
            /// Final standings position counting the playoff bracket; 0 is the champion.
            /// </summary>
            public int bracketPos;
            public int races;
            public int wins;
            public int top5s;
            public int top10s;
            public int top20s;
            public int poleQualifies;
            public int lapsCompleted;
            public int lapsLed;
        }

        public List<ParticipantRecord> participants = new List<ParticipantRecord>();

        /// <summary>
        /// The participant's record, or null when they did not take part in the season.
        /// </summary>
        public ParticipantRecord GetParticipantRecord(ParticipantId participant_id)
        {
            return participants.Find((ParticipantRecord r) => { return r.participantId == participant_id; });
        }
    }
}
