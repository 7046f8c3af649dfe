using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A department's training row: GetInt is the department (a TeamDepartmentType, or -1 for
	/// none), GetInt3 the points chosen and GetInt2 the most that can be chosen; the choices' payloads
	/// are the point counts.
	/// </summary>
	public class MachVListSubTrainingDataElement : AMachVListSubDataElement
	{
		public MachVListSubTrainingDataElement(string id, string title, int department, List<MachVListBasicControlNode> values, string selected_id)
			: base(id, title, department, values, selected_id)
		{
		}

		public override int GetInt()
		{
			return m_int_value;
		}

		public override int GetInt2()
		{
			return m_max_count > 0 ? (int)m_values[m_max_count - 1].payload : 0;
		}

		public override int GetInt3()
		{
			return (int)m_values[m_selected_idx].payload;
		}
	}
}
