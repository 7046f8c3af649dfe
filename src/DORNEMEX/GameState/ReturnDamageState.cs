namespace DORNEMEX.GameState
{
    /// <summary>
    /// How hard the player drove in the last race, from the car's overall damage, least first.
    /// </summary>
    public enum ReturnDamageState
    {
        CLEAN,
        AVERAGE,
        OK,
        ROUGH
    }
}
