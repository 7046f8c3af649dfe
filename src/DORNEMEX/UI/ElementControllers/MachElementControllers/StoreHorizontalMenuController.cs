/*
 * Binds MachStoreMenuDataElement data to DLCStoreListDisplayElement displays through the base
 * horizontal list controller, unchanged.
 */
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    public class StoreHorizontalMenuController : MachHorizontalListController<MachStoreMenuDataElement, DLCStoreListDisplayElement> {

    }
}
