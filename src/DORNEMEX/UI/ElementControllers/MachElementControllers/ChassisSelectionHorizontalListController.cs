/*
 * Binds chassis card data to chassis selection cards in a horizontal list and keeps the base list
 * behaviour unchanged.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class ChassisSelectionHorizontalListController : MachHorizontalListController<ChassisCardDataElement, ChassisSelectionCard>
	{
		public ChassisSelectionHorizontalListController() : base() { }

	}
}
