namespace DORNEMEX.GameState
{
    /// <summary>
    /// The driver each local player has chosen, per league. The indexer reads the current league.
    /// </summary>
    public interface ISelectedDrivers
    {
        ISelectedDriverInfo this[int player_idx] { get; }
        ISelectedDriverInfo GetForLeague(LeagueType league, int player_idx);

        /// <summary>
        /// Sets the player's choice for the current league.
        /// </summary>
        void Set(int player_idx, PersonaId base_persona_id, CarAppearanceId appearance);
    }
}
