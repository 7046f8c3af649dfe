/*
 * Pairs championship data elements with their display elements in the horizontal list controller.
 */
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class MachChampionshipHorizontalListController : MachHorizontalListController<MachChampionshipListDataElement, Elements.MachElements.MachChampionshipListDisplayElement>
    {

    }
}
