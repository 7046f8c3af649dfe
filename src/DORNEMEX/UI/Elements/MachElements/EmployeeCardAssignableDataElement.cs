using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An employee who can be put in a department: name (GetTitle) and headshot, the bonus they
	/// bring (GetInt) and its department (GetInt2), their own department (GetInt3) and the
	/// department they already work in (GetInt4, negative for none).
	/// </summary>
	public class EmployeeCardAssignableDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_name;
		private Sprite m_headshot;
		private int m_bonus;
		private int m_bonus_department;
		private int m_department;
		private int m_assigned_department;

		public EmployeeCardAssignableDataElement(string id, string name, Sprite headshot, int bonus, int bonus_department, int department, int assigned_department)
		{
			m_id = id;
			m_name = name;
			m_headshot = headshot;
			m_bonus = bonus;
			m_bonus_department = bonus_department;
			m_department = department;
			m_assigned_department = assigned_department;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetTitle()
		{
			return m_name;
		}

		public override Sprite GetImage()
		{
			return m_headshot;
		}

		public override int GetInt()
		{
			return m_bonus;
		}

		public override int GetInt2()
		{
			return m_bonus_department;
		}

		public override int GetInt3()
		{
			return m_department;
		}

		public override int GetInt4()
		{
			return m_assigned_department;
		}
	}
}
