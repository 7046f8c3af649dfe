namespace DORNEMEX
{
    /// <summary>
    /// One item of the platform's store. The price is the store's own text, empty when the store
    /// does not tell it to the game.
    /// </summary>
    public class MarketplaceProduct
    {
        public string title;
        public string description;
        public string price;
        public MarketplaceProductPlatformId platformId;

        /// <summary>
        /// True once the user has bought the item.
        /// </summary>
        public bool isOwned;
    }
}
