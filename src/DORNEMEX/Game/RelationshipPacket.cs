namespace DORNEMEX.Game
{
    /// <summary>
    /// The player's relation with one driver: its score and level.
    /// </summary>
    public class RelationshipPacket
    {
        public PersonaId personaId;
        public int score;
        /// <summary>
        /// 0 to 5 on the side the score is on (see RelationManager.ConvertScoreToLevel).
        /// </summary>
        public int level;

        public RelationshipPacket(PersonaId persona_id, int _score, int _level)
        {
            personaId = persona_id;
            score = _score;
            level = _level;
        }
    }
}
