/*
 * Binds employee card data to EmployeeCard visuals in the horizontal list controller.
 */
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class EmployeeHorizontalListController : MachHorizontalListController<EmployeeCardDataElement, EmployeeCard>
    {
    }
}
