namespace DORNEMEX.GameState
{
    /// <summary>
    /// A player's chosen driver: the persona picked and the car it drives.
    /// </summary>
    public interface ISelectedDriverInfo
    {
        PersonaId base_persona_id { get; }
        CarAppearanceId appearance_id { get; }
    }
}
