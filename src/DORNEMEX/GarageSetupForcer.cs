namespace DORNEMEX
{
    /// <summary>
    /// A garage setup that the player's car races with in place of the player's own, as a lobby
    /// may impose one. Multiplayer clears it as the player enters a lobby and as multiplayer is
    /// left, so no setup carries over from one lobby to the next.
    /// </summary>
    public static class GarageSetupForcer
    {
        private static bool s_is_forced;
        private static NHostData.GarageSetup s_forced_setup;

        public static void ClearForcedSetup()
        {
            s_is_forced = false;
            s_forced_setup = default(NHostData.GarageSetup);
        }
    }
}
