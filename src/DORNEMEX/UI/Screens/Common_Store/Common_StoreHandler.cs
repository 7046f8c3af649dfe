using System.Collections;
using System.Collections.Generic;

using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.UI.Screens.Common_Store
{
    /// <summary>
    /// Runs the store over the platform's marketplace, which the caller has entered. Left and
    /// right move between the products; accept on a product the user does not own opens its page
    /// in the platform's store, where the platform takes the payment, and then reads again what
    /// the user owns; cancel leaves.
    /// </summary>
    public class Common_StoreHandler : AMachScreenHandler<Common_StoreReturn>
    {
        public const string OWNED_LABEL = "Owned";
        public const string NOT_OWNED_LABEL = "Not Owned";

        private IPlatformMarketplace m_marketplace;
        private MarketplaceProduct[] m_products;

        public Common_StoreHandler() : base(typeof(Common_Store).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// An owned product says so; any other shows its price, or that it is not owned when the
        /// store does not tell the price.
        /// </summary>
        public static string GetProductLabel(MarketplaceProduct product)
        {
            if (product.isOwned)
            {
                return OWNED_LABEL;
            }
            return string.IsNullOrEmpty(product.price) ? NOT_OWNED_LABEL : product.price;
        }

        protected override void mach_init()
        {
            m_marketplace = PlatformProxy.platformUserFeatures.GetMarketplace();
            m_screen.DoImmediateAction("SetTitle", m_marketplace.GetMarketplaceName() + " Store");
            show_products(null);
        }

        protected override IEnumerator mach_update()
        {
            yield return m_marketplace.SetMarketplaceIndicator(true);

            bool should_exit = false;
            while (!should_exit)
            {
                if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");
                    yield return choose_product(m_products[m_screen.GetValue<int>("GetSelectedProduct")]);
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    SetReturnValue(new Common_StoreReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }

                if (!should_exit)
                {
                    yield return null;
                }
            }

            yield return m_marketplace.SetMarketplaceIndicator(false);
        }

        public override Common_StoreReturn GetExitValue()
        {
            return new Common_StoreReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// An owned product only tells so. Any other goes to the platform's store page; once that
        /// closes, the products are read again and the user is told whether the product is now
        /// theirs. A product bought there brings in its content at once.
        /// </summary>
        private IEnumerator choose_product(MarketplaceProduct product)
        {
            if (product.isOwned)
            {
                yield return show_popup("Owned", product.title + " is already yours.");
                yield break;
            }

            yield return m_marketplace.ViewProductPage(product.platformId);

            MarketplaceProduct now = find_product(product.platformId);
            show_products(product.title);

            if (now != null && now.isOwned)
            {
                yield return DLCManager.UpdateDLC();
                yield return show_popup("Purchase Complete", product.title + " is now yours.");
            }
            else
            {
                yield return show_popup("Purchase Not Completed", product.title + " was not bought.");
            }
        }

        private MarketplaceProduct find_product(MarketplaceProductPlatformId platform_id)
        {
            foreach (MarketplaceProduct p in m_marketplace.GetProducts())
            {
                if (p.platformId.Equals(platform_id))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Lists the marketplace's products as it has them now, keeping the given product
        /// selected (the first when null).
        /// </summary>
        private void show_products(string selected_id)
        {
            m_products = m_marketplace.GetProducts();

            List<MachStoreMenuDataElement> elements = new List<MachStoreMenuDataElement>();
            List<string> descriptions = new List<string>();
            for (int i = 0; i < m_products.Length; ++i)
            {
                MachStoreMenuDataElement element = new MachStoreMenuDataElement(m_products[i].title, m_products[i].title, GetProductLabel(m_products[i]), null);
                element.SetPayload(i);
                elements.Add(element);
                descriptions.Add(m_products[i].description);
            }

            m_screen.DoImmediateAction("SetProducts", new StoreDisplayInfo(elements, descriptions, selected_id));
        }

        private static IEnumerator show_popup(string title, string message)
        {
            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, title, message, "OK", string.Empty, true);
            yield return MachUIWindowManager.DoScreen(popup);
        }
    }
}
