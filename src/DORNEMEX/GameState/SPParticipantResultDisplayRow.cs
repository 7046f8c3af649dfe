using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One row of an event's results as the screens show it. Positions are 0-based.
    /// </summary>
    public class SPParticipantResultDisplayRow
    {
        public ParticipantId participantId;
        public PersonaId personaId;
        public string driverName;
        public string driverNumber;
        public Sprite driverNumberImg;
        public int finishPos;
        public int startPos;
        public int lapsLed;

        /// <summary>
        /// Championship points the event earned: the points for the finish plus stage points.
        /// </summary>
        public int points;
    }
}
