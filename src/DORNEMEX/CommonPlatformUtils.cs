namespace DORNEMEX
{
    /// <summary>
    /// Questions about the platform the screens ask alike on every platform.
    /// </summary>
    public static class CommonPlatformUtils
    {
        /// <summary>
        /// True when the player can buy content from within the game: a locked item then leads
        /// to the store instead of doing nothing.
        /// </summary>
        public static bool PlatformHasMarketplace()
        {
            return PlatformProxy.platformUserFeatures.GetMarketplace().MarketplaceIsEnabled();
        }
    }
}
