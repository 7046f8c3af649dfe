using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A two-way toggle row: the first choice is its left side (GetLabel2), the second its right
	/// side (GetLabel3); GetLabel is the side that is on.
	/// </summary>
	public class MachVListSubToggleDataElement : AMachVListSubDataElement
	{
		public MachVListSubToggleDataElement(string id, string title, List<MachVListBasicControlNode> values, string selected_id)
			: base(id, title, values, selected_id)
		{
		}

		public override string GetLabel2()
		{
			return m_values.Count > 0 ? m_values[0].label : string.Empty;
		}

		public override string GetLabel3()
		{
			return m_values.Count > 1 ? m_values[1].label : string.Empty;
		}
	}
}
