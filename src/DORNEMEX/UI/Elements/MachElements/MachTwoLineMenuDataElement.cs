namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An entry of two lines of text; the first line is its id.
	/// </summary>
	public class MachTwoLineMenuDataElement : AMachListDataElement
	{
		private string m_label;
		private string m_label2;

		public MachTwoLineMenuDataElement(string label, string label2, bool is_enabled, bool is_selectable, bool is_visible)
			: base(is_enabled, is_selectable, is_visible)
		{
			m_label = label;
			m_label2 = label2;
		}

		public override string GetId()
		{
			return m_label;
		}

		public override string GetLabel()
		{
			return m_label;
		}

		public override string GetLabel2()
		{
			return m_label2;
		}
	}
}
