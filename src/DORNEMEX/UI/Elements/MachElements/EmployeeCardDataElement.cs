using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An employee card: name (GetTitle) and headshot, the engine, aero and suspension skills
	/// (GetInt to GetInt3), their tops or ranks (GetInt5 to GetInt7, negative for none) and whether
	/// each department shows (GetBool2 to GetBool4).
	/// </summary>
	public class EmployeeCardDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_name;
		private Sprite m_headshot;
		private int[] m_skills;
		private int[] m_tops;
		private bool[] m_shown;

		public EmployeeCardDataElement(string id, string name, Sprite headshot,
			int engine, int aero, int suspension,
			int engine_top, int aero_top, int suspension_top,
			bool engine_shown, bool aero_shown, bool suspension_shown)
		{
			m_id = id;
			m_name = name;
			m_headshot = headshot;
			m_skills = new int[] { engine, aero, suspension };
			m_tops = new int[] { engine_top, aero_top, suspension_top };
			m_shown = new bool[] { engine_shown, aero_shown, suspension_shown };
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
			return m_skills[0];
		}

		public override int GetInt2()
		{
			return m_skills[1];
		}

		public override int GetInt3()
		{
			return m_skills[2];
		}

		public override int GetInt5()
		{
			return m_tops[0];
		}

		public override int GetInt6()
		{
			return m_tops[1];
		}

		public override int GetInt7()
		{
			return m_tops[2];
		}

		public override bool GetBool2()
		{
			return m_shown[0];
		}

		public override bool GetBool3()
		{
			return m_shown[1];
		}

		public override bool GetBool4()
		{
			return m_shown[2];
		}
	}
}
