using System;

namespace DORNEMEX.Game
{
    /// <summary>
    /// How an interaction with another driver went in a race: the other driver's persona and the
    /// kind of incident.
    /// </summary>
    [Serializable]
    public class IncidentPacket
    {
        public PersonaId personaId;
        public PhysType.AIIncidentType incidentType;

        public IncidentPacket()
        {
        }

        public IncidentPacket(PersonaId persona_id, PhysType.AIIncidentType incident_type)
        {
            personaId = persona_id;
            incidentType = incident_type;
        }
    }
}
