namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An incentive contract card. GetTitle is the contract's name, GetLabel5 the line above it
	/// (null for none); the two make the id. GetSubHeading is the payout, GetLabel the races text
	/// and GetLabel2 the goal; GetInt and GetInt2 are races asked and run, GetInt3 and GetInt4 goals
	/// asked and met.
	/// </summary>
	public class MachIncentiveListDataElement : AMachListDataElement
	{
		private string m_title;
		private string m_top_title;
		private string m_payout_text;
		private string m_race_text;
		private string m_goal_text;
		private int m_race_tasks;
		private int m_races_completed;
		private int m_goal_tasks;
		private int m_goals_completed;

		public MachIncentiveListDataElement(string title, string top_title, string payout_text, string race_text, string goal_text,
			int race_tasks, int races_completed, int goal_tasks, int goals_completed)
		{
			m_title = title;
			m_top_title = top_title;
			m_payout_text = payout_text;
			m_race_text = race_text;
			m_goal_text = goal_text;
			m_race_tasks = race_tasks;
			m_races_completed = races_completed;
			m_goal_tasks = goal_tasks;
			m_goals_completed = goals_completed;
		}

		public override string GetId()
		{
			return string.Format("{0}.{1}", m_top_title, m_title);
		}

		public override string GetTitle()
		{
			return m_title;
		}

		public override string GetLabel5()
		{
			return m_top_title;
		}

		public override string GetSubHeading()
		{
			return m_payout_text;
		}

		public override string GetLabel()
		{
			return m_race_text;
		}

		public override string GetLabel2()
		{
			return m_goal_text;
		}

		public override int GetInt()
		{
			return m_race_tasks;
		}

		public override int GetInt2()
		{
			return m_races_completed;
		}

		public override int GetInt3()
		{
			return m_goal_tasks;
		}

		public override int GetInt4()
		{
			return m_goals_completed;
		}
	}
}
