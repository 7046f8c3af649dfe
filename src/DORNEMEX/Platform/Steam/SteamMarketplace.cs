/*
 * Products are built by refresh_products, which runs as a Controlla transaction when the
 * marketplace is entered, when it is left and after a product page has been shown. A Steam
 * callback keeps two flags on the overlay's state, and ViewProductPage reads them to wait for the
 * overlay to open and then close. Each refresh replaces the whole product array; when Steam is not
 * running the array is left empty and the transaction fails.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Pandaze;
using Steamworks;
using UnityEngine;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// The Steam store: the products are the app's DLC, each owned when Steam says the user owns
    /// it. A product page opens in the Steam overlay, where Steam takes the payment; what the user
    /// owns is read again when the overlay closes.
    /// </summary>
    public class SteamMarketplace : IPlatformMarketplace
    {
        /// <summary>
        /// Seconds of real time. Once they have passed, ViewProductPage stops waiting even if the
        /// overlay never opened or is still open.
        /// </summary>
        const float OVERLAY_TIMEOUT = 600.0f;

        private MarketplaceProduct[] m_products = new MarketplaceProduct[0];
        /// <summary>
        /// Held in a field so the callback stays registered for as long as this object lives.
        /// </summary>
        private Callback<GameOverlayActivated_t> m_overlay_cb;
        private bool m_overlay_open;
        /// <summary>
        /// Set whenever the overlay opens. ViewProductPage clears it just before opening the store,
        /// so only an opening after that point counts.
        /// </summary>
        private bool m_overlay_was_opened;

        public SteamMarketplace()
        {
            m_overlay_cb = Callback<GameOverlayActivated_t>.Create(on_overlay_activated);
        }

        private void on_overlay_activated(GameOverlayActivated_t p)
        {
            // A non-zero m_bActive means the overlay is showing.
            m_overlay_open = (p.m_bActive != 0);
            if (m_overlay_open)
            {
                m_overlay_was_opened = true;
            }
        }

        public bool MarketplaceIsEnabled()
        {
            // Product pages open in the overlay, so the marketplace is off when the overlay is
            // off.
            return SteamManager.Initialized && SteamUtils.IsOverlayEnabled();
        }

        public string GetMarketplaceName()
        {
            return "Steam";
        }

        public IEnumerator SetMarketplaceIndicator(bool active)
        {
            yield break;
        }

        /// <summary>
        /// Reads the catalog and what the user owns of it.
        /// </summary>
        public Controlla.Transaction EnterMarketplace()
        {
            return Controlla.Begin("SteamMarketplace.Enter", refresh_products);
        }

        public IEnumerator LeaveMarketplace()
        {
            // Waits until the refresh transaction has finished.
            yield return Controlla.Begin("SteamMarketplace.Leave", refresh_products);
        }

        public MarketplaceProduct[] GetProducts()
        {
            return m_products;
        }

        /// <summary>
        /// Opens the product's page and waits until the overlay has been closed again.
        /// </summary>
        public IEnumerator ViewProductPage(MarketplaceProductPlatformId plat_id)
        {
            uint app_id;
            // steam_id must parse as a uint app id. "abc" or an empty id ends the method here,
            // with nothing opened and no refresh.
            if (!MarketplaceIsEnabled() || !uint.TryParse(plat_id.steam_id, out app_id))
            {
                yield break;
            }

            // Cleared first so that an overlay opened earlier cannot end the wait at once.
            m_overlay_was_opened = false;
            SteamFriends.ActivateGameOverlayToStore(new AppId_t(app_id), EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCartAndShow);

            float t0 = Time.realtimeSinceStartup;
            // Before the overlay opens, the first condition keeps the loop going, and while it is
            // open the second does. Once it has opened and closed, both are false and the loop
            // ends. Each pass waits one frame.
            while ((!m_overlay_was_opened || m_overlay_open) && Time.realtimeSinceStartup - t0 < OVERLAY_TIMEOUT)
            {
                yield return null;
            }

            // Runs after a timeout as well, so ownership is read again either way.
            yield return Controlla.Begin("SteamMarketplace.Refresh", refresh_products);
        }

        private IEnumerator refresh_products(Controlla.Transaction t)
        {
            if (!SteamManager.Initialized)
            {
                m_products = new MarketplaceProduct[0];
                t.Fail("Steam is not running.");
                yield break;
            }

            List<MarketplaceProduct> products = new List<MarketplaceProduct>();
            // DLC that cannot be read, or is not available, is skipped. The final 1024 is the size
            // of the name buffer.
            for (int i = 0; i < SteamApps.GetDLCCount(); ++i)
            {
                AppId_t app_id;
                bool available;
                string name;
                if (SteamApps.BGetDLCDataByIndex(i, out app_id, out available, out name, 1024) && available)
                {
                    products.Add(new MarketplaceProduct
                    {
                        title = name,
                        description = string.Empty,
                        price = string.Empty,
                        platformId = new MarketplaceProductPlatformId { steam_id = app_id.m_AppId.ToString() },
                        isOwned = SteamApps.BIsSubscribedApp(app_id)
                    });
                }
            }

            m_products = products.ToArray();
            yield break;
        }
    }
}
