using System.Collections.Generic;

using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.Screens.Common_Store
{
    /// <summary>
    /// The store's list: one element and one description per product, in the same order, and the
    /// id of the element to select.
    /// </summary>
    public struct StoreDisplayInfo
    {
        public List<MachStoreMenuDataElement> products;
        public List<string> descriptions;
        public string selectedId;

        public StoreDisplayInfo(List<MachStoreMenuDataElement> products, List<string> descriptions, string selected_id)
        {
            this.products = products;
            this.descriptions = descriptions;
            selectedId = selected_id;
        }
    }
}
