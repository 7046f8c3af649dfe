namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A leaderboard row: the driver's name (GetTitle), the score line (GetSubHeading) and the
	/// zero-based rank (GetInt), which is also the id.
	/// </summary>
	public class MachMultiplayerGlobalLeaderboardRowDataElement : AMachListDataElement
	{
		private string m_name;
		private string m_score;
		private int m_rank;

		public MachMultiplayerGlobalLeaderboardRowDataElement(string name, string score, int rank)
		{
			m_name = name;
			m_score = score;
			m_rank = rank;
		}

		public override string GetId()
		{
			return m_rank.ToString();
		}

		public override string GetTitle()
		{
			return m_name;
		}

		public override string GetSubHeading()
		{
			return m_score;
		}

		public override int GetInt()
		{
			return m_rank;
		}
	}
}
