/*
 * Binds assignable employee card data to assignable employee cards in a horizontal list and keeps
 * the base list behaviour unchanged.
 */
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class AssignableEmployeeHorizontalListController : MachHorizontalListController<EmployeeCardAssignableDataElement, EmployeeCard_Assignable>
	{
		public AssignableEmployeeHorizontalListController() : base() { }

	}
}
