/*
 * Value carriers for the summary screen: a start value with its gain, and a goal's outcome with
 * its label.
 */
namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatSummary_Popup
{
	public struct UpdateBasicsParams
	{
		public int start;
		public int earned;

		public UpdateBasicsParams(int _start, int _earned)
		{
			start = _start;
			earned = _earned;
		}

		/// <summary>
		/// Casts each long to int, so the counters work on int values.
		/// </summary>
		public UpdateBasicsParams(long _start, long _earned)
		{
			start = (int)_start;
			earned = (int)_earned;
		}
	}

	public struct UpdateGoalParams
	{
		public bool succeeded;
		public string goalLabel;


		public UpdateGoalParams(bool _succeeded, string goal_label)
		{
			succeeded = _succeeded;
			goalLabel = goal_label;
		}
	}
}
