using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One row of the season standings as the screens show it. Positions are 0-based; the fields
    /// after driverNumberImg are as in ISPParticipantStandingsInfo.
    /// </summary>
    public class SPParticipantStandingsDisplayRow
    {
        public ParticipantId participantId;
        public PersonaId personaId;
        public string driverName;
        public string driverNumber;
        public Sprite driverNumberImg;

        public int pointsPos;
        public int bracketPos;
        public int championshipPoints;
        public int winTotal;
        public int winsInCurrentBracket;
        public int playoffPoints;
        public int unappliedPlayoffPoints;
        public bool playoffPointEligible;
        public int plusMinus;
        public bool advancing;
    }
}
