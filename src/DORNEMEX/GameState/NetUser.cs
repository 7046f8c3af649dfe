/*
 * Holds one lobby member as parse_lobby fills it; isLocalUser marks the entry whose id matches the
 * signed-in user.
 */
namespace DORNEMEX.GameState
{
    public class NetUser : INetUser
    {
        public string userId { get; set; }
        public string name { get; set; }
        public bool isLocalUser { get; set; }
        public bool isHost { get; set; }
        public bool isVerifiedUser { get; set; }
        public ParticipantId participantId { get; set; }
        public PersonaId personaId { get; set; }
        public CarAppearanceId appearanceId { get; set; }
        public int rollingPoints { get; set; }
    }
}
