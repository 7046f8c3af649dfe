/*
 * Pairs ascending and descending comparisons for catalog elements with a header row id.
 */
using System;

using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.Screens.Career_PartCatalog
{
	public class CarPartSortPacket
	{
		public Comparison<CarPartCatalogDataElement> sortAscending;
		public Comparison<CarPartCatalogDataElement> sortDescending;
		public string selected_header_row_id;
	}
}
