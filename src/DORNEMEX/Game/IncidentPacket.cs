namespace DORNEMEX.Game
{
    /// <summary>
    /// One interaction with another driver in a race: who it was with and how the other driver took
    /// it.
    /// </summary>
    [System.Serializable]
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
