namespace DORNEMEX
{
    /// <summary>
    /// Whether the game runs as a trial: only on platforms that sell one, and only while the user
    /// has no full license.
    /// </summary>
    public static class GameTrial
    {
        public static bool IsTrial()
        {
            IPlatformEntitlements ent = PlatformProxy.platformUserFeatures.GetEntitlements();
            return ent.PlatformUsesGameTrial() && ent.GetTitleLicenseType() != EntitlementLicenseType.FULL;
        }
    }
}
