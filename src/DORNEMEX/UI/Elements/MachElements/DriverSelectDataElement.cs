namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A driver of the driver list: first and last name (GetLabel, GetLabel2) and whether the
	/// driver is locked behind bonus content (GetBool).
	/// </summary>
	public class DriverSelectDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_first_name;
		private string m_last_name;
		private bool m_is_locked;

		public DriverSelectDataElement(string id, string first_name, string last_name, bool is_locked)
		{
			m_id = id;
			m_first_name = first_name;
			m_last_name = last_name;
			m_is_locked = is_locked;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetLabel()
		{
			return m_first_name;
		}

		public override string GetLabel2()
		{
			return m_last_name;
		}

		public override bool GetBool()
		{
			return m_is_locked;
		}
	}
}
